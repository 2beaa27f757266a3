/*
 * Prompt panel for the interactable currently in view. Interactor calls Init once, then calls
 * SetData and Show when a new target is aimed at and Hide when there is none. Hide also blanks the
 * name and description.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class InteractUI : MonoBehaviour
{
    [SerializeField] private TMP_Text _nameText;
    [SerializeField] private TMP_Text _descText;
    [SerializeField] private TMP_Text _actionNameText;

    public void Init()
    {
        Hide();
    }

    public void SetData(string name, string desc, string actionName)
    {
        _nameText.text = name;
        // The name and description labels are hidden when blank, while the action label is always
        // shown.
        _nameText.gameObject.SetActive(!string.IsNullOrWhiteSpace(name));
        
        _descText.text = desc;
        _descText.gameObject.SetActive(!string.IsNullOrWhiteSpace(desc));
        
        _actionNameText.text = actionName;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        // Clearing first means a later Show before SetData displays no stale name or description.
        Reset();
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        _nameText.text = null;
        _descText.text = null;
    }
}
