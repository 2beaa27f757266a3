/*
 * First-launch panel that asks whether the player is new or returning. Once the first-time flag is
 * cleared, Init skips straight to the sign-in menu. Otherwise either button clears the flag and
 * opens sign-up or sign-in, so later Init calls bypass this choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRecordUIView : GUIPanelView
{
    [SerializeField] private Button newPlayerButton;
    [SerializeField] private Button returningPlayerButton;


    private void Start()
    {
        newPlayerButton.onClick.AddListener(OnNewPlayerButton);
        returningPlayerButton.onClick.AddListener(OnReturningPlayerButton);
    }

    public void Init()
    {
        if (!PersistentData.IsPlayerFirstTimePlaying)
        {
            LoadNextMenu();
            return;
        }
        CustomDebug.Log("Is first time playing");
    }

    private void OnReturningPlayerButton()
    {
        PersistentData.IsPlayerFirstTimePlaying = false;
        GUIStateModel.SetGUIState(GUIState.SignInMenu);
    }

    private void OnNewPlayerButton()
    {
        PersistentData.IsPlayerFirstTimePlaying = false;
        GUIStateModel.SetGUIState(GUIState.SignUpMenu);
    }

    /// <summary>
    /// Init calls this only when the flag is already false.
    /// </summary>
    private void LoadNextMenu()
    {
        PersistentData.IsPlayerFirstTimePlaying = false;
        GUIStateModel.SetGUIState(GUIState.SignInMenu);
    }

    private void OnDestroy()
    {
        newPlayerButton.onClick.RemoveAllListeners();
        returningPlayerButton.onClick.RemoveAllListeners();
    }
}
