/*
 * A parameterless engine event with one shared instance for all listeners.
 */
using UnityEngine.Events;

public class StopSpecateEvent : UnityEvent
{
    public static StopSpecateEvent Instance { get; } = new StopSpecateEvent();
}
