/*
 * A product tile in a list. InitItem sets its icon and label, and pressing the tile raises
 * ProductSelectedEvent with the label text. Its add-to-cart button opens a fixed external payment
 * page.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProductUI : MonoBehaviour
{
    [SerializeField] private Button productButton;
    [SerializeField] private Button addToCartButton;
    [SerializeField] private ProductData data;
    [SerializeField] private Image iconImage;
    [SerializeField] private TMP_Text productNameText;

    private void Start()
    {
        productButton.onClick.AddListener(OnPressed);
        addToCartButton.onClick.AddListener(AddToCart);
    }

    public void InitItem(Sprite sprite, string itemName)
    {
        SetItemIconImage(sprite);
        SetItemName(itemName);
    }

    public void SetItemIconImage(Sprite sprite)
    {
        iconImage.sprite = sprite;
    }

    public void SetItemName(string itemName)
    {
        productNameText.SetText(itemName);
    }

    private void OnPressed()
    {
        // The displayed name serves as the selection key, so listeners receive whatever InitItem
        // or SetItemName last set.
        ProductSelectedEvent.Instance.Invoke(productNameText.text);
    }

    private void AddToCart()
    {
        Application.OpenURL("https://buy.stripe.com/PAYMENT_LINK_ID");
    }

    private void OnDestroy()
    {
        productButton.onClick.RemoveListener(OnPressed);
        addToCartButton.onClick.RemoveListener(AddToCart);
    }
}
