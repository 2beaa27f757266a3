/*
 * Sets up the locally owned player once it exists. Awake finds the graphics child and the tagged
 * spawn box. Start runs only for the owner: it places the player at a random point in that box,
 * points the follow camera at the camera root and can hook up accessibility input. Network spawn
 * starts the chat login for the local player, and on quit the owner's client is disconnected.
 */
using System;
using Unity.Netcode;
using UnityEngine;

public class ClientPlayerSetup : NetworkBehaviour
{
    [SerializeField] private Transform _playerCameraRoot;
    [SerializeField] private GameObject _gfx;

    private BoxCollider _spawnArea;

    private void Awake()
    {
        // When the serialized field is empty, this falls back to a direct child named Gfx; the
        // field stays null if there is no such child.
        if (_gfx == null)
        {
            Transform child = transform.Find("Gfx");
            if (child != null)
                _gfx = child.gameObject;
        }

        // _spawnArea stays null when no object has the tag or that object has no BoxCollider.
        GameObject spawnAreaGO = GameObject.FindGameObjectWithTag("SpawnArea");
        if (spawnAreaGO != null)
            spawnAreaGO.TryGetComponent(out _spawnArea);
    }

    private void Start()
    {
        // Only the owning client positions itself and takes the camera; every other copy of the
        // player skips all of Start.
        if (IsClient == false || IsOwner == false)
            return;

        transform.position = RandomPointInBounds(_spawnArea.bounds);

        PlayerCamera playerCamera = FindObjectOfType<PlayerCamera>();
        if (playerCamera != null)
            playerCamera.FollowPlayer(_playerCameraRoot);

        if (GameManager.Instance.ShowAccessibilityInput == true)
        {
            PlayerControllerUI playerControllerUI = FindObjectOfType<PlayerControllerUI>();
            if (playerControllerUI != null)
                playerControllerUI.Input = GetComponent<StarterAssets.StarterAssetsInputs>();
        }
    }

    private void OnApplicationQuit()
    {
        if (NetworkManager.Singleton != null)
        {
            NetworkManager.Singleton.DisconnectClient(OwnerClientId);
        }
    }

    public override void OnNetworkSpawn()
    {
        if (IsLocalPlayer)
        {
            PlayerChat playerChat = FindObjectOfType<PlayerChat>();
            if (playerChat != null)
                StartCoroutine(playerChat.Login(gameObject));
        }
    }

    /// <summary>
    /// Each axis is drawn on its own between min and max, so bounds from (0,0,0) to (10,2,4) can
    /// give (3.7, 1.1, 0.2); float Random.Range includes both ends.
    /// </summary>
    private static Vector3 RandomPointInBounds(Bounds bounds)
    {
        return new Vector3(
            UnityEngine.Random.Range(bounds.min.x, bounds.max.x),
            UnityEngine.Random.Range(bounds.min.y, bounds.max.y),
            UnityEngine.Random.Range(bounds.min.z, bounds.max.z)
            );
    }
}
