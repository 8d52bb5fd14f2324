/*
 * Draws the transform's three axes as 4-unit lines in the Scene view. The forward half of the
 * forward axis is red so the facing can be read. A translucent sphere is added when the object is
 * selected.
 */
using UnityEngine;

/// <summary>
/// Draws the orientation of its transform as gizmos.
/// </summary>
public class DirectionGizmo : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position - transform.right * 2, transform.position + transform.right * 2);
        Gizmos.DrawLine(transform.position - transform.up * 2, transform.position + transform.up * 2);
        // Only the backward half is green here; the red line below covers the forward half.
        Gizmos.DrawLine(transform.position - transform.forward * 2, transform.position);

        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position + transform.forward * 2, transform.position);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1f, 1f, 1f, 0.45f);
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
