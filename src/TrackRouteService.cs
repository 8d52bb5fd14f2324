/*
 * Owns the split timer for the current run and forwards leaderboard requests for a route or one of
 * its sections. OpenCurrentRoute reuses or creates the timer, then starts a run for the route
 * selected in MountainManager, and CloseRoute commits that run. Every request overload ends in a
 * route query opened on the social service under a key from BuildRouteKey, and the caller's
 * callback is passed to that query.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackRouteService : Singleton<TrackRouteService>
{
    public const float MaxValue = 999999f;
    private SplitTimer splitTimer;

    public static void Reset()
    {
    }

    protected override void Initialize()
    {
    }

    /// <summary>
    /// A static wrapper over the instance field. The setter is private, so only OpenCurrentRoute
    /// replaces the timer.
    /// </summary>
    public static SplitTimer ActiveController
    {
        get
        {
            return Singleton<TrackRouteService>.Instance.splitTimer;
        }
        private set
        {
            Singleton<TrackRouteService>.Instance.splitTimer = value;
        }
    }

    public static void OpenCurrentRoute()
    {
        // An existing timer is reset and reused rather than replaced.
        if (ActiveController != null)
        {
            Singleton<TrackRouteService>.Instance.splitTimer.ResetRun();
        }
        else
        {
            ActiveController = new SplitTimer();
        }

        Pelnevia.Downhill.TrackRouteInfo loadedTrackRouteInfo = MountainManager.GetSelectedTrackRoute();
        // The second argument is one less than the section count including the last section, so a
        // route with 5 such sections passes 4.
        ActiveController.StartRun(loadedTrackRouteInfo.FullTrackRouteID, loadedTrackRouteInfo.SectionCountInclLast - 1);
    }

    public static void CloseRoute()
    {
        // Before OpenCurrentRoute has run, the timer is null and this call throws
        // NullReferenceException.
        Singleton<TrackRouteService>.Instance.splitTimer.CommitRun();
    }

    /// <summary>
    /// Overloads without a filter pass LeaderboardFilter.All; overloads without a section
    /// index pass -1, which means the whole route.
    /// </summary>
    public static void RequestPlayerRank(string trackRouteId, int sectionIndex, System.Action<long> onRank)
    {
        RequestPlayerRank(trackRouteId, sectionIndex, LeaderboardFilter.All, onRank);
    }

    public static void RequestPlayerRank(string trackRouteId, int sectionIndex, LeaderboardFilter filter, System.Action<long> onRank)
    {
        GetRouteQuery(trackRouteId, sectionIndex).RequestOwnRank(filter, onRank);
    }

    public static void RequestEntryCount(string trackRouteId, System.Action<long> onCount)
    {
        RequestEntryCount(trackRouteId, LeaderboardFilter.All, onCount);
    }

    public static void RequestEntryCount(string trackRouteId, LeaderboardFilter filter, System.Action<long> onCount)
    {
        // A route-wide count passes section -1 to the full overload.
        RequestEntryCount(trackRouteId, -1, filter, onCount);
    }

    public static void RequestEntryCount(string trackRouteId, int sectionIndex, System.Action<long> onCount)
    {
        RequestEntryCount(trackRouteId, sectionIndex, LeaderboardFilter.All, onCount);
    }

    public static void RequestEntryCount(string trackRouteId, int sectionIndex, LeaderboardFilter filter, System.Action<long> onCount)
    {
        GetRouteQuery(trackRouteId, sectionIndex).RequestEntryCount(filter, onCount);
    }

    public static void RequestSectionList(string trackRouteId, int firstRank, int rankCount, System.Action<List<LeaderboardEntry>> onEntries)
    {
        RequestSectionList(trackRouteId, firstRank, rankCount, LeaderboardFilter.All, onEntries);
    }

    public static void RequestSectionList(string trackRouteId, int firstRank, int rankCount, LeaderboardFilter filter, System.Action<List<LeaderboardEntry>> onEntries)
    {
        RequestSectionList(trackRouteId, -1, firstRank, rankCount, filter, onEntries);
    }

    public static void RequestSectionList(string trackRouteId, int sectionIndex, int firstRank, int rankCount, System.Action<List<LeaderboardEntry>> onEntries)
    {
        RequestSectionList(trackRouteId, sectionIndex, firstRank, rankCount, LeaderboardFilter.All, onEntries);
    }

    public static void RequestSectionList(string trackRouteId, int sectionIndex, int firstRank, int rankCount, LeaderboardFilter filter, System.Action<List<LeaderboardEntry>> onEntries)
    {
        // firstRank and rankCount are wrapped in a RankContext before the query receives them.
        GetRouteQuery(trackRouteId, sectionIndex).RequestEntries(new RankContext(firstRank, rankCount), filter, onEntries);
    }

    private static RouteQuery GetRouteQuery(string trackRouteId, int sectionIndex)
    {
        // Each request opens a query through OpenSession with RequestMode.Default, keyed by route
        // and section.
        return SocialService.Instance2.OpenSession(BuildRouteKey(trackRouteId, sectionIndex), RequestMode.Default);
    }

    public static string BuildRouteKey(string trackRouteId, int sectionIndex)
    {
        // Any negative index selects the whole route, so "R1" gives "R1_route". Otherwise the
        // index is zero-padded to at least three digits: section 7 gives "R1_007" and 1234 gives
        // "R1_1234".
        if (sectionIndex < 0)
        {
            return trackRouteId + "_route";
        }

        return trackRouteId + "_" + sectionIndex.ToString("000");
    }
}
