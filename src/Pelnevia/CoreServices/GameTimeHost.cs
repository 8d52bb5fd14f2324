using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnevia.CoreServices
{
    /// <summary>
    /// The hidden object behind GameTime: it holds the game clock, the run timer and the scheduled
    /// calls, and runs the calls that are due in its Update. GameTime creates it on first use, so
    /// its state lives as long as the object does.
    /// - The game clock follows Unity's time since scene 0 was (re)loaded but stops while paused: it
    ///   reads Time.timeSinceLevelLoad minus the time spent paused since then.
    /// - The run timer counts game-clock time between StartTimer and StopTimer, so a pause also
    ///   stops it.
    /// - Scheduled calls are due after some seconds of Unity time or after some frames. They do not
    ///   wait for a paused game clock, because menus (which pause the game) schedule them too.
    /// </summary>
    public class GameTimeHost : MonoBehaviour
    {
        private struct ScheduledCall
        {
            public Action action;
            public float dueTime;
            public int dueFrame;
        }

        private bool m_paused;
        private float m_pauseStartTime;
        private float m_pausedDuration;

        private bool m_timerRunning;
        private float m_timerStartTime;
        private float m_timerAccumulated;

        private readonly List<ScheduledCall> m_scheduled = new List<ScheduledCall>();
        private readonly List<ScheduledCall> m_due = new List<ScheduledCall>();

        public bool IsPaused
        {
            get { return m_paused; }
        }

        public float ClockTime
        {
            get { return (m_paused ? m_pauseStartTime : Time.timeSinceLevelLoad) - m_pausedDuration; }
        }

        public float TimerElapsed
        {
            get { return m_timerAccumulated + (m_timerRunning ? ClockTime - m_timerStartTime : 0f); }
        }

        public void Pause()
        {
            if (!m_paused)
            {
                m_paused = true;
                m_pauseStartTime = Time.timeSinceLevelLoad;
            }
        }

        public void Resume()
        {
            if (m_paused)
            {
                m_paused = false;
                m_pausedDuration += Time.timeSinceLevelLoad - m_pauseStartTime;
            }
        }

        public void ResetTimer()
        {
            m_timerRunning = false;
            m_timerAccumulated = 0f;
        }

        public void StartTimer()
        {
            if (!m_timerRunning)
            {
                m_timerRunning = true;
                m_timerStartTime = ClockTime;
            }
        }

        public void StopTimer()
        {
            if (m_timerRunning)
            {
                m_timerAccumulated += ClockTime - m_timerStartTime;
                m_timerRunning = false;
            }
        }

        public void CallAfterSeconds(Action action, float seconds)
        {
            if (action == null)
            {
                return;
            }
            ScheduledCall call = new ScheduledCall();
            call.action = action;
            call.dueTime = Time.time + seconds;
            call.dueFrame = int.MinValue;
            m_scheduled.Add(call);
        }

        public void CallAfterFrames(Action action, int frames)
        {
            if (action == null)
            {
                return;
            }
            ScheduledCall call = new ScheduledCall();
            call.action = action;
            call.dueTime = float.MinValue;
            call.dueFrame = Time.frameCount + Mathf.Max(frames, 1);
            m_scheduled.Add(call);
        }

        private void Update()
        {
            // Due calls are taken out before any of them runs, so calls scheduled while they run
            // wait for a later frame.
            float now = Time.time;
            int frame = Time.frameCount;
            m_due.Clear();
            for (int i = 0; i < m_scheduled.Count; i++)
            {
                ScheduledCall call = m_scheduled[i];
                if (call.dueTime <= now && call.dueFrame <= frame)
                {
                    m_due.Add(call);
                    m_scheduled.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < m_due.Count; i++)
            {
                try
                {
                    m_due[i].action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            m_due.Clear();
        }
    }
}
