/*
 * Formats seconds as optional minutes plus seconds with two decimals, so -75.5 gives "-1:15.50"
 * and 9.25 gives "9.25".
 */
using UnityEngine;

public static class TimeFormatter
{
	public static string FormatSeconds(float seconds)
	{
		bool negative = seconds < 0f;
		if (negative)
		{
			seconds *= -1f;
		}
		int minutes = Mathf.FloorToInt(seconds / 60f);
		float remainder = seconds - minutes * 60;
		string text = (!negative) ? string.Empty : "-";
		if (minutes > 0)
		{
			text += minutes + ":";
		}
		text += remainder.ToString((seconds < 10f) ? "0.00" : "00.00");
		return text;
	}
}
