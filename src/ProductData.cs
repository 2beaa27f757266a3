/// <summary>
/// A serializable product record with a title, details text and float price.
/// </summary>
[System.Serializable]
public class ProductData
{
    public string title;
    public string details;
    public float price;
}
