/*
 * An editor-creatable engine asset that holds a list of products.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/UserCart")]
public class UserCart : ScriptableObject
{
    public List<ProductData> products = new List<ProductData>();
}
