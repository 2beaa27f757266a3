using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirm dialog: confirm runs the action it was shown with and hides it, cancel hides it.
/// </summary>
public class ModalUI : Singleton<ModalUI>
{
    [SerializeField] private GameObject _panel;
    [SerializeField] private Button _confirmButton;
    [SerializeField] private Button _cancelButton;

    private Action _onConfirm;

    public override void Awake()
    {
        base.Awake();
        _confirmButton.onClick.AddListener(Confirm);
        _cancelButton.onClick.AddListener(Hide);
        Hide();
    }

    public void Show(Action onConfirm)
    {
        _onConfirm = onConfirm;
        _panel.SetActive(true);
    }

    private void Confirm()
    {
        Hide();
        _onConfirm?.Invoke();
    }

    private void Hide()
    {
        _panel.SetActive(false);
    }
}
