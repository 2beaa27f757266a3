using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel with close and cancel buttons; both leave the panel for the touch controls.
/// </summary>
public class UIPanelBase : GUIPanelView
{
    [SerializeField] protected Button closeButton;
    [SerializeField] protected Button cancelButton;

    public virtual void Start()
    {
        closeButton.onClick.AddListener(OnCloseButton);
        cancelButton.onClick.AddListener(OnCancelButton);
    }

    public virtual void OnDestroy()
    {
        closeButton.onClick.RemoveListener(OnCloseButton);
        cancelButton.onClick.RemoveListener(OnCancelButton);
    }

    public virtual void OnCloseButton()
    {
        GUIStateModel.SetGUIState(GUIState.TouchControls);
    }

    public virtual void OnCancelButton()
    {
        GUIStateModel.SetGUIState(GUIState.TouchControls);
    }
}
