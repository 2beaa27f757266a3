/*
 * Interactable whose prompt label reads "Open" and whose OpenUI method shows the forum panel.
 */
using UnityEngine;

public class ForumInteractable : Interactable
{
    [SerializeField] private ForumUI _forumUI;

    protected override void Awake()
    {
        _invokeActionName = "Open";
    }

    public void OpenUI()
    {
        _forumUI.Show();
    }
}
