/*
 * Attaches the chosen avatar model to a networked player. The owning client sends its avatar name
 * to the server, which stores it in a replicated variable, spawns the avatar owned by that client
 * and parents it under the client's player object. Every copy waits for the name, then adjusts the
 * name and camera holder height, and non-local copies keep the avatar pinned at the player's
 * origin.
 */
using System;
using Unity.Netcode;
using UnityEngine;

public class PlayerAvatarSetup : NetworkBehaviour
{
    [SerializeField] private CharacterController _characterController;
    [SerializeField] private Transform _nameAndCameraHolder;

    private NetworkVariable<NetworkString> _avatarName = new NetworkVariable<NetworkString>();
    private Transform _avatar;

    public override void OnNetworkSpawn()
    {
        base.OnNetworkSpawn();
        TryGetComponent(out _characterController);
        // Starts on every copy before the owner check, because remote copies also need the height
        // adjustment.
        StartCoroutine(SetNameAndEyeHeight());

        if (IsClient == false || IsOwner == false)
            return;

        SetAvatarServerRpc(GameManager.Instance.PlayerAvatarName);
    }

    [ServerRpc]
    public void SetAvatarServerRpc(string avatarName, ServerRpcParams rpcParams = default)
    {
        // The string converts implicitly to NetworkString, and the value then replicates to
        // clients.
        _avatarName.Value = avatarName;

        GameObject avatar = GameManager.Instance.InstantiateAvatar(avatarName, true, false);
        NetworkObject avatarNO = avatar.GetComponent<NetworkObject>();
        // Ownership goes to the requesting client, and passing true makes the avatar get destroyed
        // with its scene.
        avatarNO.SpawnWithOwnership(rpcParams.Receive.SenderClientId, true);
        NetworkManager.Singleton.ConnectedClients.TryGetValue(rpcParams.Receive.SenderClientId, out var networkClient);
        // With worldPositionStays true the world position is kept, so the local position is reset
        // to zero right after.
        avatarNO.TrySetParent(networkClient.PlayerObject.gameObject, true);
        avatarNO.transform.localPosition = Vector3.zero;
    }

    private void Update()
    {
        // The local player's own avatar is not pinned by this loop.
        if (IsLocalPlayer == true)
            return;

        if (_avatar == null)
        {
            // The avatar is found through its AvatarName component among the children, once it has
            // been parented.
            AvatarName avatarNameTag = GetComponentInChildren<AvatarName>();
            if (avatarNameTag != null)
                _avatar = avatarNameTag.transform;
        }

        if (_avatar != null)
            _avatar.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Set proper height for name above avatar.
    /// </summary>
    private System.Collections.IEnumerator SetNameAndEyeHeight()
    {
        // Polls each frame until the replicated name is not blank. Names containing "Woman" in any
        // case get a fixed holder height, and all others keep the current one.
        while (string.IsNullOrWhiteSpace(_avatarName.Value.ToString()) == true)
            yield return null;

        if (_avatarName.Value.ToString().Contains("Woman", StringComparison.OrdinalIgnoreCase) == true)
            _nameAndCameraHolder.localPosition = new UnityEngine.Vector3(_nameAndCameraHolder.localPosition.x, 2.122f, _nameAndCameraHolder.localPosition.z);
    }
}
