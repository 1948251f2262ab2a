/// <summary>
/// Per-component debug levels: a component set to a level shows the debug output of that level and
/// of the levels below it.
/// </summary>
public static class DebugUtilities
{
    public enum DebugState
    {
        None,
        Minor
    }

    /// <summary>
    /// True when a component at currentState should show output of the given level.
    /// </summary>
    public static bool ShouldShouldDebug(DebugState currentState, DebugState level)
    {
        return currentState != DebugState.None && currentState >= level;
    }
}
