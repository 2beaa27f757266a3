[System.Serializable]
public class ProductData
{
    public float price;
}
