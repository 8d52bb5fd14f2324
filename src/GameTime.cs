using System;
using UnityEngine;
using Pelnevia.CoreServices;

/// <summary>
/// The game's clock, run timer and scheduler.
/// - Game clock: seconds of game time that stop while the game is paused (Pause/Resume). It does
///   not touch Time.timeScale, so the menus keep animating while the game is paused.
///   GetTime reads it; GetDeltaTime and GetFixedDeltaTime are the frame steps, 0 while paused.
///   GetRealTime is unscaled time.
/// - Run timer: the time of the current run or section (ResetTimer, StartTimer, StopTimer;
///   GetElapsedTime), counted on the game clock.
/// - Scheduler: calls an action after some seconds (Delay) or frames (InvokeAfterFrames; Schedule
///   means the next frame).
///   Scheduled calls run while the game is paused too.
/// The state lives on a hidden host object (Pelnevia.CoreServices.GameTimeHost) that is created
/// on first use in scene 0 and kept across the additive scene loads; a new load of scene 0 (a hard
/// reset) ends it, and the next use starts a new clock.
/// </summary>
public static class GameTime
{
    /// <summary>
    /// How fast GetBlendRate moves a smoothed value toward its target: the share per second.
    /// </summary>
    private const float BlendSpeed = 4f;

    private static GameTimeHost s_host;

    private static GameTimeHost Host
    {
        get
        {
            if (s_host == null)
            {
                GameObject hostObject = new GameObject("GameTime");
                hostObject.hideFlags = HideFlags.HideAndDontSave;
                s_host = hostObject.AddComponent<GameTimeHost>();
            }
            return s_host;
        }
    }

    #region Game clock

    public static float GetTime()
    {
        return Host.ClockTime;
    }

    public static float GetDeltaTime()
    {
        return Host.IsPaused ? 0f : Time.deltaTime;
    }

    public static float GetFixedDeltaTime()
    {
        return Host.IsPaused ? 0f : Time.fixedDeltaTime;
    }

    public static float GetRealTime()
    {
        return Time.unscaledTime;
    }

    /// <summary>
    /// The share (0..1) by which a smoothed value moves toward its target in this frame: small
    /// for short frames, 0 while paused.
    /// </summary>
    public static float GetBlendRate()
    {
        return Mathf.Clamp01(GetDeltaTime() * BlendSpeed);
    }

    public static void Pause()
    {
        Host.Pause();
    }

    public static void Resume()
    {
        Host.Resume();
    }

    /// <summary>
    /// True while the game clock runs, false while it is paused.
    /// </summary>
    public static bool IsRunning()
    {
        return !Host.IsPaused;
    }

    #endregion

    #region Run timer

    /// <summary>
    /// Sets the run timer to 0 and stops it; StartTimer starts it again.
    /// </summary>
    public static void ResetTimer()
    {
        Host.ResetTimer();
    }

    public static void StartTimer()
    {
        Host.StartTimer();
    }

    public static void StopTimer()
    {
        Host.StopTimer();
    }

    public static float GetElapsedTime()
    {
        return Host.TimerElapsed;
    }

    #endregion

    #region Scheduler

    public static void Delay(Action action, float seconds)
    {
        Host.CallAfterSeconds(action, seconds);
    }

    /// <summary>
    /// Calls the action on the next frame.
    /// </summary>
    public static void Schedule(Action action)
    {
        InvokeAfterFrames(action, 1);
    }

    public static void InvokeAfterFrames(Action action, int frames)
    {
        Host.CallAfterFrames(action, frames);
    }

    #endregion
}
