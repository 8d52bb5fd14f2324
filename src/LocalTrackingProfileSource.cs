using Pelnevia.Downhill.Analytics;

/// <summary>
/// Combines the devired tracking profile with the internal enum
/// </summary>
public class LocalTrackingProfileSource : TrackingProfileSource
{
    /// <summary>
    /// Settings to configurate the more accessible priorities
    /// </summary>
    TrackingProfile profile;
    /// <summary>
    /// Actual tracking profile settings
    /// </summary>
    public TrackingProfile Profile
    {
        get { return profile; }
        private set { profile = value; }
    }

    /// <summary>
    /// Defaults to Normal in the constructor. The setter is private, so the mode cannot change
    /// after construction.
    /// </summary>
    TrackingProfileMode mode;

    public LocalTrackingProfileSource()
    {
        Profile = new TrackingProfile();
        Mode = TrackingProfileMode.Normal;
    }

    /// <summary>
    /// Tracking profile which defined which data is tracked
    /// </summary>
    public TrackingProfileMode Mode
    {
        get { return mode; }
        // Setting the mode rewrites every group priority in Profile. It does not touch
        // DisabledSections.
        private set
        {
            mode = value;
            Profile.ApplyMode(mode);
        }
    }
}
