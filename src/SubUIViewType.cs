/// <summary>
/// Lists the shop panels: product list, details, checkout and the cart.
/// </summary>
public enum SubUIViewType
{
    ProductList,
    ProductDetails,
    Checkout,
    UserCart
}
