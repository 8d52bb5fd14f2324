/*
 * Shows one leaderboard rank row on a result screen: a header picked from its serialized filter,
 * the rank text, a top-percentage label, an improvement marker and an AnimatedResultSlider whose
 * range callers set. Awake fills in missing filter groups and Start then resolves the header, so
 * the final filter must match one of the three combinations Start supports.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AnimatedResultSlider))]
public class LeaderboardRankEntry : MonoBehaviour
{
	[SerializeField]
	private LeaderboardFilter m_filter;

	[SerializeField]
	private TextMeshProUGUI m_header;

	[SerializeField]
	private TextMeshProUGUI m_rank;

	[SerializeField]
	private TextMeshProUGUI m_topPercentage;

	[SerializeField]
	private TextMeshProUGUI m_improvementValue;

	[SerializeField]
	private Image m_improvementIcon;

	private AnimatedResultSlider m_slider;

	private bool m_isShown = true;

	public LeaderboardFilter Filter
	{
		get
		{
			return m_filter;
		}
	}

	public string Rank
	{
		set
		{
			m_rank.text = value;
		}
	}

	public string TopPercentage
	{
		set
		{
			// A null value clears the label, while "12" shows as "Top 12%".
			m_topPercentage.text = ((value != null) ? ("Top " + value + "%") : string.Empty);
		}
	}

	private void Awake()
	{
		m_slider = GetComponent<AnimatedResultSlider>();
		m_slider.Initialize();
		m_slider.SetValue(1f);
		// With no scope flag set, the entry counts for all three scopes, so a filter of only
		// Monthly becomes Monthly plus Global, Friends and Personal.
		if ((m_filter & (LeaderboardFilter.Global | LeaderboardFilter.Friends | LeaderboardFilter.Personal)) == 0)
		{
			m_filter |= LeaderboardFilter.Global | LeaderboardFilter.Friends | LeaderboardFilter.Personal;
		}
		// Likewise, a filter with no period flag takes all three periods, which is the all-time
		// combination Start looks for.
		if ((m_filter & (LeaderboardFilter.Daily | LeaderboardFilter.Weekly | LeaderboardFilter.Monthly)) == 0)
		{
			m_filter |= LeaderboardFilter.Daily | LeaderboardFilter.Weekly | LeaderboardFilter.Monthly;
		}
	}

	private System.Collections.IEnumerator Start()
	{
		string headerText = string.Empty;
		switch (m_filter)
		{
		case LeaderboardFilter.Daily | LeaderboardFilter.Weekly | LeaderboardFilter.Monthly | LeaderboardFilter.Global | LeaderboardFilter.Friends | LeaderboardFilter.Personal:
			headerText = Google2u.LocalizationTable.rowIds.GENERIC_ALLTIME.ToString();
			break;
		case LeaderboardFilter.Monthly | LeaderboardFilter.Global | LeaderboardFilter.Friends | LeaderboardFilter.Personal:
			headerText = Google2u.LocalizationTable.rowIds.GENERIC_MONTHLY.ToString();
			break;
		case LeaderboardFilter.Daily | LeaderboardFilter.Global | LeaderboardFilter.Friends | LeaderboardFilter.Personal:
			headerText = Google2u.LocalizationTable.rowIds.GENERIC_DAILY.ToString();
			break;
		default:
			// Any other combination, such as Weekly with all three scopes, is rejected.
			throw new System.NotSupportedException("Filter " + m_filter.ToString() + " not supported on ResultRankEntry!");
		}
		// The header is localized one frame after Start begins.
		yield return null;
		m_header.text = LocalizationManager.Localize(headerText);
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

	public void SetImprovementValue(long value)
	{
		// Only negative values show the marker, and zero or a positive value hides both the text
		// and the icon.
		if (value < 0)
		{
			m_improvementValue.text = value.ToString();
			SetImprovementVisible(true);
		}
		else
		{
			SetImprovementVisible(false);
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

	private void SetImprovementVisible(bool visible)
	{
		m_improvementValue.enabled = visible;
		m_improvementIcon.enabled = visible;
	}
}
