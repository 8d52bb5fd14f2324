namespace Pelnevia.Downhill.UI.Screens
{
    /// <summary>
    /// The studio logo screen's class. Its namespace is where ScreenManager looks up the screen
    /// class of each screen state by name; no screen state shows it.
    /// </summary>
    public class SplashScreen
    {
    }
}
