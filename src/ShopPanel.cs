/*
 * Stall sub-view whose close runs the base handler, which is empty, then switches the GUI to touch
 * controls.
 */
using UnityEngine;

public class ShopPanel : StallSubView
{
    public override void OnCloseButton()
    {
        base.OnCloseButton();
        GUIStateModel.SetGUIState(GUIState.TouchControls); 
    }
}
