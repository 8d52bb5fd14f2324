/// <summary>
/// When the build shows its link prompt (BuildInfo.GetLinkState): never, after the start delay,
/// or only once the link overlay event (FeedbackEvent.KS_OVERLAY) has been raised.
/// </summary>
public enum LinkState
{
    Disabled,
    Enabled,
    Boot,
}
