/*
 * Serializable pair of a display name and an icon for a product tile.
 */
using UnityEngine;

[System.Serializable]
public class ProductUIInfo 
{
    public string itemName;
    public Sprite iconSprite;
}
