/*
 * Spectate overlay whose stop button raises the shared StopSpecateEvent. The view does not end
 * spectating itself and leaves that to the event's listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpectateUIView : GUIPanelView
{
    [SerializeField] private Button stopSpecateButton;

    private void Start()
    {
        stopSpecateButton.onClick.AddListener(OnStopSpectating);
    }

    private void OnStopSpectating()
    {
       StopSpecateEvent.Instance.Invoke();
    }

    private void OnDestroy()
    {
        stopSpecateButton.onClick.RemoveListener(OnStopSpectating);
    }
}
