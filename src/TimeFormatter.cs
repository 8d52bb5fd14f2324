using UnityEngine;

public static class TimeFormatter
{
	/// <summary>
	/// Formats seconds as "m:ss.ss", leaving out minutes when under one; for example -75.5 becomes
	/// "-1:15.50" and 7.25 becomes "7.25".
	/// </summary>
	public static string FormatSeconds(float seconds)
	{
		bool flag = seconds < 0f;
		if (flag)
		{
			seconds *= -1f;
		}
		int num = Mathf.FloorToInt(seconds / 60f);
		float num2 = seconds - (float)(num * 60);
		string text = (!flag) ? string.Empty : "-";
		if (num > 0)
		{
			text += num + ":";
		}
		text += num2.ToString((seconds < 10f) ? "0.00" : "00.00");
		return text;
	}
}
