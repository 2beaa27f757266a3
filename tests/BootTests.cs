/*
 * Boots a scene holding a GameManager, SceneLoader and Launcher and checks what the game is
 * expected to do from there: enter client mode and switch to Char_Select, find avatar prefabs in
 * Resources by name, and open a quit dialog on L unless a text field has focus. BootScene
 * registers the resources and the scene builder, loads the scene and runs one frame; each test
 * then drives its own frames and key presses.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one and empties
    /// the static state the stubs register in EngineHost.resets, such as chat channel members and
    /// the WebRTC user count.
    /// </summary>
    public BootTests() => EngineHost.Reset();

    /// <summary>
    /// Only "Avatars/OldMan" is registered, so any other name has nothing to load; the GameManager
    /// is captured inside the builder because it exists only once LoadScene builds the scene.
    /// </summary>
    private static GameManager BootScene(string avatar)
    {
        EngineHost.AddResource("Prefabs/Loading_Canvas", EngineHost.NewPrefab("Loading_Canvas"));
        GameObject prefab = EngineHost.NewPrefab("OldMan");
        EngineHost.Set(prefab.AddComponent<AvatarName>(), "_name", "OldMan");
        EngineHost.AddResource("Avatars/OldMan", prefab);
        GameManager gameManager = null;
        EngineHost.AddScene("Boot", () =>
        {
            gameManager = new GameObject("GameManager").AddComponent<GameManager>();
            // Read before its Awake, as another object's Awake may.
            EngineHost.Set(GameManager.Instance, "_playerAvatarName", avatar);
            new GameObject("SceneLoader").AddComponent<SceneLoader>();
            new GameObject("Launcher").AddComponent<Launcher>();
        });
        SceneManager.LoadScene("Boot");
        EngineHost.Frame();
        return gameManager;
    }

    [Fact]
    public void LauncherSetsClientModeAndLoadsCharSelectBehindTheLoadingCanvas()
    {
        GameManager gameManager = BootScene("OldMan");
        Assert.Equal(GameManager.NetworkMode.Client, GameManager.Instance.CurrentNetworkMode);

        // Client mode is set by the boot frame, but the switch to Char_Select is expected only
        // after this second frame.
        EngineHost.Frame();

        Assert.Equal("Char_Select", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("Loading_Canvas(Clone)"));
        Assert.Null(Object.FindObjectOfType<Launcher>());
        Assert.Same(gameManager, GameManager.Instance);
    }

    /// <summary>
    /// The registered name gives a copy, while an empty name and a name with no resource give null;
    /// the player name and accessibility flag must hold in every case.
    /// </summary>
    [Theory]
    [InlineData("OldMan", true)]
    [InlineData("", false)]
    [InlineData("Nobody", false)]
    public void AvatarIsLoadedFromResourcesByItsName(string avatar, bool found)
    {
        GameManager gameManager = BootScene(avatar);
        gameManager.SetPlayerName("Ann Lee");
        gameManager.SetShowAccessibilityInput(true);

        GameObject copy = gameManager.InstantiatePlayerAvatar();

        Assert.Equal(found, copy != null);
        Assert.Equal("Ann Lee", gameManager.PlayerName);
        Assert.True(gameManager.ShowAccessibilityInput);
        if (found)
        {
            // An object without an AvatarName is expected to leave PlayerAvatarName unchanged.
            gameManager.SetPlayerAvatar(new GameObject("No avatar"));
            Assert.Equal("OldMan", gameManager.PlayerAvatarName);
            Assert.Equal("OldMan", copy.GetComponent<AvatarName>().Name);
        }
    }

    [Fact]
    public void LOpensTheQuitDialogWhoseConfirmQuitsUnlessATextFieldHasFocus()
    {
        Button confirm = null, cancel = null;
        GameObject panel = null;
        TMP_InputField field = null;
        EngineHost.AddScene("Game", () =>
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            field = new GameObject("Field").AddComponent<TMP_InputField>();
            panel = new GameObject("Panel");
            confirm = new GameObject("Confirm").AddComponent<Button>();
            cancel = new GameObject("Cancel").AddComponent<Button>();
            ModalUI modal = new GameObject("Modal").AddComponent<ModalUI>();
            EngineHost.Set(modal, "_panel", panel);
            EngineHost.Set(modal, "_confirmButton", confirm);
            EngineHost.Set(modal, "_cancelButton", cancel);
        });
        SceneManager.LoadScene("Game");
        EngineHost.Frame();
        Assert.False(panel.activeSelf);

        // With the field focused, L must not open the dialog; after Return the same key opens it,
        // so Return has to end the field's focus.
        field.ActivateInputField();
        EngineHost.Press(KeyCode.L);
        EngineHost.Frame();
        Assert.False(panel.activeSelf);

        EngineHost.Press(KeyCode.Return);
        EngineHost.Frame();
        EngineHost.Press(KeyCode.L);
        EngineHost.Frame();
        Assert.True(panel.activeSelf);
        // Cancel only hides the panel; confirm hides it too and is the only step that requests
        // quitting.
        cancel.onClick.Invoke();
        Assert.False(panel.activeSelf);
        Assert.False(EngineHost.QuitRequested);

        EngineHost.Press(KeyCode.L);
        EngineHost.Frame();
        confirm.onClick.Invoke();
        Assert.True(EngineHost.QuitRequested);
        Assert.False(panel.activeSelf);
    }
}
