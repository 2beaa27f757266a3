/*
 * Fetches and posts forum messages over HTTP and turns live chat messages into the same rich-text
 * lines. GetMessages and SendMessage each start a coroutine guarded by a running flag, so
 * overlapping calls are dropped. A dropped fetch never calls its callback, while a dropped send
 * calls its callback at once. Fetched JSON is parsed into Messages and rendered by BuildMessages.
 * Incoming chat messages from PlayerChat are filtered to the forum channel, wrapped in a Message,
 * formatted by BuildMessage and raised through OnTextMessageReceived.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using VivoxUnity;

public class ForumManager : MonoBehaviour
{
    #region Declarations
    public delegate void TextMessageReceivedHandler(string message);
    /// <summary>
    /// Raised with one formatted rich-text line for each accepted live message; subscribers append
    /// it as it is.
    /// </summary>
    public event TextMessageReceivedHandler OnTextMessageReceived;

    #region SerializeFields

    [SerializeField] private PlayerChat _playerChat = null;

    #endregion

    // Private members
    private string _url = "http://selsario.example/messages/";
    /// <summary>
    /// True only while a fetch coroutine runs, from its start until just before its callback.
    /// </summary>
    private bool _getMessagesRunning = false;
    private bool _sendMessageRunning = false;

    #endregion

    void Awake()
    {
        if (_playerChat == null)
        {
            _playerChat = FindObjectOfType<PlayerChat>();
        }

        // A PlayerChat must be assigned or present in the scene here; OnDestroy removes the same
        // handler.
        _playerChat.OnTextMessageReceived += TextMessageReceived;
    }

    void OnDestroy()
    {
        _playerChat.OnTextMessageReceived -= TextMessageReceived;
    }

    public void GetMessages(Action<string> onComplete)
    {
        // A second call while a fetch is running returns without starting a request and without
        // calling onComplete.
        if (_getMessagesRunning == true)
            return;

        StartCoroutine(FetchAndBuildMessages(onComplete));
    }

    private IEnumerator FetchAndBuildMessages(Action<string> onComplete)
    {
        _getMessagesRunning = true;
        string messages = null;

        // The random query value, 1 to 9999, changes the URL on each request, so caches along the
        // way see a new address.
        using (var webRequest = UnityWebRequest.Get(_url + "?" + UnityEngine.Random.Range(1, 10000).ToString()))
        {
            webRequest.useHttpContinue = false; // Remove 'Expect: 100-Continue' header that breaks some old servers
            // Request and wait for the desired page.
            yield return webRequest.SendWebRequest();

            // Only a successful result produces text; every other result leaves messages null, and
            // that null is passed to onComplete.
            switch (webRequest.result)
            {
                case UnityWebRequest.Result.Success:
                    messages = BuildMessages(webRequest.downloadHandler.text);
                    break;
                case UnityWebRequest.Result.InProgress:
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.ProtocolError:
                case UnityWebRequest.Result.DataProcessingError:
                default:
                    break;
            }
        }

        // The flag is cleared before the callback, so onComplete may start another fetch.
        _getMessagesRunning = false;

        onComplete?.Invoke(messages);
    }

    /// <summary>
    /// Returns null for blank input, JSON that fails to parse, or an empty list. Otherwise each
    /// message becomes one line: the username and optional bracketed time in yellow, then the text
    /// in white, with line height set to 130% at the end.
    /// </summary>
    private string BuildMessages(string messagesJson)
    {
        if (string.IsNullOrWhiteSpace(messagesJson))
            return null;

        Messages messages;
        try
        {
            messages = JsonUtility.FromJson<Messages>(messagesJson);
        }
        catch (Exception)
        {
            return null;
        }

        if (messages.messages == null || messages.messages.Length == 0)
            return null;

        StringBuilder sb = new StringBuilder();

        foreach (Message message in messages.messages)
        {
            // Null entries in the array are skipped.
            if (message == null)
                continue;

            sb.Append("<line-height=100%>");
            sb.Append("<color=\"yellow\">").Append(EscapeRichText(message.username));

            string dt = message.CreatedDateTimeFormatted;
            // When the time does not parse, the ": " separator is left out along with the
            // bracketed time.
            if (!string.IsNullOrWhiteSpace(dt))
                sb.Append(" [").Append(dt).Append("]: ");
            
            sb.Append("<color=\"white\">").Append(EscapeRichText(message.message));
            sb.Append("<line-height=130%>");
            sb.AppendLine();
        }

        return sb.ToString();
    }

    /// <summary>
    /// Wraps each '&lt;' in a noparse block so TextMeshPro shows it as text and does not read it as
    /// the start of a tag; for example "a&lt;b&gt;" becomes
    /// "a&lt;noparse&gt;&lt;&lt;/noparse&gt;b&gt;". Null or empty text is returned unchanged.
    /// </summary>
    private static string EscapeRichText(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        return text.Replace("<", "<noparse><</noparse>");
    }

    /// <summary>
    /// Formats a single live message like one line of BuildMessages, but starts with a line break
    /// so the appended text begins on a new line.
    /// </summary>
    private string BuildMessage(Message message)
    {
        if (message == null)
            return null;

        StringBuilder sb = new StringBuilder();

        sb.AppendLine()
            .Append("<line-height=100%>");
        sb.Append("<color=\"yellow\">").Append(EscapeRichText(message.username));

        string dt = message.CreatedDateTimeFormatted;
        if (!string.IsNullOrWhiteSpace(dt))
            sb.Append(" [").Append(dt).Append("]: ");
        
        sb.Append("<color=\"white\">").Append(EscapeRichText(message.message));
        sb.Append("<line-height=130%>");
        sb.AppendLine();

        return sb.ToString();
    }

    /// <summary>
    /// Blank messages and calls made while a send is running invoke onComplete at once, so the UI
    /// still gets its callback.
    /// </summary>
    public void SendMessage(string message, Action onComplete)
    {
        if (string.IsNullOrWhiteSpace(message))
        {
            onComplete?.Invoke();
            return;
        }

        if (_sendMessageRunning == true)
        {
            onComplete?.Invoke();
            return;
        }

        StartCoroutine(SendMessageCoroutine(message, onComplete));
    }

    private IEnumerator SendMessageCoroutine(string message, Action onComplete)
    {
        if (string.IsNullOrWhiteSpace(message))
        {
            onComplete?.Invoke();
            _sendMessageRunning = false;
        }

        // Send message to Vivox service
        _playerChat.SendForumMessage(message);

        // The live channel gets the message first, then the HTTP post below stores it. The flag is
        // raised from here until the post completes.
        _sendMessageRunning = true;

        // The form carries two fields: name, from the game's current player name, and the message
        // text.
        WWWForm form = new WWWForm();
        form.AddField("name", GameManager.Instance.PlayerName);
        form.AddField("message", message);

        using var www = UnityWebRequest.Post(_url, form);
        yield return www.SendWebRequest();

        // The result is not inspected; onComplete runs the same way after success and after any
        // error.
        switch (www.result)
        {
            case UnityWebRequest.Result.Success:
                break;
            case UnityWebRequest.Result.InProgress:
            case UnityWebRequest.Result.ConnectionError:
            case UnityWebRequest.Result.ProtocolError:
            case UnityWebRequest.Result.DataProcessingError:
            default:
                break;
        }

        _sendMessageRunning = false;

        onComplete?.Invoke();
    }

    /// <summary>
    /// Only plain text on the forum channel becomes a forum line. The received time is written as a
    /// string so that CreatedDateTimeFormatted can parse it back when the line is formatted.
    /// </summary>
    private void TextMessageReceived(string sender, IChannelTextMessage channelTextMessage)
    {
        if (channelTextMessage.ChannelSession.Channel != _playerChat.ForumChannelId)
            return;

        // Ignore messages that have an application namespace
        if (!string.IsNullOrEmpty(channelTextMessage.ApplicationStanzaNamespace))
            return;

        Message message = new Message();
        message.username = PlayerChat.ToPlayerName(sender);
        message.message = channelTextMessage.Message;
        message.created_date_time = channelTextMessage.ReceivedTime.ToString();

        OnTextMessageReceived?.Invoke(BuildMessage(message));
    }
}
