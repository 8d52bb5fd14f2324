using System.Globalization;
using System.Text;

/// <summary>
/// Number and duration formatting for UI texts.
/// </summary>
public static class Localizer
{
    /// <summary>
    /// The value zero-padded to at least minDigits digits and limited to maxDigits digits (larger
    /// values show as all nines), e.g. (7, 2, 2) gives "07" and (123, 2, 2) gives "99".
    /// </summary>
    public static string FormatNumber(int value, int minDigits, int maxDigits)
    {
        bool negative = value < 0;
        long magnitude = negative ? -(long)value : value;
        long limit = 1;
        for (int i = 0; i < maxDigits; i++)
        {
            limit *= 10;
        }
        if (maxDigits > 0 && magnitude >= limit)
        {
            magnitude = limit - 1;
        }
        string digits = magnitude.ToString(CultureInfo.InvariantCulture).PadLeft(minDigits, '0');
        return negative ? "-" + digits : digits;
    }

    /// <summary>
    /// A duration in seconds as "s", "m:ss" or "h:mm:ss"; the leading unit is padded to minDigits
    /// digits, e.g. (9, 1) gives "9" and (75, 1) gives "1:15".
    /// </summary>
    public static string FormatDuration(long seconds, int minDigits)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long hours = seconds / 3600;
        long minutes = (seconds / 60) % 60;
        long secs = seconds % 60;

        var builder = new StringBuilder();
        if (hours > 0)
        {
            builder.Append(hours.ToString(CultureInfo.InvariantCulture).PadLeft(minDigits, '0'));
            builder.Append(':').Append(minutes.ToString("00", CultureInfo.InvariantCulture));
            builder.Append(':').Append(secs.ToString("00", CultureInfo.InvariantCulture));
        }
        else if (minutes > 0)
        {
            builder.Append(minutes.ToString(CultureInfo.InvariantCulture).PadLeft(minDigits, '0'));
            builder.Append(':').Append(secs.ToString("00", CultureInfo.InvariantCulture));
        }
        else
        {
            builder.Append(secs.ToString(CultureInfo.InvariantCulture).PadLeft(minDigits, '0'));
        }
        return builder.ToString();
    }

    /// <summary>
    /// The percentage of a "Top X%" placement, with at least minDigits digits.
    /// </summary>
    public static string GetPlayersPlacement(int percent, int minDigits)
    {
        return FormatNumber(percent, minDigits, 3);
    }
}
