using System;
using System.Collections.Generic;
using Pelnevia.Framework.Data;

/// <summary>
/// A session on one leaderboard of the social backend (one route or section key). Ranks are
/// 1-based and computed by the backend from each player's best score under the given filter;
/// -1 means "no rank". Every callback is invoked once, when the answer has arrived.
/// </summary>
public class RouteQuery
{
    private readonly DefaultSocialService m_service;
    private readonly long m_id;
    private readonly string m_name;
    private List<LeaderboardEntry> m_receivedEntries = new List<LeaderboardEntry>();

    public RouteQuery(DefaultSocialService service, long id, string name)
    {
        m_service = service;
        m_id = id;
        m_name = name;
    }

    public long Id
    {
        get { return m_id; }
    }

    /// <summary>
    /// Reads the page of rows the context names, best first.
    /// </summary>
    public void RequestEntries(RankContext context, LeaderboardFilter filter, Action<List<LeaderboardEntry>> onEntries)
    {
        SocialRequestData data = CreateRequest(filter);
        data.first = context.FirstRank;
        data.count = context.RankCount;
        m_service.SendAsUser("scores/page", data, (reply) =>
        {
            var entries = new List<LeaderboardEntry>();
            if (reply != null && reply.ok && reply.entries != null)
            {
                entries.AddRange(reply.entries);
            }
            m_receivedEntries = entries;
            onEntries(entries);
        });
    }

    /// <summary>
    /// Submits a score (time in milliseconds) driven with the vehicle. With replaceExisting the
    /// player's earlier scores on this board are dropped first.
    /// </summary>
    public void SubmitScore(long score, int vehicleIndex, bool replaceExisting, Action<bool> onSubmitted)
    {
        SocialRequestData data = CreateRequest(LeaderboardFilter.All);
        data.score = score;
        data.vehicle = vehicleIndex;
        data.replaceExisting = replaceExisting;
        m_service.SendAsUser("scores/submit", data, (reply) => onSubmitted(reply != null && reply.ok));
    }

    /// <summary>
    /// The rank the score would have among the players' bests under the filter (the player's own
    /// best counts when it is faster).
    /// </summary>
    public void RequestRankOfScore(long score, LeaderboardFilter filter, Action<long> onRank)
    {
        SocialRequestData data = CreateRequest(filter);
        data.score = score;
        m_service.SendAsUser("scores/rankof", data, (reply) => onRank(reply != null && reply.ok ? reply.value : -1));
    }

    /// <summary>
    /// The player's own rank under the filter.
    /// </summary>
    public void RequestOwnRank(LeaderboardFilter filter, Action<long> onRank)
    {
        m_service.SendAsUser("scores/rank", CreateRequest(filter), (reply) => onRank(reply != null && reply.ok ? reply.value : -1));
    }

    /// <summary>
    /// The number of entries (players) on the board under the filter, answered once per call.
    /// </summary>
    public void RequestEntryCount(LeaderboardFilter filter, Action<long> onCount)
    {
        m_service.SendAsUser("scores/count", CreateRequest(filter), (reply) => onCount(reply != null && reply.ok ? reply.value : 0));
    }

    /// <summary>
    /// The row at index of the entries last received by this session, or null.
    /// </summary>
    public LeaderboardEntry GetReceivedEntry(int index)
    {
        if (index < 0 || index >= m_receivedEntries.Count)
        {
            return null;
        }
        return m_receivedEntries[index];
    }

    private SocialRequestData CreateRequest(LeaderboardFilter filter)
    {
        var data = new SocialRequestData();
        data.board = m_name;
        data.filter = (int)filter;
        return data;
    }
}
