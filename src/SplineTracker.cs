/*
 * Keeps a polyline built from a spline's points in the horizontal plane. For a given world
 * position, it returns the vector that pushes that position back across the nearest segment. The
 * component joins the camera rig's effects once the rig announces it is ready, and leaves them
 * when disabled. ProjectOntoSpline finds the nearest vertex, measures the signed distance to the
 * segments on either side of it and picks one. Growth of the returned offset is damped, while
 * shrinking takes effect at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelnevia.Framework;
using Pelnevia.Framework.Graphics;

public class SplineTracker : MonoBehaviour
{
	public Vector2D InputPoint;

	private List<Vector2D> m_points;

	[SerializeField]
	private Spline m_spline;

	[SerializeField]
	private float m_softness = 2f;

	/// <summary>
	/// Length of the offset last returned; it lags behind growing distances but follows shrinking
	/// ones immediately.
	/// </summary>
	private float m_currentOffset;

	private void OnEnable()
	{
		EventBus.AddListener(GameEvent.CameraRigReady, OnCameraRigReady);
		// Points are copied only here, so spline edits take effect after the component is
		// re-enabled.
		BuildPoints();
	}

	private void OnDisable()
	{
		EventBus.RemoveListener(GameEvent.CameraRigReady, OnCameraRigReady);
		ScreenManager2.CameraRig.RemoveEffect(this);
	}

	private void OnCameraRigReady()
	{
		ScreenManager2.CameraRig.AddEffect(this);
	}

	private void BuildPoints()
	{
		m_points = new List<Vector2D>();
		List<SplinePoint> list = m_spline.GetPoints();
		for (int i = 0; i < list.Count; i++)
		{
			m_points.Add(Vector2D.Convert(list[i].position));
		}
	}

	public Vector3 ProjectOntoSpline(Vector3 position)
	{
		InputPoint = Vector2D.Convert(position);
		FindOffset(Vector2D.Convert(position), out var distance, out var offset);
		if (distance > 0f)
		{
			if (distance > m_currentOffset)
			{
				m_currentOffset = AngleMath.Damp(m_currentOffset, distance, m_softness, GameTime.GetDeltaTime());
			}
			else
			{
				m_currentOffset = distance;
			}
			// The offset's length equals distance, so scaling by this ratio yields a vector of
			// length m_currentOffset in the same direction.
			return Vector2D.Convert(Vector2D.Scale(offset, m_currentOffset / distance));
		}
		m_currentOffset = 0f;
		return CameraConstants.NoOffset;
	}

	private void FindOffset(Vector2D point, out float distance, out Vector2D offset)
	{
		distance = 0f;
		offset = Vector2D.forward;
		if (FindClosestPoint(point, out var index))
		{
			// The large sentinel stands in for a missing neighbour at either end of the polyline,
			// so the segment that does exist wins the choice below.
			float forwardDistance = 100000f;
			float backwardDistance = 100000f;
			Vector2D forwardOffset = offset;
			Vector2D backwardOffset = offset;
			if (index < m_points.Count - 1)
			{
				MeasureSegment(point, index, index + 1, out forwardDistance, out forwardOffset);
			}
			if (index > 0)
			{
				MeasureSegment(point, index - 1, index, out backwardDistance, out backwardOffset);
			}
			bool useForward = true;
			// If both are negative, the one nearer zero wins (-2 beats -5). If the signs differ,
			// the smaller magnitude wins. Otherwise the smaller value wins.
			useForward = ((forwardDistance < 0f && backwardDistance < 0f) ? (forwardDistance > backwardDistance) : ((forwardDistance * backwardDistance < 0f) ? (Mathf.Abs(forwardDistance) < Mathf.Abs(backwardDistance)) : (forwardDistance < backwardDistance)));
			offset = (useForward ? forwardOffset : backwardOffset);
			// Only a negative signed distance yields a correction; a point on the positive side
			// gets distance 0 and no offset.
			distance = Mathf.Max(0f, 0f - (useForward ? forwardDistance : backwardDistance));
		}
	}

	private bool FindClosestPoint(Vector2D point, out int index)
	{
		float closestDistance = 100000f;
		index = 0;
		float distance;

		for (int i = 0; i < m_points.Count; i++)
		{
			distance = Vector2D.Distance(m_points[i], point);
			if (distance < closestDistance)
			{
				index = i;
				closestDistance = distance;
			}
		}
		// This always succeeds; with no points the index stays 0 and FindOffset ends with distance
		// 0.
		return true;
	}

	private void MeasureSegment(Vector2D point, int fromIndex, int toIndex, out float distance, out Vector2D offset)
	{
		Vector2D closestPoint = ClosestPointOnSegment(point, fromIndex, toIndex);
		Vector2D normal = Vector2D.Subtract(m_points[toIndex], m_points[fromIndex]);
		Vector2D fromStart = Vector2D.Subtract(point, m_points[fromIndex]);
		// Rotating the segment direction by a quarter turn gives a side normal; Mathf.Sign returns
		// 1 for points on the line itself, so they count as positive.
		float z = normal.z;
		normal.z = normal.x;
		normal.x = 0f - z;
		float side = Mathf.Sign(Vector2D.Dot(normal, fromStart));
		offset = Vector2D.Subtract(closestPoint, point);
		distance = side * offset.magnitude;
	}

	private Vector2D ClosestPointOnSegment(Vector2D point, int fromIndex, int toIndex)
	{
		Vector2D a = Vector2D.Subtract(m_points[toIndex], m_points[fromIndex]);
		float magnitude = a.magnitude;
		a.Normalize();
		Vector2D b = Vector2D.Subtract(point, m_points[fromIndex]);
		float value = Vector2D.Dot(b, a);
		// Clamping to the segment length keeps the result between the two endpoints rather than
		// anywhere on the infinite line.
		value = Mathf.Clamp(value, 0f, magnitude);
		return Vector2D.Add(m_points[fromIndex], Vector2D.Scale(a, value));
	}

	private void OnDrawGizmosSelected()
	{
		if (m_points != null && m_points.Count >= 2)
		{
			// Each segment is drawn as a translucent slab ten units wide, shifted half its width
			// to one side, and then every vertex is marked with a small sphere.
			Gizmos.color = new Color(1f, 0.25f, 0f, 0.5f);
			float width = 10f;
			for (int i = 0; i < m_points.Count - 1; i++)
			{
				Vector2D segment = Vector2D.Subtract(m_points[i], m_points[i + 1]);
				Vector2D sideDirection = new Vector2D(0f - segment.z, segment.x).normalized;
				Gizmos.matrix = Matrix4x4.TRS(Vector2D.Convert(Vector2D.Add(Vector2D.Scale(Vector2D.Add(m_points[i], m_points[i + 1]), 0.5f), Vector2D.Scale(Vector2D.Scale(sideDirection, width), 0.5f))), Quaternion.LookRotation(Vector2D.Convert(segment), Vector3.up), new Vector3(width, 0.1f, segment.magnitude));
				Gizmos.DrawCube(Vector3.zero, Vector3.one);
				Gizmos.matrix = Matrix4x4.identity;
			}
			Gizmos.color = new Color(1f, 0.25f, 0f, 1f);
			for (int j = 0; j < m_points.Count; j++)
			{
				Gizmos.DrawSphere(Vector2D.Convert(m_points[j]), 0.1f);
			}
		}
	}
}
