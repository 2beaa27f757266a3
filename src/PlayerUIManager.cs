/*
 * Networked chat bubble for each player. When the owning client sends a chat message, this object
 * asks the server to relay the text, and the server broadcasts it to every client's copy of this
 * player object. On Awake the world-space canvas is pointed at the main camera, so it uses the
 * local camera.
 */
using Unity.Collections;
using Unity.Netcode;
using TMPro;
using UnityEngine;

public class PlayerUIManager : NetworkBehaviour
{
    [SerializeField] private TMP_Text chatText;

    private void Awake()
    {
        if (TryGetComponent(out Canvas canvas))
        {
            canvas.worldCamera = Camera.main;
        }
    }

    private void Start()
    {
        ChatServerManager.Instance.OnRecieveTextEvent.AddListener(OnChatMessageReceive);
        ChatServerManager.Instance.OnSendChatEvent.AddListener(OnChatMessageSend);
    }

    private void OnChatMessageReceive(string sender, string message)
    {
    }

    private void OnChatMessageSend(string message)
    {
        // Every player object hears the same local send event, so only the object this client owns
        // forwards it; otherwise each player object would send its own copy.
        if (IsOwner)
        {
            UpdatePlayerChatTextServerRpc(message);
        }
    }

    public override void OnDestroy()
    {
        ChatServerManager.Instance.OnRecieveTextEvent.RemoveListener(OnChatMessageReceive);
        ChatServerManager.Instance.OnSendChatEvent.RemoveListener(OnChatMessageSend);
    }

    [ServerRpc(RequireOwnership = false)]
    public void UpdatePlayerChatTextServerRpc(FixedString128Bytes message)
    {
        if (!IsServer)
        {
            return;
        }

        CustomDebug.Log("Server RPC Called");

        UpdatePlayerChatTextClientRpc(message);
    }

    [ClientRpc]
    public void UpdatePlayerChatTextClientRpc(FixedString128Bytes message, ClientRpcParams param = default)
    {
        CustomDebug.Log("Client RPC Called on " + transform.root.gameObject.name);

        // On the sender's own client its player object skips the update, so the text appears above
        // that player only for the other clients.
        if (!IsLocalPlayer)
        {
            chatText.SetText(message.ToString());
        }
    }
}
