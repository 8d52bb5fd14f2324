namespace Pelnevia.Framework.EventSystem
{
    /// <summary>
    /// Screen states on the EventBus, values 5000.. (the bus keys all event enums on one integer
    /// space). ScreenManager opens, for each value, the screen class named like the value, so every
    /// member keeps its own value: an alias would give Enum.ToString one name for both.
    /// </summary>
    public enum EventType_ScreenState
    {
        EventType_ScreenState_NoChange = 5000,
        MainMenu = 5001,
        ShowMainMenu = 5002,
        ShowPauseMenu = 5003,
        GameScreen = 5004,
        RetryScreen = 5005,
        HighscoreScreen = 5006,
        HighscoreShowcaseScreen = 5007,
        ScreenState_MainMenu = 5008,
        ScreenState_ModeSelection = 5009,
        ScreenState_SettingsMenu = 5010,
        SettingsClosed = 5011,
        GotoHighscoreScreen = 5012,
        SCREEN_GAMEMENU_HIGHSCORE = 5013,
        MenuScreen_Back = 5014,
    }
}
