/*
 * Base for panels inside a stall UI. Init stores the owning StallUIView, which subclasses use to
 * switch sub-views, and EnableView and DisableView toggle the panel's object.
 */
using UnityEngine;
using UnityEngine.UI;

public class StallSubView : MonoBehaviour
{
    public SubUIViewType type;
    protected StallUIView stallUIView;
    [SerializeField] protected Button closeButton;

    public void Init(StallUIView view)
    {
        stallUIView = view;
    }

    public void EnableView()
    {
        gameObject.SetActive(true);
    }

    public void DisableView()
    {
        gameObject.SetActive(false);
    }

    public virtual void OnCloseButton() { }
}
