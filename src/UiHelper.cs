using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class UiHelper
{
    /// <summary>
    /// True while a text field has the keyboard focus, so key presses belong to it.
    /// </summary>
    public static bool IsKeypressInUI()
    {
        return Object.FindObjectsOfType(typeof(TMP_InputField)).Cast<TMP_InputField>().Any(field => field.isFocused);
    }

    public static void SetButtonsState(GameObject root, bool state)
    {
        foreach (Button button in root.GetComponentsInChildren<Button>(true))
        {
            button.interactable = state;
        }
    }
}
