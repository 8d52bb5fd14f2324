namespace Pelnevia.Framework.EventSystem
{
    /// <summary>
    /// Screen states on the EventBus, values 5000.. (the bus keys all event enums on one integer
    /// space). ScreenManager opens, for each value, the screen class named like the value; the
    /// other names that src fires are aliases of the screen they open, and the back names are
    /// aliases of NoChange, which restores the previous screen.
    /// </summary>
    public enum EventType_ScreenState
    {
        EventType_ScreenState_NoChange = 5000,
        MainMenuScreen = 5001,
        GameMenuScreen = 5002,
        SettingsScreen = 5003,
        PauseScreen = 5004,
        PlayScreen = 5005,
        ResultScreen = 5006,
        HighscoreScreen = 5007,
        MainMenu = MainMenuScreen,
        ShowMainMenu = MainMenuScreen,
        ScreenState_MainMenu = MainMenuScreen,
        ShowPauseMenu = PauseScreen,
        ScreenState_ModeSelection = GameMenuScreen,
        ScreenState_SettingsMenu = SettingsScreen,
        GameScreen = PlayScreen,
        RetryScreen = ResultScreen,
        HighscoreShowcaseScreen = HighscoreScreen,
        GotoHighscoreScreen = HighscoreScreen,
        SCREEN_GAMEMENU_HIGHSCORE = HighscoreScreen,
        SettingsClosed = EventType_ScreenState_NoChange,
        MenuScreen_Back = EventType_ScreenState_NoChange,
    }
}
