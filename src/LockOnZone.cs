/*
 * Camera target that adds itself to the play camera on each ResetCamera event while enabled, and
 * removes itself when disabled. Position is the transform position plus an offset. Velocity and
 * AngularVelocity both return the plain transform position. Friction returns the ignore distance,
 * and Drag returns a lock-on value derived from the strength.
 */
using UnityEngine;

public class LockOnZone : MonoBehaviour, IVehicleBodyState, ICameraShot
{
    [SerializeField]
    private Vector3 m_triggerCenterOffset;

    [Range(1f, 200f)]
    [SerializeField]
    private float m_ignoreDistance;

    [Range(0f, 100f)]
    [SerializeField]
    private float m_lockOnDistance;

    private Transform m_transform;

    [Range(0.01f, 1f)]
    [SerializeField]
    private float m_maxStrength = 1f;

    public bool IsDestroyed
    {
        get { return this == null; }
    }

    public float Friction
    {
        get { return m_ignoreDistance; }
    }

    public float Drag
    {
        get
        {
            bool lockOn = m_maxStrength > 0.999f;
            // Strength above 0.999 returns the lock-on distance. Otherwise, for example, ignore
            // 100 and strength 0.5 give 100 * (0.5 - 1) = -50.
            return lockOn ? m_lockOnDistance : m_ignoreDistance * (m_maxStrength - 1f);
        }
    }

    public CameraMotion Material
    {
        get { return CameraMotion.LockOn; }
    }

    public Vector3 Position
    {
        get { return m_transform.position + m_triggerCenterOffset; }
    }

    public Vector3 Velocity
    {
        get { return m_transform.position; }
    }
    
    public Vector3 AngularVelocity
    {
        get { return m_transform.position; }
    }

    public Vector3 Normal
    {
        get { return CameraConstants.WorldUp; }
    }

    public float Mass
    {
        get { return 0f; }
    }

    private void Awake()
    {
        m_transform = transform;
    }

    void OnEnable()
    {
        // Registration happens only when a ResetCamera event fires, not on enabling itself.
        EventBus.AddListener(GameEvent.ResetCamera, OnResetCA);
    }

    void OnDisable()
    {
        EventBus.RemoveListener(GameEvent.ResetCamera, OnResetCA);

        ScreenManager2.PlayCamera.RemoveTarget(this);
    }

    void OnResetCA()
    {
        ScreenManager2.PlayCamera.AddTarget(this);
    }

    void OnDrawGizmosSelected()
    {
        // Awake does not run in edit mode for this component, so the transform is cached here
        // before drawing.
        if (m_transform == null)
        {
            m_transform = transform;
        }

        Vector3 focusTargetPos = Velocity;
        Vector3 focusAnchorPos = Position;

        // Drawing the gizmo rewrites the serialized lock-on distance to at most 90% of the ignore
        // distance. For example, ignore 50 and lock-on 60 become 45.
        m_lockOnDistance = Mathf.Min(m_ignoreDistance * 0.9f, m_lockOnDistance);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(focusTargetPos, 1f);

        // Green marks strengths below the lock-on threshold. The solid Drag sphere is drawn only
        // when locked on.
        Gizmos.color = m_maxStrength < 0.999f ? Color.green : Color.yellow;
        Gizmos.DrawWireSphere(focusAnchorPos, this.Friction);

        if (m_maxStrength > 0.999f)
        {
            Gizmos.DrawSphere(focusAnchorPos, this.Drag);
        }
    }
}
