/*
 * Builds the boot scene and drives the house exterior through pause, resume and the switch to the
 * interior. Boot is shared with the player tests. It registers the loading canvas and avatar
 * resources, loads a scene holding the game manager, scene loader and network manager, and runs
 * one frame so they start before the caller sets a network mode. The theory then checks three
 * things: the avatar copy placed at the exterior anchor, the Space toggle of the timeline, and
 * that KeypadEnter brings up the loading canvas and starts networking in the interior.
 */
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;

public class HouseTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so this resets EngineHost before each one.
    /// </summary>
    public HouseTests() => EngineHost.Reset();

    /// <summary>The boot scene's objects (game manager, scene loader, network manager), one frame run.</summary>
    internal static GameManager Boot(GameObject avatar, string folder = "", GameObject playerPrefab = null)
    {
        EngineHost.AddResource("Prefabs/Loading_Canvas", EngineHost.NewPrefab("Loading_Canvas"));
        EngineHost.Set(avatar.AddComponent<AvatarName>(), "_name", avatar.name);
        avatar.AddComponent<NetworkObject>();
        // The avatar is registered under "Avatars/" plus the folder, so callers passing
        // "NetworkObjects/" place it in that subfolder. Its name is also what the game manager is
        // given to load.
        EngineHost.AddResource("Avatars/" + folder + avatar.name, avatar);
        GameManager gameManager = null;
        EngineHost.AddScene("Boot", () =>
        {
            gameManager = new GameObject("GameManager").AddComponent<GameManager>();
            EngineHost.Set(gameManager, "_playerAvatarName", avatar.name);
            new GameObject("SceneLoader").AddComponent<SceneLoader>();
            new GameObject("NetworkManager").AddComponent<NetworkManager>().PlayerPrefab = playerPrefab;
        });
        SceneManager.LoadScene("Boot");
        EngineHost.Frame();
        return gameManager;
    }

    [Theory]
    [InlineData(GameManager.NetworkMode.Client)]
    [InlineData(GameManager.NetworkMode.Server)]
    public void ExteriorPausesWithSpaceAndKeypadEnterStartsTheInteriorNetwork(GameManager.NetworkMode mode)
    {
        Boot(EngineHost.NewPrefab("OldMan")).SetNetworkMode(mode);
        PlayableDirector director = null;
        TMP_Text label = null;
        Transform anchor = null;
        GameObject commands = null;
        EngineHost.AddScene("House_Exterior", () =>
        {
            director = new GameObject("Timeline").AddComponent<PlayableDirector>();
            label = new GameObject("Action").AddComponent<TMP_Text>();
            anchor = new GameObject("Player").transform;
            commands = new GameObject("CommandCanvas");
            var ui = new GameObject("UI").AddComponent<HouseExteriorTimelineUI>();
            EngineHost.Set(ui, "_playableDirector", director);
            EngineHost.Set(ui, "_actionNameText", label);
            EngineHost.Set(ui, "_player", anchor);
            EngineHost.Set(commands.AddComponent<HouseInternalSceneTransition>(), "_commandCanvas", commands);
        });
        SceneLoader.Instance.LoadHouseExterior();
        // The loading canvas already exists right after the load call, before any frame runs, so
        // it is captured here to check its visibility later.
        GameObject canvas = GameObject.Find("Loading_Canvas(Clone)");
        EngineHost.Frame();
        Playable root = director.playableGraph.GetRootPlayable(0);

        Assert.False(canvas.activeSelf);
        Assert.Equal(("Pause", 1.0), (label.text, root.GetSpeed()));
        Transform copy = anchor.GetChild(0);
        Assert.Equal("OldMan", copy.GetComponent<AvatarName>().Name);
        // The exterior copy of the avatar must carry no NetworkObject, although the registered
        // resource has one.
        Assert.Null(copy.GetComponent<NetworkObject>());

        // Each Space press flips the timeline: speed 1 with label "Pause" becomes speed 0 with
        // "Resume", and the next press turns it back.
        EngineHost.Press(KeyCode.Space);
        EngineHost.Frame();
        Assert.Equal(("Resume", 0.0), (label.text, root.GetSpeed()));
        EngineHost.Press(KeyCode.Space);
        EngineHost.Frame();
        Assert.Equal(("Pause", 1.0), (label.text, root.GetSpeed()));

        EngineHost.Press(KeyCode.KeypadEnter);
        EngineHost.Frame();
        Assert.False(commands.activeSelf);
        // KeypadEnter hides the command canvas and shows the loading canvas in the same frame; the
        // interior becomes the active scene only one frame later.
        Assert.True(canvas.activeSelf);
        EngineHost.Frame();

        Assert.Equal("House_Interior", SceneManager.GetActiveScene().name);
        Assert.True(canvas.activeSelf);
        NetworkManager network = NetworkManager.Singleton;
        // Both modes must start a server; only Client mode also reports IsClient.
        Assert.True(network.IsServer);
        Assert.Equal(mode == GameManager.NetworkMode.Client, network.IsClient);
        // The loading canvas stays up after the interior loads until it is hidden explicitly.
        SceneLoader.Instance.HideLoadingCanvasPublic();
        Assert.False(canvas.activeSelf);
    }
}
