/*
 * Draws a red 0.1-radius sphere gizmo at this object's position.
 */
using UnityEngine;

[System.Obsolete("From first main menu, not used anymore")]
public class RedSphereGizmo : MonoBehaviour
{
	public int Priority;

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 0.1f);
	}
}
