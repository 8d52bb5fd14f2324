/*
 * Shows a staged run readout on a TextMeshPro label until something enters this object's trigger:
 * either a timer counting up from m_startTime or a percentage that climbs from m_startPercent
 * toward m_endPercent as the first active player nears the box collider. RUN_RESET calls Reset,
 * which seeds the timer, records the starting distance and clears the finished flag;
 * OnTriggerEnter sets that flag, after which Update shows a best-time banner or m_finishMessage
 * instead. With m_renderOnlyBike, entering the trigger later narrows the play camera to the Bike
 * layer on black without fog, and the next Reset restores it.
 */
using TMPro;
using UnityEngine;

public class CaptureFakeTimeDisplay : MonoBehaviour
{
    public enum DisplayMode
    {
        Time,
        Percentage
    }

    public enum BestTime
    {
        personal,
        daily,
        alltime
    }

    public TextMeshPro m_text;
    public DisplayMode m_mode;
    public float m_startTime = 30;

    [Header("Percent Mode")]
    public string m_finishMessage;
    public float m_startPercent = 0.1f;
    public float m_endPercent = 0.3f;

    [Header("Time Mode")]
    public BestTime m_bestTimeMode;

    [Header("Rendering options")]
    public bool m_renderOnlyBike;
    public float m_delayTime = 2f;

    // private stuff
    private float m_time = 0;
    private bool m_finished = false;
    private float m_startDistance;
    private float m_percent;
    private const string NEW_BEST_ALLTIME_PREFIX = "<#D4C606D2>new all-time best</color>\n";
    private const string NEW_BEST_DAILY_PREFIX = "<#D4C606D2>new daily best</color>\n";
    private const string NEW_BEST_PERSONAL_PREFIX = "<#D4C606D2>new personal best</color>\n";

    // Use this for initialization
    private void Start()
    {
        // m_time, m_startDistance and m_finished are seeded only when RUN_RESET fires, not here.
        EventBus.AddListener(GameEvent.RUN_RESET, Reset);
        // Forcing trigger mode makes the collider report overlaps through OnTriggerEnter instead
        // of blocking what passes through it.
        this.GetComponent<Collider>().isTrigger = true;
    }

    private void OnDestroy()
    {
        EventBus.RemoveListener(GameEvent.RUN_RESET, Reset);
    }

    private void Reset()
    {
        if (m_renderOnlyBike)
        {
            // int.MaxValue sets every layer bit except the top one, undoing the Bike-only mask
            // applied after the trigger.
            ScreenManager2.PlayCamera.TargetCamera.cullingMask = int.MaxValue;
            ScreenManager2.PlayCamera.TargetCamera.clearFlags = CameraClearFlags.Skybox;
            RenderSettings.fog = true;
        }

        m_time = m_startTime;
        m_startDistance = GetDistance();
        m_finished = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Any collider entering sets this, and it stays set until the next Reset, freezing the
        // readout for the rest of the run.
        m_finished = true;

        // Disable the world to reduce bandwidth during video capture
        if (m_renderOnlyBike)
        {
            // Applied m_delayTime seconds after entry, leaving the full scene visible until then.
            GameTime.Delay(
                () =>
                {
                    ScreenManager2.PlayCamera.TargetCamera.cullingMask = LayerMask.GetMask("Bike");
                    ScreenManager2.PlayCamera.TargetCamera.clearFlags =
                        CameraClearFlags.SolidColor;
                    ScreenManager2.PlayCamera.TargetCamera.backgroundColor = new Color(
                        0,
                        0,
                        0,
                        1
                    );
                    RenderSettings.fog = false;
                },
                m_delayTime
            );
        }
    }

    private void Update()
    {
        switch (m_mode)
        {
            case DisplayMode.Time:
                UpdateTimeMode();
                break;
            case DisplayMode.Percentage:
                UpdatePercentMode();
                break;
        }
    }

    private void UpdateTimeMode()
    {
        if (!m_finished)
        {
            m_time += Time.deltaTime;
            m_text.text = TimeString();
        }
        else
        {
            switch (m_bestTimeMode)
            {
                case BestTime.alltime:
                    m_text.text = NEW_BEST_ALLTIME_PREFIX;
                    break;
                case BestTime.daily:
                    m_text.text = NEW_BEST_DAILY_PREFIX;
                    break;
                case BestTime.personal:
                    m_text.text = NEW_BEST_PERSONAL_PREFIX;
                    break;
            }
        }
    }

    private void UpdatePercentMode()
    {
        if (!m_finished)
        {
            float currentDistance = GetDistance();
            // Linear from m_startPercent at the reset distance to m_endPercent at zero distance:
            // with 0.1 and 0.3, start 100 and current 50, 0.1 + 0.5 × 0.2 = 0.2, which
            // PercentString shows as "20.0%".
            m_percent =
                m_startPercent
                + (1 - currentDistance / m_startDistance) * (m_endPercent - m_startPercent);
            m_text.text = PercentString();
        }
        else
        {
            m_text.text = m_finishMessage;
        }
    }

    private float GetDistance()
    {
        // Fallback used when there is no active player; otherwise only the first active player is
        // measured.
        float distance = 10000;
        Transform[] players = PlayerManager.ActiveTransforms;
        if (players != null && players.Length > 0)
        {
            Vector3 pos = players[0].position;
            BoxCollider boxCollider = this.GetComponent<BoxCollider>();
            // ClosestPoint returns pos itself when the player is inside the bounds, giving
            // distance 0.
            distance = Vector3.Distance(pos, boxCollider.bounds.ClosestPoint(pos));
        }
        return distance;
    }

    private string TimeString()
    {
        string result = m_time.ToString("0.0");
        return result;
    }

    private string PercentString()
    {
        string result = m_percent.ToString("0.0%");
        return result;
    }
}
