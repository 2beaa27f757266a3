/*
 * Controller bound to the SettingUI GUI state. Enabling it reloads the saved sensitivity into the
 * view, and disabling it does nothing.
 */
using UnityEngine;

public class SettingsUIController : GUIPanelController<SettingsUIView>
{
    protected override GUIState PanelState => GUIState.SettingUI;
    protected override void DisablePanel()
    {

    }

    protected override void EnablePanel(object model = null)
    {
        View.Init();
    }
}
