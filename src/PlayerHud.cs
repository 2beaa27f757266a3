/*
 * Shows a player's name over their avatar and turns the name canvas toward the main camera on
 * other players' avatars. The owning client puts GameManager's player name into a server-written
 * network variable, directly when it is the server and through a server RPC otherwise. Every copy
 * polls that variable in Update and writes it to the label once a non-blank value arrives, then
 * stops checking.
 */
using TMPro;
using Unity.Netcode;
using UnityEngine;

public class PlayerHud : NetworkBehaviour
{
    [SerializeField] private TMP_Text _playerNameText;
    [SerializeField] private float _rotateSpeed = 5;
    private NetworkVariable<NetworkString> _playerName = new NetworkVariable<NetworkString>();
    private Transform _renderCamera;
    private Transform _playerNameCanvas;
    private bool _overlaySet;

    private void Awake() 
    {
        // Camera.main is read only here; if no main camera exists, this line throws.
        _renderCamera = Camera.main.transform;
        _playerNameCanvas = _playerNameText.GetComponentInParent<Canvas>().transform;
    }

    private void Start() 
    {
        if (IsClient && IsOwner) 
        {
            SetPlayerName();
        }
    }

    public void SetPlayerName() 
    {
        if (IsServer) 
        {
            _playerName.Value = GameManager.Instance.PlayerName;
        }
        else
        {
            SubmitPlayerNameRequestServerRpc(GameManager.Instance.PlayerName);
        }
    }

    [ServerRpc]
    public void SubmitPlayerNameRequestServerRpc(string playerName) 
    {
        if (NetworkManager == null) { return; }
        if (!NetworkManager.IsListening) { return; }

        _playerName.Value = playerName;
    }

    private void Update()
    {
        if (!IsLocalPlayer) 
        {
            if (_renderCamera != null && _playerNameCanvas != null)
            {
                // The canvas's forward axis points away from the camera, which is how a
                // world-space canvas faces the viewer.
                Quaternion targetRotation = Quaternion.LookRotation(_playerNameCanvas.position - _renderCamera.position);
                // RotateTowards limits turning to _rotateSpeed degrees per second, 5 by default.
                Quaternion rotation = Quaternion.RotateTowards(_playerNameCanvas.rotation, targetRotation, _rotateSpeed * Time.deltaTime);
                _playerNameCanvas.rotation = rotation;
            }
        }

        // After the first non-blank name is shown, later changes to the variable are not
        // displayed.
        if (_overlaySet) { return; }
        if (string.IsNullOrWhiteSpace(_playerName.Value))
        {
            return;
        }
        _playerNameText.text = _playerName.Value;
        _overlaySet = true;
    }
}
