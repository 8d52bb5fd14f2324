using System.Text;

/// <summary>
/// Small string helpers.
/// </summary>
public static class TextUtility
{
    /// <summary>
    /// The text without any occurrence of the character: "Open Menu" without ' ' is "OpenMenu".
    /// </summary>
    public static string RemoveCharacter(string text, char character)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        return text.Replace(character.ToString(), string.Empty);
    }

    /// <summary>
    /// Puts the separator before each upper-case letter that follows a lower-case letter or digit:
    /// "BugReport" with ' ' is "Bug Report".
    /// </summary>
    public static string SplitCamelCase(string text, char separator)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        StringBuilder builder = new StringBuilder(text.Length + 8);
        builder.Append(text[0]);
        for (int i = 1; i < text.Length; i++)
        {
            char previous = text[i - 1];
            if (char.IsUpper(text[i]) && (char.IsLower(previous) || char.IsDigit(previous)))
            {
                builder.Append(separator);
            }
            builder.Append(text[i]);
        }
        return builder.ToString();
    }
}
