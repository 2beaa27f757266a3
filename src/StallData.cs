/*
 * Asset that lists a stall's products as key and data pairs and looks them up by key.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "ScriptableObjects/StallData")]
public class StallData : ScriptableObject
{
    public List<ProductEntry> productsData = new List<ProductEntry>();

    public ProductData GetProductData(string productKey)
    {
        // List.Find returns null when no key matches, so reading .data then throws a
        // NullReferenceException; with duplicate keys the first entry wins.
        return productsData.Find(entry => entry.key == productKey).data;
    }

    /// <summary>
    /// The engine serializes lists of serializable classes, not dictionaries.
    /// </summary>
    [System.Serializable]
    public class ProductEntry
    {
        public string key;
        public ProductData data;
    }
}
