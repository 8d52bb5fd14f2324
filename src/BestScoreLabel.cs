/*
 * Drives a TextMeshPro label that shows a running timer during a section and then the section
 * result, with a coloured heading chosen by result level. Show starts the timer, UpdateRunningTime
 * must be called repeatedly to refresh it, and ShowSectionResult freezes it through a scheduled
 * ShowResult.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TMPro.TextMeshPro))]
public class BestScoreLabel : MonoBehaviour, IMenuActions
{
	private bool m_isRunning;
	private bool m_isFinished;
	private TMPro.TextMeshPro m_text;
	/// <summary>
	/// Each prefix ends in a newline, so the heading sits on its own line above the time.
	/// </summary>
	private const string AllTimeBestPrefix = "<#ECAF50FF>alltime best</color>\n";
	private const string DailyBestPrefix = "<#ECAF50FF>daily best</color>\n";
	private const string PersonalBestPrefix = "<#ECAF50FF>personal best</color>\n";
	private void OnEnable()
	{
		m_text = GetComponent<TMPro.TextMeshPro>();
	}
	public void Show()
	{
		m_isRunning = true;
	}
	public void Hide()
	{
		m_isFinished = false;
		if (m_text != null)
		{
			m_text.text = string.Empty;
		}
	}
	public void UpdateRunningTime()
	{
		if (m_isRunning && !m_isFinished)
		{
			// Example: 12.345 seconds elapsed displays as 12.3.
			m_text.text = GameTime.GetElapsedTime().ToString("0.0");
		}
	}
	public void ShowSectionResult()
	{
		GameTime.Schedule(ShowResult);
	}
	private void ShowResult()
	{
		// Setting finished stops UpdateRunningTime from overwriting the result.
		m_isFinished = true;
		m_isRunning = false;
		float seconds = TrackRouteService.ActiveController.GetLastSectionTime();
		GripLevel level = TrackRouteService.ActiveController.GetResult();
		// Example: 41.236 with level High shows the alltime best heading over 41.24; Off shows
		// 41.24 alone.
		string text = seconds.ToString("0.00");
		switch (level)
		{
		case GripLevel.Off:
			m_text.text = text;
			break;
		case GripLevel.Low:
			m_text.text = PersonalBestPrefix + text;
			break;
		case GripLevel.Medium:
			m_text.text = DailyBestPrefix + text;
			break;
		case GripLevel.High:
			m_text.text = AllTimeBestPrefix + text;
			break;
		}
	}
}
