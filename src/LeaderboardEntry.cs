using System;
using UnityEngine;

/// <summary>
/// One leaderboard row as the backend sends it: a player's best score (time in milliseconds) on a
/// board, with the vehicle it was driven with and its 1-based rank under the requested filter.
/// </summary>
[Serializable]
public class LeaderboardEntry
{
    [SerializeField]
    private string playerId;
    [SerializeField]
    private long score;
    [SerializeField]
    private int vehicle;
    [SerializeField]
    private long rank;

    public string GetPlayerId()
    {
        return playerId;
    }

    /// <summary>
    /// The time in milliseconds.
    /// </summary>
    public long GetScore()
    {
        return score;
    }

    public int GetVehicleIndex()
    {
        return vehicle;
    }

    /// <summary>
    /// The 1-based rank of this entry under the filter it was requested with.
    /// </summary>
    public long GetRank()
    {
        return rank;
    }
}
