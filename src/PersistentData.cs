/*
 * Static wrappers over PlayerPrefs that keep account details, the chat target, camera sensitivity
 * and a first-launch flag between sessions, plus a network type held only in memory. Each getter
 * reads the stored value and falls back to a default when the key is missing. Each setter writes
 * straight through to PlayerPrefs.
 */
using Unity.Collections;
using UnityEngine;

public class PersistentData
{
    //player data
    private const string PLAYER_NICK_NAME = "PlayerNickName";
    private const string PLAYER_EMAIL = "PlayerEmail";
    private const string PLAYER_PASSWORD = "KTMMTHLKST";


    private const string PLAYER_TO_CHAT = "PlayerToContact";
    /// <summary>
    /// Unlike the other members, this field is not stored in PlayerPrefs and resets on each run.
    /// </summary>
    public static NetworkType networkType;
  
    public static string PlayerNickName
    {
        get { return PlayerPrefs.GetString(PLAYER_NICK_NAME); }
        set { PlayerPrefs.SetString(PLAYER_NICK_NAME, value); }
    }

    public static string PlayerEmail
    {
        get { return PlayerPrefs.GetString(PLAYER_EMAIL, string.Empty); }
        set { PlayerPrefs.SetString(PLAYER_EMAIL, value); }
    }

    public static string PlayerPassword
    {
        get { return PlayerPrefs.GetString(PLAYER_PASSWORD, string.Empty); }
        set { PlayerPrefs.SetString(PLAYER_PASSWORD, value); }
    }

    /// <summary>
    /// Stored as a plain string; the getter relies on the implicit string-to-FixedString128Bytes
    /// conversion.
    /// </summary>
    public static FixedString128Bytes PlayerToChat
    {
        get { return PlayerPrefs.GetString(PLAYER_TO_CHAT, string.Empty); }
        set { PlayerPrefs.SetString(PLAYER_TO_CHAT, value.ToString()); }
    }

    //Settings data
    private const string CAMERA_SENSITIVITY = "CameraSensitivity";

    public static float CameraSensitivity
    {
        get { return PlayerPrefs.GetFloat(CAMERA_SENSITIVITY, 1f); }
        set { PlayerPrefs.SetFloat(CAMERA_SENSITIVITY, value); }
    }

    private const string IS_PLAYER_FIRST_TIME_PLAYING = "PlayerFirstTimePlaying";

    public static bool IsPlayerFirstTimePlaying
    {
        // Defaults to 1, so a fresh install counts as a first-time player until something stores
        // false.
        get { return PlayerPrefs.GetInt(IS_PLAYER_FIRST_TIME_PLAYING, 1).Equals(1);}
        set { PlayerPrefs.SetInt(IS_PLAYER_FIRST_TIME_PLAYING, value ? 1 : 0); }
    }

    public static bool HasLoginDetails => !string.IsNullOrEmpty(PlayerEmail) && !string.IsNullOrEmpty(PlayerPassword);
}
