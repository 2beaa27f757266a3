public enum SubUIViewType
{
    ProductList,
    ProductDetails
}
