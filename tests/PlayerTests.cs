/*
 * Exercises the interior player flow. Interior assembles a player prefab with its setup, avatar
 * and HUD components. It boots through HouseTests.Boot in Client mode with a player name and
 * accessibility input on, then loads the interior with a spawn area, cameras, chat and the control
 * panel and runs five frames. The first test follows the local player from spawn to quit. The
 * second spawns a copy owned by client 1 to check that local setup is skipped for a remote player
 * while its name tag still turns toward the camera.
 */
using Cinemachine;
using StarterAssets;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Components;
using UnityEngine;
using VivoxUnity;
using Xunit;

public class PlayerTests
{
    public PlayerTests() => EngineHost.Reset();

    private GameObject _player;
    private PlayerControllerUI _controls;
    private Transform _cameraRoot;

    /// <summary>Boots, then loads the interior (spawn area, cameras, chat, on-screen controls) as the exterior does.</summary>
    private void Interior(bool withLocalPlayer)
    {
        _player = EngineHost.NewPrefab("Player");
        _player.tag = "Player";
        _player.AddComponent<CharacterController>();
        _player.AddComponent<NetworkObject>();
        _player.AddComponent<StarterAssetsInputs>();
        _cameraRoot = new GameObject("PlayerCameraRoot").transform;
        _cameraRoot.SetParent(_player.transform);
        var holder = new GameObject("NameAndCamera");
        holder.transform.SetParent(_player.transform);
        holder.AddComponent<Canvas>();
        var text = new GameObject("Name");
        text.transform.SetParent(holder.transform);
        EngineHost.Set(_player.AddComponent<ClientPlayerSetup>(), "_playerCameraRoot", _cameraRoot);
        EngineHost.Set(_player.AddComponent<PlayerAvatarSetup>(), "_nameAndCameraHolder", holder.transform);
        EngineHost.Set(_player.AddComponent<PlayerHud>(), "_playerNameText", text.AddComponent<TMP_Text>());

        var avatar = EngineHost.NewPrefab("Woman2");
        avatar.AddComponent<Animator>();
        avatar.AddComponent<NetworkAnimator>();
        avatar.AddComponent<PlayerAnimController>();
        // The player prefab is passed only for the local case, so the network manager spawns it
        // for client 0; otherwise no player exists until the test spawns one.
        GameManager gameManager = HouseTests.Boot(avatar, "NetworkObjects/", withLocalPlayer ? _player : null);
        gameManager.SetPlayerName("Ann Lee");
        gameManager.SetNetworkMode(GameManager.NetworkMode.Client);
        gameManager.SetShowAccessibilityInput(true);
        EngineHost.AddScene("House_Interior", () =>
        {
            var area = new GameObject("SpawnArea") { tag = "SpawnArea" };
            area.transform.position = new Vector3(10, 0, 10);
            // Centred at (10, 0, 10) with size 4, the area spans 8 to 12 on x and z, which are the
            // ranges the spawn test asserts.
            area.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 5, -10);
            new GameObject("PlayerCamera").AddComponent<CinemachineVirtualCamera>().gameObject.AddComponent<PlayerCamera>();
            new GameObject("PlayerChat").AddComponent<PositionalVoice>().gameObject.AddComponent<PlayerChat>();
            _controls = new GameObject("Controls").AddComponent<PlayerControllerUI>();
        });
        SceneLoader.Instance.LoadHouseInterior();
        EngineHost.Frames(5);
    }

    /// <summary>
    /// Steps the transform along x by speed times the frame's delta time, one frame at a time, and
    /// returns the final position. The two speeds used below fall on either side of what turns the
    /// Walk flag on.
    /// </summary>
    private static Vector3 Moved(Transform t, float speed, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            t.position += new Vector3(speed * Time.deltaTime, 0, 0);
            EngineHost.Frame();
        }
        return t.position;
    }

    [Fact]
    public void LocalPlayerSpawnsInTheAreaWithItsAvatarNameCameraControlsAndWalkAnimation()
    {
        Interior(true);
        GameObject player = NetworkManager.Singleton.ConnectedClients[0].PlayerObject.gameObject;

        Vector3 p = player.transform.position;
        Assert.InRange(p.x, 8f, 12f);
        Assert.InRange(p.y, -.5f, .5f);
        Assert.InRange(p.z, 8f, 12f);
        // The virtual camera must follow the spawned player's own camera root.
        Assert.Equal(player.transform.Find("PlayerCameraRoot"), Object.FindObjectOfType<CinemachineVirtualCamera>().Follow);
        Assert.Equal("Ann Lee", player.GetComponentInChildren<TMP_Text>().text);
        Transform holder = player.transform.Find("NameAndCamera");
        // The name-and-camera holder is asserted at local height 2.122 with no world rotation.
        Assert.Equal((2.122f, Quaternion.identity), (holder.localPosition.y, holder.rotation));
        var avatar = player.GetComponentInChildren<AvatarName>();
        Assert.Equal("Woman2", avatar.Name);
        // The avatar spawned inside the player is owned by client 0, the local player.
        Assert.Equal(0ul, avatar.GetComponent<NetworkObject>().OwnerClientId);
        Assert.Equal(LoginState.LoggedIn, VivoxVoiceManager.Instance.LoginState);

        var input = player.GetComponent<StarterAssetsInputs>();
        // Holding left gives move (-1, 0), and holding rotate-top gives look (0, -30). Releasing
        // both returns them to zero.
        _controls.MoveLeft(true);
        _controls.RotateTop(true);
        Assert.Equal((new Vector2(-1, 0), new Vector2(0, -30)), (input.move, input.look));
        _controls.MoveLeft(false);
        _controls.RotateTop(false);
        Assert.Equal((Vector2.zero, Vector2.zero), (input.move, input.look));

        var animator = avatar.GetComponent<Animator>();
        // Moving at 0.02 per delta time sets Walk; moving at 0.005 clears it again.
        Moved(player.transform, 0.02f, 3);
        Assert.True(animator.GetBool("Walk"));
        Moved(player.transform, 0.005f, 3);
        Assert.False(animator.GetBool("Walk"));

        // Quitting removes client 0 and destroys the player object, which Unity's bool conversion
        // of a destroyed object reports as false.
        Application.Quit();
        Assert.False(NetworkManager.Singleton.ConnectedClients.ContainsKey(0));
        Assert.False(player);
    }

    [Fact]
    public void RemoteCopyIsNotMovedNorLoggedInAndItsNameTagTurnsToTheCamera()
    {
        Interior(false);
        // The copy skips the spawn flow and is owned by client 1, so none of the local-player
        // setup should run on it.
        GameObject remote = Object.Instantiate(_player);
        remote.GetComponent<NetworkObject>().SpawnWithOwnership(1);
        Transform tag = remote.transform.Find("NameAndCamera");
        EngineHost.Frames(5);

        // The copy stays at the origin, so spawn placement did not move it. It also gets no
        // avatar, and voice stays logged out.
        Assert.Equal(Vector3.zero, remote.transform.position);
        Assert.Null(remote.GetComponentInChildren<AvatarName>());
        Assert.Equal(LoginState.LoggedOut, VivoxVoiceManager.Instance.LoginState);
        // The angle to a rotation pointing along the line from the main camera to the tag is taken
        // before and after one frame. A drop of 0.08 to 0.09 degrees shows the tag turning
        // gradually rather than snapping.
        float angle = Quaternion.Angle(tag.rotation, Quaternion.LookRotation(tag.position - new Vector3(0, 5, -10)));
        EngineHost.Frame();
        Assert.InRange(angle - Quaternion.Angle(tag.rotation, Quaternion.LookRotation(tag.position - new Vector3(0, 5, -10))), 0.08f, 0.09f);
    }
}
