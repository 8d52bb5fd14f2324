/*
 * Runs an idle countdown that sends the game back to its menu when nobody touches it. Any input
 * from the first input handler, or a RESET_TIMER event, arms the countdown and moves the deadline
 * m_resetTime seconds ahead. Once only m_warningTime seconds remain it triggers WARNING_ON. If the
 * deadline then passes, it triggers DEMO_RESET, opens the menu and stays disarmed until the next
 * reset. A win notification or menu entry pauses the countdown, and closing the win notification
 * resumes it with a fresh deadline.
 */
using System.Collections;
using UnityEngine;

public class IdleTimeout : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, or created on demand by Instance when no component exists yet.
    /// </summary>
    private static IdleTimeout s_instance;
    private bool m_isAppActive;
    private bool m_isInWinState;
    private bool m_isWarningShown;

    /// <summary>
    /// Seconds of idle time before the reset. Start replaces it with the stored PlayerPrefs value,
    /// and the Ctrl shortcuts keep it between 15 and 900.
    /// </summary>
    private float m_resetTime = 60f;
    [SerializeField]
    private float m_warningTime = 10f;

    /// <summary>
    /// Placeholder deadlines in game seconds. They only count once the timer is armed, and arming
    /// always recomputes them through ResetTimer.
    /// </summary>
    private float m_resetAtTime = 1000f;
    private float m_warningAtTime = 1000f;

    /// <summary>
    /// Creates a GameObject carrying this component when none exists, so the static
    /// SecondsRemaining works even in scenes without one.
    /// </summary>
    private static IdleTimeout Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("IdleTimeout");
                s_instance = go.AddComponent<IdleTimeout>();
            }

            return s_instance;
        }
    }

    public static int SecondsRemaining
    {
        // Rounds up, e.g. a deadline of 70.2 at time 65 gives 5.2, shown as 6.
        get { return Mathf.CeilToInt(Instance.m_resetAtTime - Time.time); }
    }

    private void Awake()
    {
        s_instance = this;
    }
    private IEnumerator Start()
    {
        m_resetTime = PlayerPrefs.GetFloat("demoResetTimer", 60f);

        yield return null;
        yield return null;
        yield return null;

        DebuggingOutput.AddOutput("resetTime", "Demo reset time: " + m_resetTime);
    }

    private void OnEnable()
    {
        EventBus.AddListener(GameEvent.RESET_TIMER, OnActionResetTimer);
        // Entering the menu pauses the countdown just like a win, and only the win-closed event
        // clears that pause.
        EventBus.AddListener(GameEvent.MENUENTER, OnActionNotified);

        EventBus.AddListener(ActorEventId.EVENTS_LEVELWINNOTIFIED, OnActionNotified);
        EventBus.AddListener(ActorEventId.EVENTS_LEVELWINNOTIFIEDCLOSED, OnActionNotifiedClosed);
    }
    private void OnDisable()
    {
        EventBus.RemoveListener(GameEvent.RESET_TIMER, OnActionResetTimer);
        EventBus.RemoveListener(GameEvent.MENUENTER, OnActionNotified);

        EventBus.RemoveListener(ActorEventId.EVENTS_LEVELWINNOTIFIED, OnActionNotified);
        EventBus.RemoveListener(ActorEventId.EVENTS_LEVELWINNOTIFIEDCLOSED, OnActionNotifiedClosed);
    }

    private void CheckInput()
    {
        if (Input.GetKey(KeyCode.LeftControl))
        {
            if (Input.GetKeyDown(KeyCode.Plus) ||
                Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                // Caps the value at 900 seconds, e.g. 895 + 10 gives 900. A new value only takes
                // effect at the next ResetTimer, because the current deadline is not recomputed.
                m_resetTime = Mathf.Min(15f * 60f, m_resetTime + 10f);
                DebuggingOutput.AddOutput("resetTime", "Demo reset time: " + m_resetTime);
                PlayerPrefs.SetFloat("demoResetTimer", m_resetTime);
                // Returning here keeps a plus and a minus pressed in the same frame from
                // cancelling each other.
                return;
            }
        }

        if (Input.GetKey(KeyCode.LeftControl))
        {
            if (Input.GetKeyDown(KeyCode.Minus) ||
                Input.GetKeyDown(KeyCode.KeypadMinus))
            {
                // Floors the value at 15 seconds, e.g. 20 - 10 gives 15.
                m_resetTime = Mathf.Max(15f, m_resetTime - 10f);
                DebuggingOutput.AddOutput("resetTime", "Demo reset time: " + m_resetTime);
                PlayerPrefs.SetFloat("demoResetTimer", m_resetTime);
            }
        }
    }

    private void OnActionResetTimer()
    {
        m_isAppActive = true;
        ResetTimer();
    }
    private void OnActionNotified()
    {
        m_isInWinState = true;
    }
    private void OnActionNotifiedClosed()
    {
        m_isInWinState = false;
        OnActionResetTimer();
    }
    private void ResetTimer()
    {
        // For example, at time 100 with a 60 s reset and a 10 s warning, the reset falls at 160
        // and the warning at 150.
        m_resetAtTime = Time.time + m_resetTime;
        m_warningAtTime = m_resetAtTime - m_warningTime;

        if (m_isWarningShown)
        {
            EventBus.Trigger(GameEvent.WARNING_OFF);
            m_isWarningShown = false;
        }
    }

    private void Update()
    {
        CheckInput();

        // Any input in the frame rearms the timer, which also hides a warning that is showing.
        if (InputManager.FirstHandler.HasAnyInput)
        {
            OnActionResetTimer();
        }

        // The reset is checked only in frames after the warning has been shown, so WARNING_ON
        // always fires at least one frame before DEMO_RESET.
        if (m_isAppActive && !m_isInWinState)
        {
            if (!m_isWarningShown)
            {
                if (m_warningAtTime < Time.time)
                {
                    m_isWarningShown = true;
                    EventBus.Trigger(GameEvent.WARNING_ON);
                }
            }
            else if (m_resetAtTime < Time.time)
            {
                // ResetTimer runs first so the warning is switched off before the timer is
                // disarmed.
                ResetTimer();
                m_isAppActive = false;
                EventBus.Trigger(GameEvent.DEMO_RESET);
                GameFlowManager2.OpenMenu();
            }
        }
    }
}
