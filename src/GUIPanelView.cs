using UnityEngine;

/// <summary>
/// A panel's view; its controller shows and hides it.
/// </summary>
public class GUIPanelView : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
