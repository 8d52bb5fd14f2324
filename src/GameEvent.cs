/// <summary>
/// Game-wide events on the EventBus. The bus keys every enum on its integer value, so the values
/// here (0..999) must not meet the ranges of the other event enums (ActorEventId 3000.., 
/// ArrowEventKind 4000.., EventType_ScreenState 5000.., InputAction2 6000.., FeedbackEvent 7000..,
/// EventType_Analytics 8000..) except where two names are one event. Several names are aliases of
/// one event (same value): the code fires an event under one name and listens to it under another.
/// Some values are fixed by numeric casts in the code: (GameEvent)700, 701.
/// </summary>
public enum GameEvent
{
    // 0 is "no event": a section without a notification (PlayerProfile) names it; the bus never
    // delivers it.
    None = 0,

    // Application and system
    SceneUnloaded = 1,
    ScreenResized = 2,
    // Joins SceneController's start of the menu scene load with the loading overlay of
    // OverlayManager.
    LoadingStarted = 3,
    // Raised by SceneController when the menu scene is loaded.
    LoadingFinished = 4,
    SuggestedResolutionChanged = 5,
    FrameRateDowngrade = 6,
    FrameRateRestore = 7,
    SpeedCheatDetected = 8,
    SocialSettingsChanged = 9,
    // Joins LocalizationManager's language load with the labels (LocalizedText,
    // LocalizedTextMeshPro: LanguageChanged; InteractiveUiElement: LANGUAGE_UPDATED).
    LanguageChanged = 10,
    LANGUAGE_UPDATED = 10,
    RELOAD_SCENE = 12,
    // Raised by InputManager when an input handler is created for the input method; joins the
    // settings screen (InputDeviceChanged), the button prompts (ICONS_UPDATED) and the bike, which
    // fetches its input handler again (QualityFlagChanged).
    InputDeviceChanged = 13,
    ICONS_UPDATED = 13,
    QualityFlagChanged = 13,
    INPUT_DISABLE = 14,
    INPUT_ENABLE = 15,
    HandleInput = 16,
    HandleNavigation = 17,
    MouseInput = 18,
    EventState_VirtualKeyboardClosed = 19,
    // Joins GameFlowManager2's menu open and close (ActorEventId.ShowMenu/HideMenu, on which
    // SceneController pauses and resumes game time) with the wheel particles (GamePaused/Resumed).
    GamePaused = ActorEventId.ShowMenu,
    GameResumed = ActorEventId.HideMenu,
    // SceneController answers a PauseRequested (the feedback form) with Paused.
    Paused = 22,
    PauseRequested = 23,
    ResumeRequested = 24,
    // Joins the play camera's cleanup on resume (RESUME_GAME) with the menu's close (GameResumed).
    RESUME_GAME = GameResumed,
    PlayMusic = 26,
    StopMusic = 27,
    Audio_UI = 28,

    // Menus and game flow
    // Joins GameFlowManager's run start (Action_Load_RaceScreen) with GameFlowManager2, whose
    // state turns Active again, so that opening the menu from play shows the pause menu.
    GameStarted = Action_Load_RaceScreen,
    // Join the main menu and pause menu screens (EventType_ScreenState MainMenuScreen and
    // PauseScreen) with the input handler's return to menu mode.
    MenuOpened = Pelnevia.Framework.EventSystem.EventType_ScreenState.MainMenuScreen,
    PauseMenuOpened = Pelnevia.Framework.EventSystem.EventType_ScreenState.PauseScreen,
    MENUENTER = 103,
    RESET_TIMER = 104,
    UI_Menu_PausePressed = 105,
    // Joins TrackRoute's "section reached" event (SectionReached, raised when a spawn checkpoint is
    // passed) with GameFlowManager's section end (UI_Menu_BackPressed: submits the section just
    // finished as CurrentSection - 1 and restarts the timer for the next one).
    UI_Menu_BackPressed = 106,
    SectionReached = 106,
    // Joins GameFlowManager's run start (Action_Load_RaceScreen, raised in StartRun right after
    // the resume handler is added) with its resume handler, which sets IsReady and starts the timer.
    UI_Menu_ResumePressed = Action_Load_RaceScreen,
    UI_Exit_OldScreen = 108,
    // Joins GameFlowManager's route load start (Action_Load_ScoreScreen) with the loading overlay.
    Action_Load_ScoreScreen = LoadingStarted,
    // Joins GameFlowManager's "route loaded" (Action_Load_EndOfDay) with the loading overlay.
    Action_Load_EndOfDay = LoadingFinished,
    Action_Load_EndOfRun = 111,
    Action_Load_RaceScreen = 112,
    Action_Load_MainMenu = 113,
    Action_Abort_Run = 114,
    Action_Show_Result = 115,
    IntroFinished = 116,
    // Joins GameFlowManager's run start (Action_Load_RaceScreen, after the riders are placed)
    // with the track outlines (CameraRigReady) and lock-on zones (ResetCamera) joining the camera.
    CameraRigReady = Action_Load_RaceScreen,
    ResetCamera = Action_Load_RaceScreen,
    GUI_TOGGLE_AUTOPILOT_BUTTON_SET = 119,

    // Levels and runs
    // Joins GameFlowManager's run start (Action_Load_EndOfRun, at each section's start) with
    // AnalyticsManager's track info, so the section's events carry its name.
    LevelSelected = Action_Load_EndOfRun,
    LevelLoaded = 201,
    // Joins GameFlowManager's run start (Action_Load_EndOfRun, raised in StartRun right after the
    // play screen is shown) with the HUD's level start, which then listens for RunStarted.
    LevelStart = Action_Load_EndOfRun,
    // Joins GameFlowManager's run start (Action_Load_RaceScreen) and return to the menu
    // (Action_Load_MainMenu) with the play camera's activation (CameraController).
    LevelStarted = Action_Load_RaceScreen,
    LevelEnded = Action_Load_MainMenu,
    // Joins the run's restart of the current section (ArrowEventKind.RESTART_SECTION) with the HUD.
    LevelReset = ArrowEventKind.RESTART_SECTION,
    // Joins the run's restart of the current section (ArrowEventKind.RESTART_SECTION: the HUD's
    // Restart, the retry) with AnalyticsManager's PlayerReset.
    ResetToLevelStart = ArrowEventKind.RESTART_SECTION,
    // Joins GameFlowManager's run start (Action_Load_RaceScreen) with AnalyticsManager's vehicle
    // caching (Gameplay).
    Gameplay = Action_Load_RaceScreen,
    // Joins GameFlowManager's "route loaded" (Action_Load_EndOfDay, riders placed) with the start of
    // prefab pooling, whose first pass answers SceneLoader's onPrefabsReady, and TargetEnabler.
    RouteLoaded = Action_Load_EndOfDay,
    PrefabPoolHardReset = 209,
    // Joins GameFlowManager's run start (Action_Load_EndOfRun, riders placed and activated) with
    // the input handlers, which switch to play mode, and the steering arrow.
    RaceStarted = Action_Load_EndOfRun,
    // Joins the run's go (Action_Load_RaceScreen, on which the timer starts; the game has no
    // countdown) with the bike's start of driving (VehicleController2, activated before it).
    RaceStartCountdownCompleted = Action_Load_RaceScreen,
    RacePaused = 212,
    RaceRestarted = 213,
    RaceFinished = 214,
    RaceCleanup = 215,
    // Joins the bike's start of driving (RaceStartCountdownCompleted) with the bike sound.
    RideStarted = RaceStartCountdownCompleted,
    // Joins the run's go (Action_Load_RaceScreen) with the HUD's run start (after LevelStart).
    RunStarted = Action_Load_RaceScreen,
    // Joins TrackRoute's "section reached" (SectionReached, the end of a section's run) with
    // DemoTimer, which extends the demo after a run without crashes.
    RunFinished = SectionReached,
    // Joins GameFlowManager's run start (Action_Load_RaceScreen) with the capture overlay's reset.
    RUN_RESET = Action_Load_RaceScreen,
    // Checkpoint's "check for progress" event, handled by TrackRoute's checkpoint handler.
    CheckpointCrossed = 220,
    // Join GameFlowManager's run start (Action_Load_EndOfRun, the rider placed at the section's
    // spawn, again on each restart) with the HUD.
    PlayerSpawned = Action_Load_EndOfRun,
    PlayerRespawned = Action_Load_EndOfRun,
    // Joins the HUD's restart button after a crash (PlayerRestart) with the run's restart of the
    // current section (RESTART_SECTION: GameFlowManager starts it again from its spawn).
    PlayerRestart = ArrowEventKind.RESTART_SECTION,
    WheelCollisionThresholdExceeded = 224,
    StrafeToggled = 225,

    // Joins the bike's crash (StopRaceSession, VehicleController2) with the HUD (PlayerCrashed),
    // the bike sound (RiderDied) and analytics (Crash); ActorEventId.RiderCrashed,
    // ActorEventId.PlayerDied and ArrowEventKind.PlayerCrashed share this value as well.
    StopRaceSession = 300,
    PlayerCrashed = 300,
    RiderDied = 300,
    Crash = 300,

    // Demo and idle timeout
    // Joins IdleTimeout's warning (WARNING_ON) with the HUD countdown (MotionGain).
    WARNING_ON = 400,
    MotionGain = 400,
    // Joins IdleTimeout's "warning off" (WARNING_OFF) with the HUD (MotionLose).
    WARNING_OFF = 401,
    MotionLose = 401,
    // Joins IdleTimeout's reset (DEMO_RESET) with the HUD (MotionLose_Done) and with
    // CheatController's hard reset (RELOAD_SCENE): the demo starts again from scene 0.
    DEMO_RESET = RELOAD_SCENE,
    MotionLose_Done = RELOAD_SCENE,
    OutOfDemoTime = 403,
    // Joins the demo-end overlay's Restart (RestartDemo) with CheatController's hard reset
    // (RELOAD_SCENE): the game starts again from scene 0.
    RestartDemo = RELOAD_SCENE,

    // Text entry popups: InputManager blocks its shortcut keys on (GameEvent)700 and unblocks
    // them on (GameEvent)701.
    // Joins (GameEvent)700 with the highscore name entry popup and the Stomt feedback widget
    // being opened.
    HighscoreListManagerState_OpenNameEntryPopup = 700,
    FeedbackWidgetOpened = 700,
    // Joins (GameEvent)701 with the name entry popup and the feedback widget being closed.
    HighscoreListManagerState_CloseNameEntryPopup = 701,
    FeedbackWidgetClosed = 701,

    // Settings sections, raised when a section of the options is saved (GameOptions).
    // Joins the Game section with LocalizationManager's language refresh.
    SETTINGS_GAME = 800,
    // Joins the Graphics section with GraphicsManager and ScreenManager2 (OnUpdateGraphics) and
    // GraphicsSettingsApplier (ApplySettings).
    SETTINGS_GRAPHICS = 801,
    OnUpdateGraphics = 801,
    ApplySettings = 801,
    // Joins the Display section with GraphicsManager (OnUpdateDisplay).
    SETTINGS_DISPLAY = 802,
    OnUpdateDisplay = 802,
    // Joins the Audio section with AudioManager (OnUpdateVolume).
    SETTINGS_AUDIO = 803,
    OnUpdateVolume = 803,
    SETTINGS_INPUT = 804,
    // Joins the quality preset change (SETTINGS_QUALITY_PRESET_CHANGED, which sets several
    // graphics options at once) with the settings screen's entry refresh (InputCategoryUpdated).
    SETTINGS_QUALITY_PRESET_CHANGED = 805,
    InputCategoryUpdated = 805,
}
