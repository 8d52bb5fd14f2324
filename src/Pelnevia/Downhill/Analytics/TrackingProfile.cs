/*
 * Holds one priority per analytics event group, plus a list of track section ids for which
 * tracking is turned off. GetGroupPriority maps a group to its field. ApplyMode overwrites all six
 * priority fields from a named preset and leaves DisabledSections as it is. Profile sources call
 * ApplyMode when their mode changes, and AnalyticsManager reads the priorities and the section
 * list each time it sends an event or samples the player path.
 */
using System;
using System.Collections.Generic;
using Rewired;
using Pelnevia.Framework.EventSystem;
using UnityEngine.Scripting;

namespace Pelnevia.Downhill.Analytics
{
    /// <summary>
    /// Class to store the tracking profile data
    /// </summary>
    [System.Serializable]
    public class TrackingProfile
    {
        /// <summary>
        /// List of disabled events for the profile
        /// </summary>
        public List<string> DisabledSections = new List<string>();

        /// <summary>
        /// Public fields, so the class can be serialized; ApplyMode overwrites them, so values set
        /// by hand last only until the next mode change.
        /// </summary>
        public EventPriority UIPriority;
        public EventPriority GameplayModePriority;
        public EventPriority CrashPriority;
        public EventPriority ResetPlayerPriority;
        public EventPriority FinishPriority;
        public EventPriority PlayerPathPriority;

        /// <summary>
        /// Returns the priority for a given analytics group
        /// </summary>
        /// <param name="group">EventPriorityGroup for which we need to know the priority</param>
        public EventPriority GetGroupPriority(EventPriorityGroup group)
        {
            // Each of the six groups maps to exactly one field.
            switch (group)
            {
                case EventPriorityGroup.Ui:
                    return UIPriority;
                case EventPriorityGroup.GameplayMode:
                    return GameplayModePriority;
                case EventPriorityGroup.Crash:
                    return CrashPriority;
                case EventPriorityGroup.ResetPlayer:
                    return ResetPlayerPriority;
                case EventPriorityGroup.Finish:
                    return FinishPriority;
                case EventPriorityGroup.PlayerPath:
                    return PlayerPathPriority;
            }
            
            // Reached only for a group with no case above; the returned None makes
            // AnalyticsManager's path check skip sampling.
            Logger.LogError(LogLevel.Analytics, "Unknown EventPriorityGroup!");
            return EventPriority.None;
        }

        /// <summary>
        /// Configures the priorities for all analytics groups regarding given mode
        /// </summary>
        /// <param name="mode">Target mode that defines the priorities for the analytics groups</param>
        public void ApplyMode(TrackingProfileMode mode)
        {
            switch (mode)
            {
                // Everything is at Full except player paths, which are off.
                case TrackingProfileMode.High:
                    UIPriority = EventPriority.Full;
                    GameplayModePriority = EventPriority.Full;
                    CrashPriority = EventPriority.Full;
                    ResetPlayerPriority = EventPriority.Full;
                    FinishPriority = EventPriority.Full;
                    PlayerPathPriority = EventPriority.None;
                    break;
                // Like High, but with player paths at Full and resets lowered to Medium.
                case TrackingProfileMode.HighWithPlayerPaths:
                    UIPriority = EventPriority.Full;
                    GameplayModePriority = EventPriority.Full;
                    CrashPriority = EventPriority.Full;
                    ResetPlayerPriority = EventPriority.Medium;
                    FinishPriority = EventPriority.Full;
                    PlayerPathPriority = EventPriority.Full;
                    break;
                // Keeps UI, mode and finish events at Full and drops crashes and resets to
                // VeryLow.
                case TrackingProfileMode.Menu:
                    UIPriority = EventPriority.Full;
                    GameplayModePriority = EventPriority.Full;
                    CrashPriority = EventPriority.VeryLow;
                    ResetPlayerPriority = EventPriority.VeryLow;
                    FinishPriority = EventPriority.Full;
                    PlayerPathPriority = EventPriority.None;
                    break;
                // Turns off UI and mode events and keeps crashes and resets at Medium and finishes
                // at Full.
                case TrackingProfileMode.Gameplay:
                    UIPriority = EventPriority.None;
                    GameplayModePriority = EventPriority.None;
                    CrashPriority = EventPriority.Medium;
                    ResetPlayerPriority = EventPriority.Medium;
                    FinishPriority = EventPriority.Full;
                    PlayerPathPriority = EventPriority.None;
                    break;
                // Only player paths are tracked, at Half; every other group is None.
                case TrackingProfileMode.PlayerPaths:
                    UIPriority = EventPriority.None;
                    GameplayModePriority = EventPriority.None;
                    CrashPriority = EventPriority.None;
                    ResetPlayerPriority = EventPriority.None;
                    FinishPriority = EventPriority.None;
                    PlayerPathPriority = EventPriority.Half;
                    break;
                // Also covers any mode value without its own case, such as an out-of-range integer
                // cast from remote settings.
                case TrackingProfileMode.Normal:
                default:
                    UIPriority = EventPriority.Full;
                    GameplayModePriority = EventPriority.None;
                    CrashPriority = EventPriority.Medium;
                    ResetPlayerPriority = EventPriority.Low;
                    FinishPriority = EventPriority.Full;
                    PlayerPathPriority = EventPriority.None;
                    break;
            }
        }
    }

    
}
