using UnityEngine;

/// <summary>
/// Makes this object follow a vehicle body each frame after the vehicle has moved. The flags of
/// Attach choose what is copied from the body.
/// </summary>
public class VehicleController : MonoBehaviour
{
    private Transform m_target;
    private bool m_followRotation;
    private bool m_keepOffset;
    private bool m_followPositionAndHeading;
    private bool m_followScale;
    private Vector3 m_offset;

    /// <param name="target">The body to follow; null stops following.</param>
    /// <param name="followRotation">Copy the full rotation of the body.</param>
    /// <param name="keepOffset">Keep the current offset to the body instead of sitting on it.</param>
    /// <param name="followPositionAndHeading">Copy the position and the heading (yaw) of the body.</param>
    /// <param name="followScale">Copy the scale of the body.</param>
    public void Attach(Transform target, bool followRotation, bool keepOffset, bool followPositionAndHeading, bool followScale)
    {
        m_target = target;
        m_followRotation = followRotation;
        m_keepOffset = keepOffset;
        m_followPositionAndHeading = followPositionAndHeading;
        m_followScale = followScale;
        m_offset = (keepOffset && target != null) ? transform.position - target.position : Vector3.zero;

        Follow();
    }

    private void LateUpdate()
    {
        Follow();
    }

    private void Follow()
    {
        if (m_target == null)
        {
            return;
        }

        if (m_followPositionAndHeading || m_keepOffset)
        {
            transform.position = m_target.position + m_offset;
        }

        if (m_followRotation)
        {
            transform.rotation = m_target.rotation;
        }
        else if (m_followPositionAndHeading)
        {
            transform.rotation = Quaternion.Euler(0f, m_target.rotation.eulerAngles.y, 0f);
        }

        if (m_followScale)
        {
            transform.localScale = m_target.localScale;
        }
    }
}
