/// <summary>
/// Lists the screens and overlays the game's interface can switch between.
/// </summary>
public enum GUIState
{
    SignInMenu,
    SignUpMenu,
    SettingUI,
    SpectateUI,
    TouchControls
}
