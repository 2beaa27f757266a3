/*
 * Settings panel with tabs for general and account settings and a mouse sensitivity slider. Slider
 * changes apply live to PlayerControls and to the value label. The value is written to
 * PersistentData only when the panel is closed, while cancelling reloads the saved value and drops
 * unsaved changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingsUIView : UIPanelBase
{
    [SerializeField] private PlayerControls playerControls;
    [SerializeField] private Slider mouseSensitivitySlider;
    [SerializeField] private TMP_Text sensitivityValue;

    [SerializeField] private Button generalSettingsButton;
    [SerializeField] private GameObject generalSettingsMenu;
    [SerializeField] private Button accountSettingsButton;
    [SerializeField] private GameObject accountSettingsMenu;

    public override void Start()
    {
        generalSettingsButton.onClick.AddListener(OnGeneralSettingsButton);
        accountSettingsButton.onClick.AddListener(OnAccountSettingsButton);
        mouseSensitivitySlider.onValueChanged.AddListener(OnSensitivityValueChanged);
        base.Start();
    }

    public void Init()
    {
        // Assigns PlayerControls first, then the slider; the slider raises onValueChanged only
        // when the value actually differs, which is what refreshes the label.
        mouseSensitivitySlider.value = playerControls.LookSensitivity = PersistentData.CameraSensitivity;
    }

    private void OnSensitivityValueChanged(float value)
    {
        playerControls.LookSensitivity = value;
        sensitivityValue.SetText(value.ToString("F2"));
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        generalSettingsButton.onClick.RemoveListener(OnGeneralSettingsButton);
        accountSettingsButton.onClick.RemoveListener(OnAccountSettingsButton);
        mouseSensitivitySlider.onValueChanged.RemoveListener(OnSensitivityValueChanged);
    }

    public override void OnCancelButton()
    {
        // Base handling runs first, then Init restores the stored sensitivity to both the slider
        // and PlayerControls.
        base.OnCancelButton();
        Init();
    }

    public override void OnCloseButton()
    {
        base.OnCloseButton();
        PersistentData.CameraSensitivity = mouseSensitivitySlider.value;
    }

    private void OnGeneralSettingsButton()
    {
        // Tabs are highlighted by enabling the chosen button's Image and disabling the other's,
        // and the two menus are toggled to match.
        generalSettingsButton.gameObject.GetComponent<Image>().enabled = true;
        accountSettingsButton.gameObject.GetComponent<Image>().enabled = false;
        generalSettingsMenu.SetActive(true);
        accountSettingsMenu.SetActive(false);
    }

    private void OnAccountSettingsButton()
    {
        accountSettingsButton.gameObject.GetComponent<Image>().enabled = true;
        generalSettingsButton.gameObject.GetComponent<Image>().enabled = false;
        accountSettingsMenu.SetActive(true);
        generalSettingsMenu.SetActive(false);
    }
}
