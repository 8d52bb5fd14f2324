/// <summary>
/// Input actions on the EventBus, values 6000.. (the bus keys all event enums on one integer
/// space). 0 is not a member: InputActionMap returns it for an unmapped Rewired action, and the bus
/// treats 0 as "no event".
/// </summary>
public enum InputAction2
{
    Confirm = 6001,
    Pause = 6002,
    Action1 = 6003,
    Action2 = 6004,
    Right = 6010,
    Left = 6011,
    Up = 6012,
    Down = 6013,
    Right2 = 6014,
    Left2 = 6015,
    Up2 = 6016,
    Down2 = 6017,
    // The result screen's list navigation and the controls panel's mode switch are the menu
    // directions that InputActionMap produces.
    NavUp = Up,
    NavDown = Down,
    MenuLeft = Left,
    MenuRight = Right,
    DataCoreLoginState_LoggedInChanged = 6030,
    ScreenState_HighScorePopup = 6031,
}
