/*
 * Runs the forum UI, its manager and PlayerChat against a local ForumServer, reached by pointing
 * HttpClient's process-wide default proxy at it, and against a second chat account. Scene builds
 * the UI with its fields set by name and starts the chat login without waiting for it; Until runs
 * frames until a condition holds. The tests check board formatting and escaping, cursor and input
 * changes on opening and hiding, button labels and states while sending or refreshing, live forum
 * messages, and a board that outlives the server.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VivoxUnity;
using Xunit;

public class ForumTests : IDisposable
{
    /// <summary>
    /// Saved once so Dispose can restore the default proxy each test replaces.
    /// </summary>
    private static readonly IWebProxy Proxy = HttpClient.DefaultProxy;
    private readonly ForumServer _server = new ForumServer();
    private ForumUI _ui;
    private TMP_Text _board, _sendLabel, _refreshLabel;
    private TMP_InputField _field;
    private Button _send, _refresh;
    private GameObject _chat;
    private PlayerInput _input;
    private UnityEvent _interact = new UnityEvent();

    public ForumTests()
    {
        EngineHost.Reset();
        HttpClient.DefaultProxy = new WebProxy(_server.Address);
    }

    public void Dispose()
    {
        HttpClient.DefaultProxy = Proxy;
        _server.Dispose();
    }

    private static T Child<T>(Component parent) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    private PlayerChat Scene()
    {
        PlayerChat chat = null;
        EngineHost.AddScene("Interior", () =>
        {
            EngineHost.Set(new GameObject("GameManager").AddComponent<GameManager>(), "_playerName", "Ann Lee");
            var player = new GameObject("Player");
            _input = player.AddComponent<PlayerInput>();
            player.AddComponent<PositionalVoice>();
            chat = player.AddComponent<PlayerChat>();
            _ui = new GameObject("Forum").AddComponent<ForumUI>();
            _board = Child<TMP_Text>(_ui);
            _field = Child<TMP_InputField>(_ui);
            _sendLabel = Child<TMP_Text>(_send = Child<Button>(_ui));
            _refreshLabel = Child<TMP_Text>(_refresh = Child<Button>(_ui));
            // ChatCanvas is kept in _chat so the tests can check it is hidden while the forum is
            // open.
            foreach (var (f, v) in new (string, object)[] { ("_forumManager", new GameObject("ForumManager").AddComponent<ForumManager>()), ("_messagesScrollRect", Child<ScrollRect>(_ui)),
                ("_messagesText", _board), ("_inputMessage", _field), ("_sendButton", _send), ("_refreshButton", _refresh), ("_chatCanvasGO", _chat = new GameObject("ChatCanvas")) })
                EngineHost.Set(_ui, f, v);
            var board = new GameObject("ForumBoard").AddComponent<ForumInteractable>();
            EngineHost.Set(board, "_forumUI", _ui);
            // Invoking _interact stands for interacting with the board and calls OpenUI.
            _interact.AddListener(board.OpenUI);
            EngineHost.Set(board, "_onInteract", _interact);
        });
        SceneManager.LoadScene("Interior");
        EngineHost.Frame();
        chat.StartCoroutine(chat.Login(chat.gameObject));
        return chat;
    }

    private static void Until(Func<bool> done)
    {
        // Runs a frame every 2 ms for up to 5 seconds, then asserts, so a timeout fails the test.
        for (var clock = Stopwatch.StartNew(); !done() && clock.ElapsedMilliseconds < 5000; Thread.Sleep(2)) EngineHost.Frame();
        Assert.True(done());
    }

    private bool Idle => _send.interactable && _refresh.interactable;

    [Fact]
    public void ForumShowsTheBoardSendsPostsAndLiveMessages()
    {
        _server.Add("Bo <b>", "Hi <i>");
        PlayerChat chat = Scene();
        Until(() => _board.text != null);
        // Each < is wrapped in noparse tags, and the date reads month/day/year with a 12-hour
        // time.
        Assert.Matches(@"^<line-height=100%><color=""yellow"">Bo <noparse><</noparse>b> \[\d\d/\d\d/\d{4} \d\d:\d\d [AP]M\]: <color=""white"">Hi <noparse><</noparse>i><line-height=130%>$", _board.text);
        Assert.Equal("Refresh Messages", _refreshLabel.text);
        Assert.False(_ui.gameObject.activeSelf);

        Cursor.lockState = CursorLockMode.Locked;
        _interact.Invoke();
        // Opening shows and unlocks the cursor, disables PlayerInput and hides the chat canvas.
        Assert.True(_ui.gameObject.activeSelf && Cursor.visible && Cursor.lockState == CursorLockMode.None && !_input.enabled && !_chat.activeSelf);

        Until(() => chat.ForumChannelId != null && chat.TextChannelId != null);
        // A second account joins both channels text-only; the underscore in its name shows as a
        // space on the board.
        var bo = new LoginSession("Bo_Ray");
        bo.BeginLogin(null);
        IChannelSession forum = bo.GetChannelSession(chat.ForumChannelId), text = bo.GetChannelSession(chat.TextChannelId);
        foreach (var s in new[] { forum, text }) s.BeginConnect(false, true, false, null);
        string heard = null;
        forum.MessageReceived += m => heard = m.Sender + ":" + m.Message;
        EngineHost.Frame();

        _field.text = "  Hello  ";
        _field.ActivateInputField();
        EngineHost.Press(KeyCode.Return);
        // Return sends the trimmed text to the forum channel and clears the field; a blank send
        // starts nothing, so the label stays Send.
        Until(() => _sendLabel.text == "Send" && heard == "Ann_Lee:Hello");
        Assert.Null(_field.text);
        _field.text = " ";
        _ui.SendMessage();
        Assert.Equal("Send", _sendLabel.text);

        // Only the plain forum message reaches the board; one with an application stanza and one
        // on the text channel are left out.
        forum.BeginSendText("Yo", null, null, null);
        forum.BeginSendText("Psst", "urn:app", "x", null);
        text.BeginSendText("Txt", null, null, null);
        EngineHost.Frames(2);
        Assert.Matches(@"\n<line-height=100%><color=""yellow"">Bo Ray \[[^]]+\]: <color=""white"">Yo<line-height=130%>\n$", _board.text);
        Assert.DoesNotMatch("Psst|Txt", _board.text);

        // Both buttons stay disabled until the list returns, which must then hold the post sent
        // earlier.
        _ui.FetchAndShowMessages();
        Assert.Equal("Refreshing...", _refreshLabel.text);
        Assert.False(Idle);
        Until(() => _refreshLabel.text == "Refresh Messages");
        Assert.Matches(@">Ann Lee \[[^]]+\]: <color=""white"">Hello<line-height=130%>$", _board.text);

        _ui.Hide();
        Assert.False(_ui.gameObject.activeSelf || Cursor.visible || Cursor.lockState != CursorLockMode.Locked || !_input.enabled || !_chat.activeSelf);
    }

    [Fact]
    public void BuildMessagesSkipsNullsEscapesAndDropsBadDates()
    {
        // BuildMessages is private, so it is called by reflection. Here the null entry is skipped,
        // < is escaped in both fields and the unparseable date drops the bracketed date; an empty
        // list, an empty object and blank input give null.
        string Build(string json) => (string)typeof(ForumManager).GetMethod("BuildMessages", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(new ForumManager(), new object[] { json });
        Assert.Equal("<line-height=100%><color=\"yellow\">A<noparse><</noparse><color=\"white\">x<noparse><</noparse>y<line-height=130%>\n",
            Build("{\"messages\":[null,{\"username\":\"A<\",\"message\":\"x<y\",\"created_date_time\":\"soon\"}]}"));
        Assert.All(new[] { "{\"messages\":[]}", "{}", " " }, json => Assert.Null(Build(json)));
        Assert.Equal("03/05/2024 02:07 PM", new Message { created_date_time = "2024-03-05 14:07:00" }.CreatedDateTimeFormatted);
    }

    [Fact]
    public void ServerDownKeepsTheBoardAndFreesTheButtons()
    {
        _server.Add("Bo", "Hi");
        PlayerChat chat = Scene();
        Until(() => _board.text != null && chat.ForumChannelId != null);
        string board = _board.text;
        // With the server stopped, refresh and send each return to their idle labels, the board is
        // unchanged and both buttons are freed.
        _server.Dispose();
        _interact.Invoke();

        _ui.FetchAndShowMessages();
        Until(() => _refreshLabel.text == "Refresh Messages");
        Assert.Equal(board, _board.text);
        Assert.True(Idle);
        _field.text = "Hello";
        _ui.SendMessage();
        Assert.Equal("Sending...", _sendLabel.text);
        Assert.False(Idle);
        Until(() => _sendLabel.text == "Send");
        Assert.True(Idle);
    }
}
