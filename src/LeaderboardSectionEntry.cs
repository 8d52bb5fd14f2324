/*
 * Shows one leaderboard section row: its number, a value, an AnimatedResultSlider whose range
 * callers set, and at most one improvement marker, either a rank gain or a time gain.
 * SetImprovementRank and SetImprovementTime each switch the displayed kind, so whichever is called
 * later decides what is visible.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AnimatedResultSlider))]
public class LeaderboardSectionEntry : MonoBehaviour
{
	private enum ImprovementDisplay
	{
		None,
		Time,
		Rank
	}

	[SerializeField]
	private TextMeshProUGUI m_sectionNr;

	[SerializeField]
	private TextMeshProUGUI m_value;

	[SerializeField]
	private TextMeshProUGUI m_improvementRank;

	[SerializeField]
	private TextMeshProUGUI m_improvementTime;

	[SerializeField]
	private Image m_improvementIcon;

	private AnimatedResultSlider m_slider;

	private bool m_isShown = true;

	public string SectionNumber
	{
		set
		{
			m_sectionNr.text = value;
		}
	}

	public string Value
	{
		set
		{
			m_value.text = value;
		}
	}

	private void Awake()
	{
		m_slider = GetComponent<AnimatedResultSlider>();
		m_slider.Initialize();
		m_slider.SetValue(1f);
	}

	public bool IsShown
	{
		get
		{
			return m_isShown;
		}
		set
		{
			m_isShown = value;
			base.gameObject.SetActive(value);
		}
	}

	public void SetTint(Color color)
	{
		m_sectionNr.color = color;
		m_value.color = color;
		m_improvementIcon.color = color;
	}

	public void SetImprovementRank(long rank)
	{
		if (rank > 0)
		{
			// A rank of 3 is shown as "+3", and zero or less hides every improvement element.
			m_improvementRank.text = "+" + rank.ToString();
			SetImprovementDisplay(ImprovementDisplay.Rank);
		}
		else
		{
			SetImprovementDisplay(ImprovementDisplay.None);
		}
	}

	public void SetImprovementTime(float time)
	{
		// Only a negative time counts as an improvement and keeps its minus sign, so -1.5 is shown
		// as "-1.50".
		if (time < 0)
		{
			m_improvementTime.text = TimeFormatter.FormatSeconds(time);
			SetImprovementDisplay(ImprovementDisplay.Time);
		}
		else
		{
			SetImprovementDisplay(ImprovementDisplay.None);
		}
	}

	public void SetMinValue(float value)
	{
		m_slider.SetMinValue(value);
	}

	public void SetMaxValue(float value)
	{
		m_slider.SetMaxValue(value);
	}

	private void SetImprovementDisplay(ImprovementDisplay display)
	{
		m_improvementTime.enabled = (display == ImprovementDisplay.Time);
		m_improvementRank.enabled = (display == ImprovementDisplay.Rank);
		// The icon appears only with the rank text, never with the time text.
		m_improvementIcon.enabled = (display == ImprovementDisplay.Rank);
	}
}
