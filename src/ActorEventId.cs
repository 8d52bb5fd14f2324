/// <summary>
/// Events about actors (riders, the menu and options rigs, scenes) on the EventBus, values
/// 3000.. (the bus keys all event enums on one integer space).
/// </summary>
public enum ActorEventId
{
    // Joins GameFlowManager2.OpenMenu with SceneController's "menu opened" (loads the menu scene,
    // pauses game time).
    ShowMenu = 3000,
    // Joins GameFlowManager2.OpenOptions with SceneController's "menu closed" (resumes game time,
    // unloads the menu scene).
    HideMenu = 3001,
    ShowOptions = 3002,
    HideOptions = 3003,

    Spawned = 3010,
    Despawned = 3011,
    // Joins GameFlowManager's run start (GameEvent.Action_Load_EndOfRun, the rider placed at the
    // section's spawn) with the play camera's reset.
    Respawned = GameEvent.Action_Load_EndOfRun,
    // Joins the bike's crash (GameEvent.StopRaceSession = 300) with the bike sound
    // (RiderCrashed) and the steering arrow (PlayerDied).
    RiderCrashed = 300,
    PlayerDied = 300,

    // Join AnalyticsManager's loading events with GameEvent.LoadingStarted/LoadingFinished (3, 4).
    StartLoading = 3,
    FinishLoading = 4,

    // Joins GameFlowManager's LoadLevel with GameFlowManager2.OpenOptions (ShowOptions): the game
    // menu's Start (GameMenuScreen.OnNext after the last page) loads the selected route.
    Game_ScoreReceived = ShowOptions,
    // Joins GameFlowManager's run end (scene unload) with the main menu screen being opened
    // (EventType_ScreenState.MainMenuScreen = 5001): leaving for the main menu ends the run, while
    // OpenMenu during a run only opens the pause screen.
    Game_PlayFinished = 5001,
    // Join the play camera's cleanup on next and retry with the result screen's next section
    // (ArrowEventKind.UI_Menu_ApplyPressed) and retry (ArrowEventKind.RESTART_SECTION).
    NEXT_GAME = ArrowEventKind.UI_Menu_ApplyPressed,
    RETRY_GAME = ArrowEventKind.RESTART_SECTION,

    // Joins GameFlowManager's run start (GameEvent.Action_Load_RaceScreen) and the run's end
    // (Game_PlayFinished, the main menu opened) with CheatController, whose keys work in a run.
    SCENE_GAME_ENABLE = GameEvent.Action_Load_RaceScreen,
    SCENE_GAME_DISABLE = Game_PlayFinished,

    EVENTS_LEVELWINNOTIFIED = 3050,
    EVENTS_LEVELWINNOTIFIEDCLOSED = 3051,
}
