/// <summary>
/// Feedback form, feedback widget and abort dialog events on the EventBus, values 7000.. (the bus
/// keys all event enums on one integer space).
/// </summary>
public enum FeedbackEvent
{
    Opened = 7000,
    Closed = 7001,
    WidgetOpened = 7002,
    WidgetClosed = 7003,
    ConnectionChanged = 7004,
    UploadStateChanged = 7005,
    UI_Menu_AbortPressed = 7010,
    UI_Menu_AbortCancelPressed = 7011,
    KS_OVERLAY = 7020,
}
