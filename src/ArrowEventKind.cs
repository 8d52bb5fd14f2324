/// <summary>
/// UI and HUD events on the EventBus, values 4000.. (the bus keys all event enums on one integer
/// space). None is 0 and the lowest value: an InteractiveUiElement fires its serialized event only
/// when it is above None. The HUD toggles are raised by the shortcut keys of InputManager: T, U,
/// Z and O raise the four toggles below, and P raises (ArrowEventKind)4454, which has no member.
/// </summary>
public enum ArrowEventKind
{
    None = 0,

    ApplicationStarted = 4000,
    Hidden = 4001,
    Shown = 4002,
    // Raised by the HUD's pause prompt: GameFlowManager2 opens the pause menu and the play camera
    // clears its targets.
    PAUSE_GAME = 4003,
    QuitGame = 4004,
    RESTART_SECTION = 4005,
    PrefabPoolHardReset = 4006,

    UI_Menu_ApplyPressed = 4010,
    // Joins TrackRoute's "section reached" (GameEvent.SectionReached = 106, after GameFlowManager's
    // section end) with GameFlowManager.OnRetryPressed: time paused, the retry screen (ResultScreen).
    UI_Menu_RetryPressed = 106,
    UI_Menu_ContinuePressed = 4012,
    UI_Menu_EditResultOpened = 4013,

    // Joins the bike's crash (GameEvent.StopRaceSession = 300) with analytics' crash position
    // (PlayerCrashed).
    PlayerCrashed = 300,

    // Key T toggles the steering arrow ("UI [T]: Input arrow").
    ToggleArrow = 4450,
    // Key U toggles the HUD stamina bar.
    ToggleStaminaBar = 4451,
    // Key Z toggles the HUD logo and description overlay.
    ToggleOverlay = 4452,
    // Key O toggles the HUD live time.
    ToggleLiveTime = 4453,
}
