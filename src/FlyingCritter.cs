/*
 * Moves a small creature between two states: waiting, then flying to a random target near its home
 * position. While waiting it hovers unless its target was placed on the ground, and it starts
 * flying once a random wait time has passed. On arrival it waits with probability m_waitChance and
 * otherwise flies again. Home and target are local to the parent, while the ground check in
 * StartFlying runs in world space and converts back.
 */
using UnityEngine;

public class FlyingCritter : MonoBehaviour
{
    [SerializeField]
    private float m_forwardSpeed = 1f;

    [SerializeField]
    private float m_driftSpeed = 1f;

    [SerializeField]
    [Range(0f, 1f)]
    private float m_waitChance = 0.8f;

    [SerializeField]
    private float m_maxFlyDistance;

    [SerializeField]
    private float m_minWaitTime;

    [SerializeField]
    private float m_maxWaitTime;

    [SerializeField]
    private float m_maxRange;

    [SerializeField]
    private LayerMask m_collisionLayerMask;

    [SerializeField]
    private float m_randomHoverSpeed;

    /// <summary>
    /// Starts as Waiting with m_waitEndTime at zero, so the first Update after game time passes
    /// zero starts a flight.
    /// </summary>
    private FlightState m_state;

    private float m_waitEndTime;

    /// <summary>
    /// Set once in Start, in the parent's local space; StartFlying measures the drifting target
    /// against it.
    /// </summary>
    private Vector3 m_homePosition;

    private Vector3 m_targetPosition;

    private Transform m_transform;

    /// <summary>
    /// Set by the ground check in StartFlying; while waiting at a ground target the critter sits
    /// still instead of hovering.
    /// </summary>
    private bool m_targetOnGround;

    private void Start()
    {
        m_transform = transform;
        m_homePosition = m_transform.localPosition;
    }

    private void Update()
    {
        switch (m_state)
        {
            case FlightState.Waiting:
                if (!m_targetOnGround)
                {
                    m_transform.localPosition += Random.insideUnitSphere * GameTime.GetDeltaTime() * m_randomHoverSpeed;
                }
                if (m_waitEndTime < GameTime.GetTime())
                {
                    ChooseNextState();
                }
                break;
            case FlightState.Flying:
                {
                    m_transform.localPosition += Random.insideUnitSphere * GameTime.GetDeltaTime() * m_randomHoverSpeed;
                    Vector3 toTarget = m_targetPosition - m_transform.localPosition;
                    float sqrMagnitude = toTarget.sqrMagnitude;
                    toTarget.Normalize();
                    float thrust = Vector3.Dot(toTarget, m_transform.forward);
                    // The fifth power keeps the sign of the alignment and shrinks weak alignments:
                    // a dot of 0.5 gives about 0.03 of forward speed, and facing away gives
                    // negative thrust.
                    thrust = thrust * thrust * thrust * thrust * thrust;
                    // Blends a direct drift toward the target with a push along the facing,
                    // weighted by squared distance times 0.1. Lerp clamps this weight at 1, so
                    // beyond about 3.16 units only forward thrust moves the critter, while close
                    // in it mostly drifts straight at the target.
                    m_transform.localPosition += Vector3.Lerp(m_driftSpeed * toTarget * GameTime.GetDeltaTime(), m_forwardSpeed * m_transform.forward * thrust * GameTime.GetDeltaTime(), sqrMagnitude * 0.1f);
                    Vector3 heading = toTarget;
                    // Scales down the vertical part of the heading so turning happens mostly in
                    // the horizontal plane while the critter climbs or sinks.
                    heading.y *= 0.1f;
                    // Turns at up to 420 degrees per second, slowed only when squared distance
                    // drops below 0.01; e.g. at 0.005 it turns 210 degrees per second.
                    m_transform.rotation = Quaternion.RotateTowards(m_transform.rotation, Quaternion.LookRotation(heading), GameTime.GetDeltaTime() * 420f * Mathf.Min(1f, sqrMagnitude * 100f));
                    // Arrival is within about 0.45 units (squared distance 0.2).
                    if (sqrMagnitude < 0.2f)
                    {
                        ChooseNextState();
                    }
                    break;
                }
        }
    }

    private void ChooseNextState()
    {
        switch (m_state)
        {
            case FlightState.Waiting:
                StartFlying();
                break;
            case FlightState.Flying:
                if (Random.Range(0f, 1f) < m_waitChance)
                {
                    StartWaiting();
                }
                else
                {
                    StartFlying();
                }
                break;
        }
    }

    private void StartWaiting()
    {
        m_state = FlightState.Waiting;
        // Wait length is drawn between m_minWaitTime and m_maxWaitTime on game time.
        m_waitEndTime = GameTime.GetTime() + Random.Range(m_minWaitTime, m_maxWaitTime);
    }

    private void StartFlying()
    {
        m_state = FlightState.Flying;
        // Targets build up random offsets from the previous target. Once the last target lies more
        // than m_maxRange from home, the walk restarts from home before the next offset is added.
        if ((m_homePosition - m_targetPosition).sqrMagnitude > m_maxRange * m_maxRange)
        {
            m_targetPosition = m_homePosition;
        }

        Vector3 b = Random.insideUnitSphere;
        // The offset is flattened: up to m_maxRange horizontally, but only a fifth of that
        // vertically.
        b.Scale(new Vector3(m_maxRange, m_maxRange * 0.2f, m_maxRange));
        m_targetPosition += b;
        // Casts upward from 10 units below the target's world position to find ground under it. A
        // target below the ground is lifted just above it and marked as on the ground. If there is
        // no hit, the previous flag stays.
        Transform parent = m_transform.parent;
        Vector3 target = parent != null ? parent.TransformPoint(m_targetPosition) : m_targetPosition;
        if (Physics.Raycast(target + CameraConstants.Down * 10f, CameraConstants.Up, out var hitInfo, 20f, m_collisionLayerMask, QueryTriggerInteraction.Ignore))
        {
            float y = hitInfo.point.y;
            if (target.y < y + 0.05f)
            {
                target.y = y + 0.05f;
                // Converted back to local space so the lifted target stays in the same space as
                // m_homePosition.
                m_targetPosition = parent != null ? parent.InverseTransformPoint(target) : target;
                m_targetOnGround = true;
            }
            else
            {
                m_targetOnGround = false;
            }
        }
    }

    /// <summary>
    /// m_homePosition and m_targetPosition are local positions, drawn at their world positions
    /// through the parent.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Transform parent = transform.parent;
        Gizmos.color = new Color(1f, 1f, 0f, 0.25f);
        Gizmos.DrawSphere(parent != null ? parent.TransformPoint(m_homePosition) : m_homePosition, m_maxRange);
        Gizmos.color = new Color(1f, 0f, 0f, 0.25f);
        Gizmos.DrawSphere(parent != null ? parent.TransformPoint(m_targetPosition) : m_targetPosition, 1f);
    }

    private enum FlightState
    {
        Waiting,
        Flying
    }


}
