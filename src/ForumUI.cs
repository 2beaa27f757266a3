/*
 * Drives the forum panel: it loads stored messages at start, sends typed messages, appends live
 * ones, and shows or hides the panel. Showing and hiding also switch the cursor, player input and
 * chat canvas. While a fetch or send runs, the panel's buttons are disabled and their labels
 * changed, and the ForumManager callback restores them. Also declares Messages and Message, the
 * serializable shapes that JsonUtility fills from the server's JSON.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ForumUI : MonoBehaviour
{
    [SerializeField] private ForumManager _forumManager = null;
    [SerializeField] private ScrollRect _messagesScrollRect = null;
    [SerializeField] private TMP_Text _messagesText = null;
    [SerializeField] private TMP_InputField _inputMessage = null;
    [SerializeField] private Button _sendButton = null;
    [SerializeField] private Button _refreshButton = null;
    [SerializeField] private GameObject _chatCanvasGO = null;

    private TMP_Text _sendButtonText;
    private TMP_Text _refreshButtonText;
    private CursorLockMode _origCursorLockMode;
    private bool _origCursorVisibility;

    private void Awake()
    {
        _forumManager.OnTextMessageReceived += TextMessageReceived;
        // onEndEdit also fires when the field loses focus, so EnterKeyOnTextField checks that
        // Return was pressed.
        _inputMessage.onEndEdit.AddListener((string text) => EnterKeyOnTextField());
    }

    private void OnDestroy()
    {
        _forumManager.OnTextMessageReceived -= TextMessageReceived;
        _inputMessage.onEndEdit.RemoveAllListeners();
    }

    void Start()
    {
        _sendButtonText = _sendButton.GetComponentInChildren<TMP_Text>();
        _refreshButtonText = _refreshButton.GetComponentInChildren<TMP_Text>();
        
        // The fetch starts before Hide deactivates the panel; SetMessages later scrolls only if
        // the panel is active.
        FetchAndShowMessages();
        
        Hide();
    }

    public void FetchAndShowMessages()
    {
        // Disables every button under this panel until the fetch callback enables them again.
        UiHelper.SetButtonsState(gameObject, false);
        _refreshButtonText.text = "Refreshing...";

        _forumManager.GetMessages((string messages) =>
        {
            SetMessages(messages);
            _refreshButtonText.text = "Refresh Messages";
            UiHelper.SetButtonsState(gameObject, true);
        });
    }

    public void SendMessage()
    {
        if (string.IsNullOrWhiteSpace(_inputMessage.text))
            return;

        // The trimmed text is sent. The input is cleared only in the callback, after the send
        // finishes or is skipped.
        string message = _inputMessage.text.Trim();

        UiHelper.SetButtonsState(gameObject, false);
        _sendButtonText.text = "Sending...";

        _forumManager.SendMessage(message, () =>
        {
            _sendButtonText.text = "Send";
            UiHelper.SetButtonsState(gameObject, true);
            _inputMessage.text = null;
        });
    }

    /// <summary>
    /// Saves the current cursor lock and visibility so Hide can restore them. Then it frees the
    /// cursor, disables the first PlayerInput found and hides the chat canvas while the panel is
    /// open.
    /// </summary>
    public void Show()
    {
        _origCursorLockMode = Cursor.lockState;
        _origCursorVisibility = Cursor.visible;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        gameObject.SetActive(true);

        PlayerInput playerInput = FindObjectOfType<PlayerInput>();
        if (playerInput != null)
            playerInput.enabled = false;

        _chatCanvasGO?.SetActive(false);
    }

    public void Hide()
    {
        Cursor.lockState = _origCursorLockMode;
        Cursor.visible = _origCursorVisibility;
        gameObject.SetActive(false);

        PlayerInput playerInput = FindObjectOfType<PlayerInput>();
        if (playerInput != null)
            playerInput.enabled = true;

        _chatCanvasGO?.SetActive(true);
    }

    void EnterKeyOnTextField()
    {
        // GetKeyDown is true only in the frame Return went down, so ending the edit by clicking
        // elsewhere does not send.
        if (Input.GetKeyDown(KeyCode.Return) == false)
            return;

        SendMessage();
    }

    private void TextMessageReceived(string message)
    {
        if (string.IsNullOrWhiteSpace(message))
            return;

        // Live messages already start with a line break from BuildMessage, so each one lands on
        // its own line.
        _messagesText.text += message;
    }

    private void SetMessages(string messages)
    {
        // A failed or empty fetch passes null here, which keeps the text already shown.
        if (string.IsNullOrWhiteSpace(messages))
            return;

        // Trim removes the line break after the last message line.
        _messagesText.text = messages.Trim();

        if (gameObject.activeSelf == true && gameObject.activeInHierarchy == true)
            StartCoroutine(SendScrollRectToBottom());
    }
    /// <summary>
    /// Waiting for the end of the frame lets the layout take the new text size before scrolling. A
    /// normalizedPosition of (0,0) is the bottom, where the newest messages are.
    /// </summary>
    private IEnumerator SendScrollRectToBottom()
    {
        yield return new WaitForEndOfFrame();
        _messagesScrollRect.normalizedPosition = new Vector2(0, 0);

        yield return null;
    }
}

[Serializable]
public class Messages
{
    public Message[] messages;
}

[Serializable]
public class Message
{
    public int id;
    public string username;
    public string message;
    public string created_date_time;

    /// <summary>
    /// Returns null when created_date_time does not parse. Otherwise it gives month/day/year with a
    /// 12-hour clock and an AM/PM marker; the quoted slashes stay literal in every culture.
    /// </summary>
    public string CreatedDateTimeFormatted
    {
        get
        {
            if (DateTime.TryParse(created_date_time, out DateTime dateTime) == false)
                return null;

            return dateTime.ToString("MM'/'dd'/'yyyy hh:mm tt");
        }
    }
}
