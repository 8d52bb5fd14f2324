/*
 * Collects gameplay analytics and forwards them to a list of sinks. Each sink is paired with a
 * tracking profile that gives a priority per event group and a list of disabled track sections.
 * Static entry points go through the Instance property, which logs an error when no component has
 * run Awake. Other events arrive as EventBus callbacks, registered in OnEnable and removed in
 * OnDisable. Each tracker sets named parameters on the sinks before sending its event. Route and
 * section ids are cached in fields by UpdateTrackInfo, and the vehicle is cached on the gameplay
 * event or the first position update.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.Profiling;
using Pelnevia.Downhill;
using Pelnevia.Downhill.Analytics;
using Pelnevia.Framework.EventSystem;
using Pelnevia.Framework.Analytics;
using Pelnevia.Framework.Analytics.AnalyticsCollection;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently woken component becomes the target of every static
    /// call.
    /// </summary>
    static AnalyticsManager instance;

    #region SPECIFIC ANALYTICS
    /// <summary>
    /// Returns the field even when it is null, after logging; the static methods check it for null
    /// and then use the field directly.
    /// </summary>
    private static AnalyticsManager Instance
    {
        get
        {
            if (instance == null)
            {
                Logger.LogError(LogLevel.Analytics, "GameAnalytics script is missing & Analytics are enabled!");
            }
            return instance;
        }
    }

    public static void TrackEvent(string eventName)
    {
        if (Instance != null)
        {
            // Spaces are stripped from the name before it is stored, and the event goes out with
            // the priority each profile gives the Ui group.
            instance.SetParameter(ParameterNames.EventName, TextUtility.RemoveCharacter(eventName, ' '));
            instance.SendEvent(EventNames.UiEvent, EventPriorityGroup.Ui);
        }
    }

    public static void SendRunEnd()
    {
        if (Instance != null)
        {
            instance.TrackRunEnd();
        }
    }

    /// <summary>
    /// May be called every frame; throttling by time and distance happens in
    /// TrackPlayerPositionInternal.
    /// </summary>
    public static void TrackPlayerPosition(Vector3 position, float friction, float speed, bool isAirborne)
    {
        if (Instance != null)
        {
            instance.TrackPlayerPositionInternal(position, friction, speed, isAirborne);
        }
    }
    #endregion

    [SerializeField]
    private float m_trackPlayerPositionInterval = 6f;
    /// <summary>
    /// Distances are in world units and are squared once in Awake, so changing them after Awake
    /// does not affect the throttle.
    /// </summary>
    [SerializeField]
    private float m_playerPositionMinDistance = 8f;
    [SerializeField]
    private float m_playerPositionMaxDistance = 20f;
    /// <summary>
    /// Seconds that must pass between two path samples, unless the player has moved at least the
    /// maximum distance.
    /// </summary>
    [SerializeField]
    private float m_playerPositionMinInterval = 4f;

    /// <summary>
    /// The route id joined with a three-digit section index, for example route "A" at section 7
    /// gives "A_007"; it stays empty until UpdateTrackInfo runs.
    /// </summary>
    private string trackSectionId = string.Empty;
    private string location = string.Empty;

    List<AnalyticsSinkEntry> sinkEntries;
    IVehicleComponent vehicle;

    /// <summary>
    /// Game time before which a new path sample needs the maximum distance. It starts at zero, so
    /// the first sample only needs the minimum distance from the origin, where lastTrackedPosition
    /// starts.
    /// </summary>
    float nextPositionTrackTime;
    Vector3 lastTrackedPosition;
    float minDistanceSqr;
    float maxDistanceSqr;
    /// <summary>
    /// Set in Awake and not recomputed, which holds because the sink list is not changed after
    /// Awake.
    /// </summary>
    bool hasSingleSink;

    FpsCounter fpsCounter;

    void Awake()
    {
        instance = this;
        // Squared here so the distance checks can compare against SqrMagnitude without taking a
        // square root.
        minDistanceSqr = m_playerPositionMinDistance * m_playerPositionMinDistance;
        maxDistanceSqr = m_playerPositionMaxDistance * m_playerPositionMaxDistance;

        sinkEntries = new List<AnalyticsSinkEntry>();

        // All Analytics Services would need to be added here.
        sinkEntries.Add(new AnalyticsSinkEntry(new DefaultAnalyticsSink(), new RemoteTrackingProfileSource("GameAnalytics")));

        Logger.Log(LogLevel.Analytics, "GameAnalytics active!");

        hasSingleSink = sinkEntries.Count == 1;

        // Supplies the frame rate attached to each player path sample.
        fpsCounter = gameObject.AddComponent<FpsCounter>();
    }

    private void OnEnable()
    {
        // Every AddListener here has a matching RemoveListener in OnDisable; adding one without
        // the other would leave a disabled component still receiving events.
        EventBus.AddListener(GameEvent.LevelSelected, UpdateTrackInfo);
        EventBus.AddListener(GameEvent.Gameplay, CacheVehicle);
        EventBus.AddListener(ActorEventId.StartLoading, OnStartLoading);
        EventBus.AddListener(ActorEventId.FinishLoading, OnFinishLoading);
        EventBus.AddListener(GameEvent.Crash, OnCrash);
        EventBus.AddListener(ArrowEventKind.PlayerCrashed, OnCrash);
        EventBus.AddListener(GameEvent.Crash, TrackCrash);
        EventBus.AddListener(ArrowEventKind.PlayerCrashed, TrackPlayerCrashed);
        EventBus.AddListener(GameEvent.ResetToLevelStart, TrackPlayerReset);
        EventBus.AddListener(GameEvent.StrafeToggled, TrackStrafeToggled);
        EventBus.AddListener(EventType_Analytics.StartFPSTracking, TrackStartFps);
        EventBus.AddListener(EventType_Analytics.StopFPSTracking, TrackStopFps);
        EventBus.AddListener(EventType_Analytics.TrackingGraphicsMode, TrackGraphicsMode);
        EventBus.AddListener(EventType_Analytics.TrackingMemoryFootprint, TrackMemoryFootprint);
    }

    private void OnDisable()
    {
        EventBus.RemoveListener(GameEvent.LevelSelected, UpdateTrackInfo);
        EventBus.RemoveListener(GameEvent.Gameplay, CacheVehicle);
        EventBus.RemoveListener(ActorEventId.StartLoading, OnStartLoading);
        EventBus.RemoveListener(ActorEventId.FinishLoading, OnFinishLoading);
        EventBus.RemoveListener(GameEvent.Crash, OnCrash);
        EventBus.RemoveListener(ArrowEventKind.PlayerCrashed, OnCrash);
        EventBus.RemoveListener(GameEvent.Crash, TrackCrash);
        EventBus.RemoveListener(ArrowEventKind.PlayerCrashed, TrackPlayerCrashed);
        EventBus.RemoveListener(GameEvent.ResetToLevelStart, TrackPlayerReset);
        EventBus.RemoveListener(GameEvent.StrafeToggled, TrackStrafeToggled);
        EventBus.RemoveListener(EventType_Analytics.StartFPSTracking, TrackStartFps);
        EventBus.RemoveListener(EventType_Analytics.StopFPSTracking, TrackStopFps);
        EventBus.RemoveListener(EventType_Analytics.TrackingGraphicsMode, TrackGraphicsMode);
        EventBus.RemoveListener(EventType_Analytics.TrackingMemoryFootprint, TrackMemoryFootprint);
    }

    private void CacheVehicle()
    {
        if (vehicle == null)
        {
            // Only the first player's controller state is stored, and later calls keep the cached
            // reference.
            vehicle = PlayerManager.FirstPlayer.Controller.State;
        }
    }

    private void SetParameter(ParameterNames parameter, object value)
    {
        if (hasSingleSink)
        {
            sinkEntries[0].sink.SetParameter(parameter, value);
        }
        else
        {
            for (int i = 0; i < sinkEntries.Count; i++)
            {
                sinkEntries[i].sink.SetParameter(parameter, value);
            }
        }
    }

    /// <summary>
    /// Each sink gets the priority its own profile assigns to the group, so two sinks may send the
    /// same event at different priorities.
    /// </summary>
    private void SendEvent(EventNames eventName, EventPriorityGroup group)
    {
        TrackingProfile profile;
        if (hasSingleSink)
        {
            profile = sinkEntries[0].profileSource.Profile;
            sinkEntries[0].sink.SendEvent(eventName, profile.GetGroupPriority(group));
        }
        else
        {
            for (int i = 0; i < sinkEntries.Count; i++)
            {
                profile = sinkEntries[i].profileSource.Profile;
                sinkEntries[i].sink.SendEvent(eventName, profile.GetGroupPriority(group));
            }
        }
    }

    private void SendPositionEvent(EventNames eventName, Vector3 position, float friction, EventPriorityGroup group)
    {
        TrackingProfile profile;
        if (hasSingleSink)
        {
            profile = sinkEntries[0].profileSource.Profile;
            // The timestamp is read from GameTime at the moment of sending, not taken from the
            // caller.
            sinkEntries[0].sink.SendPositionEvent(eventName, position, GameTime.GetTime(), friction, profile.GetGroupPriority(group));
        }
        else
        {
            for (int i = 0; i < sinkEntries.Count; i++)
            {
                profile = sinkEntries[i].profileSource.Profile;
                sinkEntries[i].sink.SendPositionEvent(eventName, position, GameTime.GetTime(), friction, profile.GetGroupPriority(group));
            }
        }
    }

    /// <summary>
    /// Uses the ids cached by the OnStartLoading refresh or a later LevelSelected event, without
    /// refreshing them itself.
    /// </summary>
    private void OnFinishLoading()
    {
        SetParameter(ParameterNames.Location, location);
        SetParameter(ParameterNames.TrackName, trackSectionId);
        SendEvent(EventNames.TrackingStopLoading, EventPriorityGroup.GameplayMode);
    }

    private void OnStartLoading()
    {
        UpdateTrackInfo(); //Is required to get the 'TrackIDPackage' from the currently selected track by the player
        SetParameter(ParameterNames.Location, location);
        // Only the location is set before the start event; the track name is added when loading
        // finishes.
        SendEvent(EventNames.TrackingStartLoading, EventPriorityGroup.GameplayMode);
    }

    private void OnCrash()
    {
    }

    /// <summary>
    /// Returns early when the current section is disabled. Otherwise it sends the impact point as
    /// the position and the vehicle yaw in SendPositionEvent's friction argument. The vehicle must
    /// already be cached by a Gameplay event or a position update.
    /// </summary>
    private void TrackCrash()
    {
        if (IsSectionDisabled(trackSectionId))
        {
            return;
        }
        SetParameter(ParameterNames.Location, location);
        SetParameter(ParameterNames.TrackName, trackSectionId);
        SetParameter(ParameterNames.CrashReason, (vehicle as ICrashInfo).Reason.ToString());
        SetParameter(ParameterNames.VehicleName, (vehicle as IVehicleInfo).DisplayName);
        SendPositionEvent(EventNames.TrackingCrash, (vehicle as ICrashInfo).ImpactPoint, (vehicle as IVehicleKinematics).Yaw, EventPriorityGroup.Crash);
    }

    /// <summary>
    /// Unlike TrackCrash, this sends the vehicle position rather than the impact point, in the
    /// ResetPlayer group.
    /// </summary>
    private void TrackPlayerCrashed()
    {
        if (IsSectionDisabled(trackSectionId))
        {
            return;
        }
        SetParameter(ParameterNames.Location, location);
        SetParameter(ParameterNames.TrackName, trackSectionId);
        SendPositionEvent(EventNames.TrackingCrashPosition, (vehicle as IVehicleKinematics).Position, (vehicle as IVehicleKinematics).Yaw, EventPriorityGroup.ResetPlayer);
    }

    private void TrackPlayerReset()
    {
        SendEvent(EventNames.PlayerReset, EventPriorityGroup.Ui);
    }

    /// <summary>
    /// Reached through SendRunEnd. It gathers run-wide parameters, including platform data from
    /// GameFlowManager.Progress, before the Finish event.
    /// </summary>
    private void TrackRunEnd()
    {
        SetParameter(ParameterNames.Location, location);
        SetParameter(ParameterNames.TrackName, trackSectionId);
        SetParameter(ParameterNames.VehicleName, (vehicle as IVehicleInfo).DisplayName);
        SetParameter(ParameterNames.Time, GameTime.GetTime());
        SetParameter(ParameterNames.GraphicsLOD, (vehicle as ResultData).LodLevel);
        SetParameter(ParameterNames.PlatformResourceId, GameFlowManager.Progress.PlatformResourceId);
        SetParameter(ParameterNames.Platform, GameFlowManager.Progress.Platform);
        SendEvent(EventNames.TrackingRunEnd, EventPriorityGroup.Finish);
    }

    private void TrackStrafeToggled()
    {
        SetParameter(ParameterNames.Location, location);
        // Sends elapsed time, where TrackRunEnd sends GameTime.GetTime().
        SetParameter(ParameterNames.Time, GameTime.GetElapsedTime());
        SendEvent(EventNames.TrackingStrafeToggled, EventPriorityGroup.Finish);
    }

    private void TrackStartFps()
    {
        SendEvent(EventNames.TrackingStartFPS, EventPriorityGroup.Ui);
    }

    private void TrackStopFps()
    {
        SendEvent(EventNames.TrackingStopFPS, EventPriorityGroup.Ui);
    }

    private void TrackGraphicsMode()
    {
        SendEvent(EventNames.TrackingGraphicsMode, EventPriorityGroup.Ui);
    }

    private void TrackMemoryFootprint()
    {
        SendEvent(EventNames.TrackingMemoryFootprint, EventPriorityGroup.Ui);
    }

    private void TrackPlayerPositionInternal(Vector3 position, float friction, float speed, bool isAirborne)
    {
        // Returns early when no sink's profile wants path events, before any vehicle or distance
        // work.
        if (GetHighestPriority(EventPriorityGroup.PlayerPath) == EventPriority.None)
        {
            return;
        }

        CacheVehicle();

        string trackName = trackSectionId;
        if (IsSectionDisabled(trackName))
        {
            return;
        }

        // Squared distance from the last sent sample; with the defaults of 8 and 20, moving 10
        // units gives 100, above 64 but below 400.
        float distMoved = Vector3.SqrMagnitude(lastTrackedPosition - position);

        // Within the interval, a sample is taken only once the player has moved at least the
        // maximum distance (400 squared by default).
        if (nextPositionTrackTime > GameTime.GetTime() && distMoved < maxDistanceSqr)
        {
            return;
        }

        // After the interval, a sample still needs the minimum distance: 5 units gives 25, below
        // 64, so nothing is sent and the timer stays unchanged.
        if (distMoved < minDistanceSqr)
        {
            return;
        }

        // The timer and the reference position move only when a sample is actually sent.
        nextPositionTrackTime = GameTime.GetTime() + m_playerPositionMinInterval;
        lastTrackedPosition = position;

        SetParameter(ParameterNames.VehicleName, (vehicle as IVehicleInfo).DisplayName);
        SetParameter(ParameterNames.TrackName, trackSectionId);
        SetParameter(ParameterNames.Location, location);
        SetParameter(ParameterNames.IsAirborne, isAirborne);
        SetParameter(ParameterNames.Speed, speed);
        // The smoothed current frame rate from FpsCounter is sent under the MinFramesPerSecond
        // name.
        SetParameter(ParameterNames.MinFramesPerSecond, fpsCounter.CurrentFps);

        SendPositionEvent(EventNames.TrackingIntermediatePath, position, friction, EventPriorityGroup.PlayerPath);
    }

    /// <summary>
    /// Runs on LevelSelected and at the start of loading; location and trackSectionId keep these
    /// values until the next call.
    /// </summary>
    private void UpdateTrackInfo()
    {
        location = GetTrackRouteId();
        trackSectionId = GetTrackSectionId();
    }

    private string GetTrackSectionId()
    {
        string routeId = GetTrackRouteId();
        int sectionIndex = 0;

        if (GameFlowManager.CurrentRun != null)
        {
            // Without a current run the index stays 0, so the id ends in "_000".
            sectionIndex = GameFlowManager.CurrentRun.CurrentSection;
        }

        // The "000" format pads to three digits, so section 12 gives "_012"; indices above 999
        // keep all their digits.
        return $"{routeId}_{sectionIndex.ToString("000")}";
    }

    private string GetTrackRouteId()
    {
        var route = MountainManager.GetSelectedTrackRoute();
        if (route != null)
        {
            return route.FullTrackRouteID;
        }
        // With no selected route the location is empty and the section id starts with "_".
        return string.Empty;
    }

    private EventPriority GetHighestPriority(EventPriorityGroup group)
    {
        if (hasSingleSink)
        {
            return sinkEntries[0].profileSource.Profile.GetGroupPriority(group);
        }
        else
        {
            // Starts from 0 and keeps the largest integer priority, so a single sink that wants
            // the group is enough to let it through.
            int priority = 0;
            for (int i = 0; i < sinkEntries.Count; i++)
            {
                priority = Mathf.Max(priority, (int)sinkEntries[i].profileSource.Profile.GetGroupPriority(group));
            }
            return (EventPriority)priority;
        }
    }

    /// <summary>
    /// With one sink, a section is disabled when that profile lists it. With several sinks, the
    /// section is disabled only if every sink lists it.
    /// </summary>
    private bool IsSectionDisabled(string section)
    {
        if (hasSingleSink)
        {
            return sinkEntries[0].profileSource.Profile.DisabledSections.Contains(section);
        }
        else
        {
            // Returns false at the first sink that still tracks the section.
            for (int i = 0; i < sinkEntries.Count; i++)
            {
                if (!sinkEntries[i].profileSource.Profile.DisabledSections.Contains(section))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Pairs a sink with the profile source that sets its priorities and disabled sections.
    /// </summary>
    private struct AnalyticsSinkEntry
    {
        public AnalyticsSink sink;
        public TrackingProfileSource profileSource;

        public AnalyticsSinkEntry(AnalyticsSink sink, TrackingProfileSource profileSource)
        {
            this.sink = sink;
            this.profileSource = profileSource;
        }
    }
}
