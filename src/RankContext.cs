/// <summary>
/// Which part of a leaderboard a request reads: a page of rows starting at a 0-based position.
/// </summary>
public class RankContext
{
    private readonly int m_firstRank;
    private readonly int m_rankCount;

    public RankContext(int firstRank, int rankCount)
    {
        m_firstRank = firstRank;
        m_rankCount = rankCount;
    }

    /// <summary>
    /// The context of the board's best entry under a filter: the first row only. Under a Personal
    /// filter that is the player's own best.
    /// </summary>
    public static RankContext BestEntry()
    {
        return new RankContext(0, 1);
    }

    public int FirstRank
    {
        get { return m_firstRank; }
    }

    public int RankCount
    {
        get { return m_rankCount; }
    }
}
