using System;

/// <summary>
/// Keeps the current GUI state and tells the panel controllers when it changes.
/// </summary>
public static class GUIStateModel
{
    public static GUIState State { get; private set; }

    public static event Action<GUIState> OnGUIStateChanged;

    public static void SetGUIState(GUIState state)
    {
        State = state;
        OnGUIStateChanged?.Invoke(state);
    }
}
