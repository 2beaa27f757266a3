/*
 * Checkout sub-view of a stall. On start it sums the prices of every product in the assigned cart
 * and shows the total. The checkout button opens a fixed external payment page, and closing
 * returns to the product details sub-view.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CheckoutUI : StallSubView
{
    [SerializeField] UserCart userCart;
    [SerializeField] private TMP_Text amountText;
    [SerializeField] private Button checkoutButton;

    private void Start()
    {
        checkoutButton.onClick.AddListener(OnCheckOutButton);
        closeButton.onClick.AddListener(OnCloseButton);
        SetupUI();
    }

    private void SetupUI()
    {
        // Formatted with F2, so prices 4.5 and 3.25 display as "7.75" and an empty cart displays
        // "0.00"; the total is computed once, in Start.
        amountText.SetText(CalculateTotalAmount().ToString("F2"));
    }

    private void OnCheckOutButton()
    {
        Application.OpenURL("https://buy.stripe.com/PAYMENT_LINK_ID");
    }

    private float CalculateTotalAmount()
    {
        float total = 0f;

        foreach (ProductData data in userCart.products)
        {
            total += data.price;
        }

        return total;
    }

    public override void OnCloseButton()
    {
        stallUIView.ActivateSubView(SubUIViewType.ProductDetails);
    }

    private void OnDestroy()
    {
        closeButton.onClick.RemoveListener(OnCloseButton);
        checkoutButton.onClick.RemoveAllListeners();
    }
}
