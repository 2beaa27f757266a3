using System.Collections.Generic;
using UnityEngine;

public class StallUIView : MonoBehaviour
{
    [SerializeField] private List<StallSubView> subViews = new List<StallSubView>();

    private void Awake()
    {
        foreach (StallSubView subView in subViews)
        {
            subView.Init(this);
        }
    }

    /// <summary>
    /// Shows the sub-view of the given type and hides the others.
    /// </summary>
    public void ActivateSubView(SubUIViewType type)
    {
        foreach (StallSubView subView in subViews)
        {
            if (subView.type == type)
                subView.EnableView();
            else
                subView.DisableView();
        }
    }
}
