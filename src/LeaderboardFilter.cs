using System;

/// <summary>
/// Selects the entries of a leaderboard. Scope flags (Global, Friends, Personal) choose whose
/// entries count; period flags (Daily, Weekly, Monthly) choose since when, by UTC calendar. A
/// filter without a scope flag means every scope, one without a period flag or with all three
/// means all time. The backend reads the numeric value.
/// </summary>
[Flags]
public enum LeaderboardFilter
{
    Global = 1,
    Friends = 2,
    Personal = 4,
    Daily = 8,
    Weekly = 16,
    Monthly = 32,

    /// <summary>All time, every player (no period restriction).</summary>
    AllTime = Daily | Weekly | Monthly,
    /// <summary>Every scope, all time: the full leaderboard (the "alltime best" grade).</summary>
    All = Global | Friends | Personal | Daily | Weekly | Monthly,

    /// <summary>Everybody's entries of this UTC month.</summary>
    MonthlyBest = Global | Friends | Personal | Monthly,
    /// <summary>Everybody's entries of today, UTC (the "daily best" grade).</summary>
    DailyBest = Global | Friends | Personal | Daily,
    /// <summary>The player's own entries of all time (the "personal best" grade).</summary>
    PersonalBest = Personal | Daily | Weekly | Monthly
}
