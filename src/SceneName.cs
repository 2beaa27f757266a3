/// <summary>
/// Scene names passed to SceneManager.LoadScene; each must match a scene included in the build
/// settings.
/// </summary>
public static class SceneName
{
    public static readonly string LoginMenu = "LoginMenu";
    public static readonly string MarquintCity = "MarquintCity";
    public static readonly string MainMenu = "MainMenu";
    public static readonly string CommonScene = "CommonScene";
    public static readonly string ShaolinScene = "ShaolinScene";
}
