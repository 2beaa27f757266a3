/*
 * Shows the stored nickname and email on start and wires a logout button that wipes the saved
 * credentials, ends the login session, shuts down chat and networking, then loads the login scene
 * and opens the sign-in menu.
 */
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AccountSettings : MonoBehaviour
{
    [SerializeField] private TMP_Text nameText;
    [SerializeField] private TMP_Text emailText;
    [SerializeField] private TMP_Text passwordText;

    [SerializeField] private Button logoutButton;

    private void Start()
    {
        nameText.SetText(PersistentData.PlayerNickName);
        emailText.SetText(PersistentData.PlayerEmail);
        logoutButton.onClick.AddListener(OnLogoutButton);
    }

    private void OnLogoutButton()
    {
        PersistentData.PlayerEmail = string.Empty;
        // Clearing both email and password makes PersistentData.HasLoginDetails report false after
        // logout.
        PersistentData.PlayerPassword = string.Empty;
        SupabaseLoginSystem.Instance.Logout();
        ChatServerManager.Instance.ShutDown();
        NetworkManager.Singleton.Shutdown();
        SceneManager.LoadScene(SceneName.LoginMenu);
        GUIStateModel.SetGUIState(GUIState.SignInMenu);
    }

    private void OnDestroy()
    {
        logoutButton.onClick.RemoveListener(OnLogoutButton);
    }
}
