using UnityEngine;

/// <summary>
/// One bone of the crash ragdoll. It rests kinematic in its authored pose until the crash switches
/// it to physics. A limb that is not immersed floats: no gravity and a strong drag (water crashes).
/// </summary>
public class RagdollLimb : MonoBehaviour
{
    [SerializeField]
    private float m_floatDrag = 2f;

    private Rigidbody m_rigidbody;
    private Vector3 m_restPosition;
    private Quaternion m_restRotation;
    private bool m_hasPhysics;
    private bool m_isImmersed;

    private void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        m_restPosition = transform.localPosition;
        m_restRotation = transform.localRotation;
    }

    /// <summary>
    /// Back to the authored pose, kinematic and at rest.
    /// </summary>
    public void ResetLimb()
    {
        transform.localPosition = m_restPosition;
        transform.localRotation = m_restRotation;
        m_hasPhysics = false;
        m_isImmersed = false;

        if (m_rigidbody != null)
        {
            m_rigidbody.velocity = Vector3.zero;
            m_rigidbody.angularVelocity = Vector3.zero;
            m_rigidbody.isKinematic = true;
            m_rigidbody.useGravity = false;
        }
    }

    /// <summary>
    /// Hands the limb to the physics simulation; it floats until Immerse.
    /// </summary>
    public void EnablePhysics()
    {
        m_hasPhysics = true;

        if (m_rigidbody != null)
        {
            m_rigidbody.isKinematic = false;
            m_rigidbody.useGravity = m_isImmersed;
        }
    }

    public void SetVelocity(Vector3 linear, Vector3 angular)
    {
        if (m_rigidbody != null)
        {
            m_rigidbody.velocity = linear;
            m_rigidbody.angularVelocity = angular;
        }
    }

    /// <summary>
    /// The limb falls under gravity instead of floating.
    /// </summary>
    public void Immerse()
    {
        m_isImmersed = true;

        if (m_rigidbody != null)
        {
            m_rigidbody.useGravity = m_hasPhysics;
        }
    }

    /// <summary>
    /// A floating limb is slowed by the float drag, e.g. drag 2 removes 20 % of its speed in 0.1 s.
    /// </summary>
    public void UpdateLimb(float deltaTime)
    {
        if (!m_hasPhysics || m_isImmersed || m_rigidbody == null)
        {
            return;
        }

        float damping = Mathf.Max(0f, 1f - m_floatDrag * deltaTime);
        m_rigidbody.velocity = m_rigidbody.velocity * damping;
        m_rigidbody.angularVelocity = m_rigidbody.angularVelocity * damping;
    }
}
