using UnityEngine.Events;

public class ChatServerManager : Singleton<ChatServerManager>
{
    public UnityEvent<string, string> OnRecieveTextEvent { get; } = new UnityEvent<string, string>();

    /// <summary>
    /// Raised with each chat text this player sends.
    /// </summary>
    public UnityEvent<string> OnSendChatEvent { get; } = new UnityEvent<string>();

    public void ShutDown()
    {
        VivoxVoiceManager.Instance.Logout();
    }
}
