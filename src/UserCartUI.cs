/*
 * Cart sub-view of a stall whose close button returns to the product details sub-view; it adds no
 * other behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserCartUI : StallSubView
{
    private void Start()
    {
        closeButton.onClick.AddListener(OnCloseButton);
    }

    public override void OnCloseButton()
    {
        stallUIView.ActivateSubView(SubUIViewType.ProductDetails);
    }

    private void OnDestroy()
    {
        closeButton.onClick.RemoveListener(OnCloseButton);
    }
}
