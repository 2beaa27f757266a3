/*
 * Stall sub-view that shows one product's title and details. Init stores the product, fills the
 * texts and activates the panel. The add-to-cart button opens a fixed external payment page, and
 * closing returns to the product list sub-view.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProductDetailsPanel : StallSubView
{
    [SerializeField] private UserCart cart;
    [SerializeField] private TMP_Text titleText;
    [SerializeField] private TMP_Text detailsText;
    [SerializeField] private Button addToCartButton;
    private ProductData productData;

    private void Start()
    {
        // Start runs only after the first activation, so a panel that begins inactive gets its
        // buttons wired when Init first shows it.
        closeButton.onClick.AddListener(OnCloseButton);
        addToCartButton.onClick.AddListener(OnAddToCartButton);
    }

    public override void OnCloseButton()
    {
        stallUIView.ActivateSubView(SubUIViewType.ProductList);
    }

    public void Init(ProductData productData)
    {
        this.productData = productData;
        SetupDetails(productData.title, productData.details);
        gameObject.SetActive(true);
    }

    private void OnAddToCartButton()
    {
        Application.OpenURL("https://buy.stripe.com/PAYMENT_LINK_ID");
        CustomDebug.Log("Openning URL");
    }

    private void SetupDetails(string title, string details)
    {
        titleText.SetText(title);
        detailsText.SetText(details);
    }

    private void OnDestroy()
    {
        closeButton.onClick.RemoveListener(OnCloseButton);
        addToCartButton.onClick.RemoveListener(OnAddToCartButton);
    }
}
