/*
 * Builds a TrackingProfile whose mode and disabled sections come from Unity Remote Settings, under
 * keys that carry the provider name. The constructor applies the stored mode at once and
 * subscribes to RemoteSettings.Updated. The update handler reapplies the mode and rebuilds the
 * disabled section list.
 */
using System;
using UnityEngine;
using UnityEngine.Scripting;
using Pelnevia.Downhill.Analytics;

public class RemoteTrackingProfileSource : TrackingProfileSource
{
    string providerName = string.Empty;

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

    TrackingProfileMode mode;

    public RemoteTrackingProfileSource(string providerName = "Unity")
    {
        this.providerName = providerName;

        Profile = new TrackingProfile();
        // The key is "analyticsTrackingProfile_" plus the provider name, such as
        // "analyticsTrackingProfile_GameAnalytics"; a missing key reads as 0. DisabledSections
        // stays empty until the first update.
        Mode = (TrackingProfileMode)RemoteSettings.GetInt("analyticsTrackingProfile_" + this.providerName, 0);

        RemoteSettings.Updated += OnRemoteSettingsUpdated;
    }

    /// <summary>
    /// Tracking profile which defined which data is tracked
    /// </summary>
    public TrackingProfileMode Mode
    {
        get { return mode; }
        // Setting the mode also rewrites every priority on the profile through ApplyMode.
        private set
        {
            mode = value;
            Profile.ApplyMode(mode);
        }
    }

    void OnRemoteSettingsUpdated()
    {
        Mode = (TrackingProfileMode)RemoteSettings.GetInt("analyticsTrackingProfile_" + providerName, 0);
        // Cleared first, so sections that are enabled again remotely drop out of the list.
        Profile.DisabledSections.Clear();
        string[] keys = RemoteSettings.GetKeys();
        for (int i = 0; i < keys.Length; i++)
        {
            // Only keys read as false disable a section: "sectionAnalytics_X" set to false adds
            // "X".
            if (keys[i].StartsWith("sectionAnalytics_") && !RemoteSettings.GetBool(keys[i], true))
            {
                Profile.DisabledSections.Add(keys[i].Substring("sectionAnalytics_".Length));
            }
        }

        Logger.Log("Applying remote TrackingProfile: {0}",
        Mode);
    }
}
