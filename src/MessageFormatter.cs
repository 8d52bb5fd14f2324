using System.Text;

/// <summary>
/// One shared StringBuilder for composing log messages without new allocations:
/// StartMessage() hands out the builder emptied, GetMessage() returns the text built so far.
/// </summary>
public static class MessageFormatter
{
    private static readonly StringBuilder s_builder = new StringBuilder(256);

    public static StringBuilder StartMessage()
    {
        s_builder.Length = 0;
        return s_builder;
    }

    public static string GetMessage()
    {
        return s_builder.ToString();
    }
}
