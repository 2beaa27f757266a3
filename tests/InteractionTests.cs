/*
 * Checks aim-based interaction. An Interactor on the player looks along its child camera for
 * colliders in range, fills the InteractUI prompt from the aimed Interactable, and runs that
 * item's event on the Interact action. Build loads a scene with the player, camera, prompt texts
 * and the given items. It then moves the player from z -5 to the origin and runs two frames, so
 * each test starts with the item ahead freshly in range. Aim rotates the camera and reports
 * whether the prompt shows after one frame, and the recorded URLs show which interactions fired.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class InteractionTests
{
    public InteractionTests() => EngineHost.Reset();

    GameObject _player, _ui;
    Transform _cam;
    TMP_Text _name, _desc, _action;
    PlayerInput _input;

    /// <summary>
    /// Each item gets a box collider, its name, description and action label, and an event with two
    /// listeners. The second listener passes a blank URL, and the assertions expect only the first
    /// URL ever to be recorded.
    /// </summary>
    static T Item<T>(string name, Vector3 at, string desc, string action, string url) where T : Interactable
    {
        var go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        var it = go.AddComponent<T>();
        var ev = new UnityEvent();
        ev.AddListener(() => it.OpenUrl(url));
        ev.AddListener(() => it.OpenUrl(" "));
        foreach (var (f, v) in new (string, object)[] { ("_name", name), ("_description", desc), ("_invokeActionName", action), ("_onInteract", ev) })
            EngineHost.Set(it, f, v);
        return it;
    }

    void Build(System.Action items)
    {
        EngineHost.AddLayer(6, "Interactable");
        EngineHost.AddScene("S", () =>
        {
            _player = new GameObject("Player");
            _player.transform.position = new Vector3(0, 0, -5);
            _player.AddComponent<BoxCollider>();
            _input = _player.AddComponent<PlayerInput>();
            var cam = new GameObject("Cam") { tag = "MainCamera" };
            cam.transform.SetParent(_player.transform, false);
            cam.AddComponent<Camera>();
            _cam = cam.transform;
            _ui = new GameObject("UI");
            var ui = _ui.AddComponent<InteractUI>();
            _name = new GameObject("N").AddComponent<TMP_Text>();
            _desc = new GameObject("D").AddComponent<TMP_Text>();
            _action = new GameObject("A").AddComponent<TMP_Text>();
            EngineHost.Set(ui, "_nameText", _name);
            EngineHost.Set(ui, "_descText", _desc);
            EngineHost.Set(ui, "_actionNameText", _action);
            var interactor = _player.AddComponent<Interactor>();
            // The mask holds only layer 6, registered above as "Interactable".
            EngineHost.Set(interactor, "_interactableLayers", (LayerMask)(1 << 6));
            EngineHost.Set(interactor, "_interactUI", ui);
            items();
        });
        SceneManager.LoadScene("S");
        EngineHost.Frame();
        // At z -5 nothing is in range, so the prompt starts hidden.
        Assert.False(_ui.activeSelf);
        _player.transform.position = Vector3.zero;
        EngineHost.Frames(2);
    }

    bool Aim(float yaw)
    {
        _cam.rotation = Quaternion.Euler(0, yaw, 0);
        EngineHost.Frame();
        return _ui.activeSelf;
    }

    [Fact]
    public void AimedInteractableInRangeShowsPromptAndInteractOpensItsUrl()
    {
        // At yaw 0 the camera looks along +z, so the board 1.2 units ahead is aimed at as soon as
        // Build returns.
        Build(() => Item<Interactable>("Board", new Vector3(0, 0, 1.2f), "News", "Visit", "https://a.test/"));

        Assert.True(_ui.activeSelf);
        Assert.Equal(("Board", "News", "Visit"), (_name.text, _desc.text, _action.text));
        _input.SendAction("Interact", true);
        Assert.Equal(new[] { "https://a.test/" }, EngineHost.OpenedUrls);
    }

    [Fact]
    public void InteractRunsAgainOnlyAfterTheDelayOrAfterLookingAway()
    {
        Build(() =>
        {
            var it = Item<ForumInteractable>("Forum", new Vector3(0, 0, 0.9f), "", "", "u");
            it.gameObject.layer = 6;
            it.GetComponent<SphereCollider>().isTrigger = true;
        });
        // The forum shows "Open" even though its action label was given empty.
        Assert.Equal("Open", _action.text);

        // A released press opens nothing, and a second press straight after the first is ignored,
        // which leaves one URL.
        _input.SendAction("Interact", false);
        _input.SendAction("Interact", true);
        _input.SendAction("Interact", true);
        Assert.Single(EngineHost.OpenedUrls);
        // After 59 frames the repeat delay is still running; two more frames (61 in all) let the
        // third press through.
        EngineHost.Frames(59);
        _input.SendAction("Interact", true);
        Assert.Single(EngineHost.OpenedUrls);
        EngineHost.Frames(2);
        _input.SendAction("Interact", true);
        Assert.Equal(2, EngineHost.OpenedUrls.Count);

        // Looking away and back clears the delay, so a press right after works.
        Aim(180);
        Aim(0);
        _input.SendAction("Interact", true);
        Assert.Equal(3, EngineHost.OpenedUrls.Count);
    }

    [Fact]
    public void PromptHidesAndClearsWhenAimingAwayOrAtAnItemOutOfRangeOrWalkingOut()
    {
        Build(() =>
        {
            Item<Interactable>("Near", new Vector3(0, 0, 1.2f), " ", " ", "n");
            Item<Interactable>("Far", new Vector3(10, 0, 0), "x", "y", "f");
        });
        // With a blank description and action, the description text is hidden and the action label
        // falls back to "Interact".
        Assert.Equal(("Near", "Interact"), (_name.text, _action.text));
        Assert.False(_desc.gameObject.activeSelf);

        // Yaw 90 aims along +x at "Far", which is ten units off and out of range. The prompt hides
        // and the name is cleared, just as when aiming at nothing with yaw 180.
        Assert.False(Aim(90));
        Assert.Null(_name.text);
        Assert.True(Aim(0));
        Assert.False(Aim(180));
        Assert.Null(_name.text);
        Assert.True(Aim(0));
        // Walking back out of range hides the prompt, and Interact then opens nothing.
        _player.transform.position = new Vector3(0, 0, -5);
        EngineHost.Frames(2);
        Assert.False(_ui.activeSelf);
        _input.SendAction("Interact", true);
        Assert.Empty(EngineHost.OpenedUrls);
    }
}
