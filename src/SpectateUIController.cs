/*
 * Controller tied to the SpectateUI GUI state; its enable and disable hooks do nothing.
 */
using UnityEngine;

public class SpectateUIController : GUIPanelController<SpectateUIView>
{
    protected override GUIState PanelState => GUIState.SpectateUI;
    protected override void DisablePanel()
    {

    }

    protected override void EnablePanel(object model = null)
    {

    }
}
