/// <summary>
/// A closed range of floats, for example a vertical range of heights. A value type: a copy can be
/// widened without changing the original.
/// </summary>
public struct FloatRange
{
	private float m_lower;

	private float m_upper;

	public FloatRange(float first, float second)
	{
		m_lower = first < second ? first : second;
		m_upper = first < second ? second : first;
	}

	/// <summary>
	/// Grows the range so that it includes the value.
	/// </summary>
	public void CheckHeightInformation(float value)
	{
		if (value < m_lower)
		{
			m_lower = value;
		}
		if (value > m_upper)
		{
			m_upper = value;
		}
	}

	public float GetLowerLimit()
	{
		return m_lower;
	}

	public void SetLowerLimit(float value)
	{
		m_lower = value;
	}

	public float GetUpperLimit()
	{
		return m_upper;
	}

	public void SetUpperLimit(float value)
	{
		m_upper = value;
	}

	/// <summary>
	/// True when the value lies within the range, limits included.
	/// </summary>
	public bool Contains(float value)
	{
		return value >= m_lower && value <= m_upper;
	}
}
