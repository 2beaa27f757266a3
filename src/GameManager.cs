/*
 * Holds session-wide player settings (network mode, player name, avatar name, accessibility flag)
 * and loads avatar prefabs from Resources. Launch code sets the mode and name. SetPlayerAvatar
 * records an avatar's name from its AvatarName component, and scenes later call
 * InstantiatePlayerAvatar to spawn a fresh copy by that name. Pressing L outside UI text input
 * opens the modal dialog and passes quitting the application as its callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameManager : Singleton<GameManager>
{
    public enum NetworkMode
    {
        Server = 0,
        Client = 1
    }

    [SerializeField] private string _playerName;

    [SerializeField] private string _playerAvatarName;

    /// <summary>
    /// Defaults to Server, value 0, until SetNetworkMode is called.
    /// </summary>
    private NetworkMode _networkMode;
    
    private bool _showAccessibilityInput;

    public NetworkMode CurrentNetworkMode => _networkMode;
    
    public string PlayerName => _playerName;

    public string PlayerAvatarName => _playerAvatarName;
    
    public bool ShowAccessibilityInput => _showAccessibilityInput;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.L) && !UiHelper.IsKeypressInUI())
        {
            ModalUI.Instance.Show(ExitGame);
        }
    }

    public void SetNetworkMode(NetworkMode mode)
    {
        _networkMode = mode;
    }

    public void SetPlayerName(string name)
    {
        _playerName = name;
    }
       
    public void SetShowAccessibilityInput(bool show)
    {
        _showAccessibilityInput = show;
    }

    public GameObject InstantiatePlayerAvatar(bool isNetworkObject = false, bool resetScale = false)
    {
        return InstantiateAvatar(_playerAvatarName, isNetworkObject, resetScale);
    }

    /// <summary>
    /// Builds the Resources path from the flag. For example, "OldMan" loads "Avatars/OldMan", or
    /// "Avatars/NetworkObjects/OldMan" when isNetworkObject is true. Returns null for a blank name
    /// or when no prefab exists at that path.
    /// </summary>
    public GameObject InstantiateAvatar(string avatarName, bool isNetworkObject = false, bool resetScale = false)
    {
        if (string.IsNullOrWhiteSpace(avatarName))
        {
            return null;
        }

        string filePath = isNetworkObject ? "NetworkObjects/" : "";
        GameObject avatarGO = Resources.Load<GameObject>("Avatars/" + filePath + avatarName);
        if (avatarGO == null)
        {
            return null;
        }

        GameObject avatarInstanceGO = Instantiate(avatarGO);
        if (resetScale)
        {
           avatarInstanceGO.transform.localScale = Vector3.one;
        }

        // The instance is always placed at the world origin, and callers such as
        // HouseExteriorTimelineUI reparent it afterwards.
        avatarInstanceGO.transform.position = Vector3.zero;

        return avatarInstanceGO;
    }

    public void SetPlayerAvatar(GameObject avatarGO)
    {
        if (avatarGO == null)
        {
            return;
        }

        // An object without an AvatarName leaves the stored avatar name unchanged.
        if (!avatarGO.TryGetComponent(out AvatarName avatarName))
        {
            return;
        }

        _playerAvatarName = avatarName.Name;
    }

    private void ExitGame()
    {
        Application.Quit();
    }
}
