/*
 * Appends log messages to an on-screen text element that Awake finds by name; Log depends on that
 * Awake having run first, since logText is unset until then.
 */
using TMPro;
using UnityEngine;

public class MarquintConsole : MonoBehaviour
{
    [SerializeField] private static TMP_Text logText;

    private void Awake()
    {
        logText = GameObject.Find("LogText").GetComponent<TMP_Text>();
    }

    public static void Log(string message)
    {
        logText.SetText(" " + logText.text + " \n " + message);        
    }
}
