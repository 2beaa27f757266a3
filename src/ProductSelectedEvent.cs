using UnityEngine.Events;

/// <summary>
/// Raised with the name of the product pressed in the product list.
/// </summary>
public class ProductSelectedEvent : UnityEvent<string>
{
    public static ProductSelectedEvent Instance { get; } = new ProductSelectedEvent();
}
