/// <summary>
/// Load state of the user settings: while Open (loading, or the settings screen is editing), an
/// unforced save writes nothing.
/// </summary>
public enum InitState2
{
    Open,
    Closed
}
