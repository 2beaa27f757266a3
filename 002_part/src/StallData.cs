using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "ScriptableObjects/StallData")]
public class StallData : ScriptableObject
{
    public Dictionary<string, ProductData> productsData = new Dictionary<string, ProductData>();

    public ProductData GetProductData(string productKey)
    {
        return productsData[productKey];
    }
}
