/*
 * Wraps the engine's debug log so game code logs through one call.
 */
using UnityEngine;

public static class CustomDebug
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
