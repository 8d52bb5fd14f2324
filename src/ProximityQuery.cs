using Vector2D = Pelnevia.Framework.Vector2D;

/// <summary>
/// A 2D view wedge on the ground plane: two edges from an origin through two points, open toward
/// the far side. A point set with SetPoint is tested with ContainsPoint.
/// </summary>
public class ProximityQuery
{
	private Vector2D m_edgeA;

	private Vector2D m_edgeB;

	private Vector2D m_origin;

	private Vector2D m_point;

	public ProximityQuery(Vector2D edgeA, Vector2D edgeB, Vector2D origin)
	{
		SetAll(edgeA, edgeB, origin);
	}

	public void SetAll(Vector2D edgeA, Vector2D edgeB, Vector2D origin)
	{
		m_edgeA = edgeA;
		m_edgeB = edgeB;
		m_origin = origin;
	}

	/// <summary>
	/// Sets the point to test.
	/// </summary>
	public void SetPoint(Vector2D point)
	{
		m_point = point;
	}

	/// <summary>
	/// True when the test point lies inside the wedge (edges included).
	/// </summary>
	public bool ContainsPoint()
	{
		Vector2D a = Vector2D.Subtract(m_edgeA, m_origin);
		Vector2D b = Vector2D.Subtract(m_edgeB, m_origin);
		Vector2D p = Vector2D.Subtract(m_point, m_origin);
		float side = Cross(a, b);
		// The point is inside when it is on the same side of edge a as edge b, and on the same
		// side of edge b as edge a, whichever way round the two edges are.
		if (side < 0f)
		{
			return Cross(a, p) <= 0f && Cross(p, b) <= 0f;
		}
		return Cross(a, p) >= 0f && Cross(p, b) >= 0f;
	}

	private static float Cross(Vector2D first, Vector2D second)
	{
		return first.x * second.z - first.z * second.x;
	}
}
