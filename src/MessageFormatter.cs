using System.Text;

/// <summary>
/// One shared StringBuilder for composing log messages without new allocations:
/// JBHPBCJEBID() hands out the builder emptied, ELLNGAOBIAG() returns the text built so far.
/// </summary>
public static class MessageFormatter
{
    private static readonly StringBuilder s_builder = new StringBuilder(256);

    public static StringBuilder JBHPBCJEBID()
    {
        s_builder.Length = 0;
        return s_builder;
    }

    public static string ELLNGAOBIAG()
    {
        return s_builder.ToString();
    }
}
