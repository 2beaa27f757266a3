using UnityEngine;

/// <summary>
/// Shows its view and enables the panel when the GUI state becomes PanelState; hides and disables
/// it when the state leaves.
/// </summary>
public abstract class GUIPanelController<TView> : MonoBehaviour where TView : GUIPanelView
{
    [SerializeField] private TView view;

    protected TView View => view;

    protected abstract GUIState PanelState { get; }

    protected abstract void EnablePanel(object model = null);

    protected abstract void DisablePanel();

    private void Awake()
    {
        GUIStateModel.OnGUIStateChanged += OnGUIStateChanged;
    }

    private void OnDestroy()
    {
        GUIStateModel.OnGUIStateChanged -= OnGUIStateChanged;
    }

    private void OnGUIStateChanged(GUIState state)
    {
        if (state == PanelState)
        {
            view.Show();
            EnablePanel();
        }
        else if (view.gameObject.activeSelf)
        {
            view.Hide();
            DisablePanel();
        }
    }
}
