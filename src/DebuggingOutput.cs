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
}
