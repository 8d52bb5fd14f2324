namespace Pelnevia.Downhill.Analytics
{
    /// <summary>
    /// The analytics event groups a tracking profile assigns a priority to.
    /// </summary>
    public enum EventPriorityGroup
    {
        Ui,
        GameplayMode,
        Crash,
        ResetPlayer,
        Finish,
        PlayerPath
    }
}
