using System.Collections.Generic;

/// <summary>
/// Keyed debug lines (the on-screen debug overlay): each key holds one line, and a later call with
/// the same key replaces it.
/// </summary>
public static class DebuggingOutput
{
    private static readonly Dictionary<string, string> s_lines = new Dictionary<string, string>();

    public static void AddOutput(string key, string text)
    {
        s_lines[key] = text;
    }

    /// <summary>
    /// The current line of a key, or null when nothing was written under it.
    /// </summary>
    public static string GetOutput(string key)
    {
        string text;
        return s_lines.TryGetValue(key, out text) ? text : null;
    }
}
