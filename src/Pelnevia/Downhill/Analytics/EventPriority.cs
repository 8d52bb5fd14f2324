namespace Pelnevia.Downhill.Analytics
{
    /// <summary>
    /// How much detail of an analytics group is sent, ordered from nothing (None) to everything
    /// (Full); the numeric order is what comparisons use.
    /// </summary>
    public enum EventPriority
    {
        None = 0,
        VeryLow = 1,
        Low = 2,
        Half = 3,
        Medium = 4,
        Full = 5
    }
}
