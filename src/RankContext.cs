/// <summary>
/// Which part of a leaderboard a request reads: a page of rows starting at a 0-based position, or
/// the player's own entry.
/// </summary>
public class RankContext
{
    private readonly int m_firstRank;
    private readonly int m_rankCount;
    private readonly bool m_isOwnEntry;

    public RankContext(int firstRank, int rankCount)
    {
        m_firstRank = firstRank;
        m_rankCount = rankCount;
        m_isOwnEntry = false;
    }

    private RankContext()
    {
        m_firstRank = 0;
        m_rankCount = 1;
        m_isOwnEntry = true;
    }

    /// <summary>
    /// The context of the player's own best entry: at most one row.
    /// </summary>
    public static RankContext ODGPBOPJHAN()
    {
        return new RankContext();
    }

    public int FirstRank
    {
        get { return m_firstRank; }
    }

    public int RankCount
    {
        get { return m_rankCount; }
    }

    public bool IsOwnEntry
    {
        get { return m_isOwnEntry; }
    }
}
