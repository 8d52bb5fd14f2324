using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

public class SettingsManager
{
    /// <summary>
    /// The single shared object, created on first access through GetInstance and set back to null
    /// when a scene unloads.
    /// </summary>
    private static SettingsManager instance;
    private UserSettings settings = null;
    private PlayerProfileStore profileStore = null;
    /// <summary>
    /// True only after CheckVersionUpgrade found the saved version older than the running build,
    /// and false until that call.
    /// </summary>
    private bool isUpgrade = false;
    /// <summary>
    /// Both saved version parts stay -1 until CheckVersionUpgrade records them, so
    /// TryGetSavedVersion reports -1, -1 and false before that.
    /// </summary>
    private int savedMajorVersion = -1;
    private int savedMinorVersion = -1;

    /// <summary>
    /// Reading either property builds the manager on first use, and building it loads the stored
    /// settings before they are returned.
    /// </summary>
    public static UserSettings Settings { get { return GetInstance().settings; } }
    public static PlayerProfileStore ProfileStore { get { return GetInstance().profileStore; } }

    private SettingsManager()
    {
        // The field is set before the settings are built, so any GetInstance call made during that
        // construction returns this object instead of starting a second one.
        instance = this;
        settings = new UserSettings();
        profileStore = new PlayerProfileStore();
        settings.Data.UpdateVersionInfo();

        // After a scene unloads, the next access builds a new manager, so the settings and the
        // profile store are read from storage again.
        EventBus.AddListener(GameEvent.SceneUnloaded, new UnityAction(ClearInstance));
    }

    private static SettingsManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SettingsManager();
        }

        return instance;
    }

    /// <summary>
    /// Returns whether an upgrade was detected; the out values are the version last passed to
    /// CheckVersionUpgrade.
    /// </summary>
    public static bool TryGetSavedVersion(out int majorVersion, out int minorVersion)
    {
        majorVersion = instance.savedMajorVersion;
        minorVersion = instance.savedMinorVersion;
        return instance.isUpgrade;
    }

    public static void CheckVersionUpgrade(int majorVersion, int minorVersion)
    {
        instance.savedMajorVersion = majorVersion;
        instance.savedMinorVersion = minorVersion;
        // Major parts compare first, and minor parts only break a tie: with the build at 3.2, a
        // saved 2.9 or 3.1 counts as an upgrade, while 3.2 or 4.0 does not.
        instance.isUpgrade = instance.savedMajorVersion < BuildInfo.GetMainVersion() || (instance.savedMajorVersion == BuildInfo.GetMainVersion() && instance.savedMinorVersion < BuildInfo.GetSubVersion());
        if (instance.isUpgrade)
        {
            StringBuilder builder = MessageFormatter.StartMessage();
            builder.Append("Version upgrade ");
            builder.Append(instance.savedMajorVersion).Append(".").Append(instance.savedMinorVersion).Append(" -> ");
            builder.Append(BuildInfo.GetMainVersion()).Append(".").Append(BuildInfo.GetSubVersion()).Append(" - Checking for compatibility...");
            Logger.Log(LogLevel.Info, MessageFormatter.GetMessage());
        }
    }

    private void ClearInstance()
    {
        instance = null;
    }

}

public class UserSettings : SaveStorageBase
{
    /// <summary>
    /// Storage key under which the serialized options are kept encrypted.
    /// </summary>
    public const string SettingsKey = "usr_settings";

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private InitState2 loadState;
	private GameOptions options = null;
	public UserSettings()
    {
		// Marking the load as open first keeps any unforced SaveSettings call from writing while
		// options may still be null or partly loaded.
		LoadState = InitState2.Open;
        LoadSettings();
        // When nothing is stored under the key, LoadSaveData leaves options null, so defaults are
        // made and written at once.
        if (options == null)
        {
            CreateDefaultSettings();
        }
		LoadState = InitState2.Closed;
	}

    public InitState2 LoadState{get{ return loadState; }set{loadState = value;}}
    public void LoadSettings()
    {
        string json = GetEncryptedString(SettingsKey);
        LoadSaveData(json, ref options);
    }

    public void SaveSettings(bool force)
    {
        // Unforced saves are written only after loading finishes; force writes even during the
        // load, which is how the defaults get stored.
        if (LoadState != InitState2.Open || force)
        {
            string json = SerializeToJson(options);
            SetEncryptedString(SettingsKey, json);
        }
    }
    public GameOptions Data { get { return options; } }

    private void CreateDefaultSettings()
    {
        // Guard so that defaults can never replace settings that were already loaded.
        if (options != null)
        {
            throw new System.ApplicationException("Cannot create new settings. Settings already exist.");
        }
        options = new GameOptions();
        SaveSettings(true);
    }
}

public static class TimeConversion
{
    /// <summary>
    /// Rounds up to whole milliseconds: for example, 1.2341 s becomes 1234.1 and then 1235.
    /// </summary>
    public static int ToMilliseconds(float seconds)
    {
        return Mathf.CeilToInt(seconds * 1000);
    }
    /// <summary>
    /// Plain scaling back, so 1500 ms gives 1.5 s; the fraction of a millisecond added by rounding
    /// up is not removed.
    /// </summary>
    public static float ToSeconds(long milliseconds)
    {
        return milliseconds * 0.001f;
    }
    /// <summary>
    /// Same rounding up as the single-value version, with each int result widened to long.
    /// </summary>
    public static long[] ToMilliseconds(float[] seconds)
    {
        long[] result = new long[seconds.Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = Mathf.CeilToInt(seconds[i] * 1000);
        }
        return result;
    }
    public static float[] ToSeconds(long[] milliseconds)
    {
        float[] result = new float[milliseconds.Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = milliseconds[i] * 0.001f;
        }
        return result;
    }
}

public class SplitTimer
{
    /// <summary>
    /// Set by any best-time response and cleared by CommitRun and ResetRun; while it is true,
    /// RequestRunRank waits for the next commit.
    /// </summary>
    private bool hasReceivedBestTimes;
    /// <summary>
    /// Grade of the latest section time, set by SubmitSectionTime.
    /// </summary>
    private GripLevel result = GripLevel.Off;
    private int lastSectionIndex = -1;
    /// <summary>
    /// Time in seconds of the latest section, 999999 until one is submitted.
    /// </summary>
    private float lastSectionTime = 999999f;
    private string routeName;
    /// <summary>
    /// Maps each route key to its slot. Slots 0 to count-1 are sections, and slot count is the
    /// whole-run slot built with section -1.
    /// </summary>
    private Dictionary<string, int> sectionIndices = new Dictionary<string, int>();
    private List<RouteQuery> sectionQueries = new List<RouteQuery>();

    /// <summary>
    /// Per filter, one best time in milliseconds per slot; the value converted from 999999 seconds
    /// means no entry.
    /// </summary>
    private Dictionary<LeaderboardFilter, List<long>> bestTimes = new Dictionary<LeaderboardFilter, List<long>>();

    /// <summary>
    /// Per filter, one rank per slot; -1 means no entry.
    /// </summary>
    private Dictionary<LeaderboardFilter, List<long>> bestRanks = new Dictionary<LeaderboardFilter, List<long>>();

    /// <summary>
    /// This run's time per slot. Section slots keep their lowest time, and the last slot gets the
    /// total in CommitRun.
    /// </summary>
    private List<long> currentTimes = new List<long>();
    private System.Action pendingSectionRequests;
    private bool isSubmittingRun;
    /// <summary>
    /// Rank requests waiting for the run's submission; OnRunSubmitted invokes them once and then
    /// clears them.
    /// </summary>
    private System.Action onRunSubmitted;
    private RankContext rankContext;
    private int sectionCount;
    /// <summary>
    /// Resets all run state and opens fresh queries for count sections plus the total slot before
    /// replaying deferred requests.
    /// </summary>
    public void StartRun(string route, int count)
    {
        routeName = route;
        onRunSubmitted = null;
        isSubmittingRun = false;
        InitializeSections(count);
        // Best-time requests made before the section's query existed are answered now; one whose
        // section this route lacks is queued again.
        System.Action pending = pendingSectionRequests;
        pendingSectionRequests = null;
        pending?.Invoke();
    }

    private void InitializeSections(int count)
    {
        sectionCount = count;
        sectionQueries.Clear();
        currentTimes.Clear();
        bestTimes.Clear();
        bestRanks.Clear();
        sectionIndices.Clear();
        // Marker for no time yet. It is far above any real time, so any real time beats it.
        long defaultTime = TimeConversion.ToMilliseconds(999999f);
        string routeKey = String.Empty;
        rankContext = RankContext.BestEntry();
        // The loop runs count+1 times, and the extra pass builds the total slot: with count 3,
        // slots 0, 1 and 2 are sections and slot 3 holds the run.
        for (int i = 0; i <= sectionCount; i++)
        {
            if (i < sectionCount)
            {
                routeKey = TrackRouteService.BuildRouteKey(routeName, i);
            }
            else
            {
                routeKey = TrackRouteService.BuildRouteKey(routeName, -1);
            }
            // Dictionary.Add throws on a duplicate key, so every route key built for one route
            // must be distinct.
            sectionIndices.Add(routeKey, i);
            if (currentTimes.Count <= i)
            {
                currentTimes.Add(defaultTime);
            }
            else
            {
                currentTimes[i] = defaultTime;
            }
            if (sectionQueries.Count <= i)
            {
                sectionQueries.Add(SocialService.Instance2.OpenSession(routeKey));
            }
            else
            {
                sectionQueries[i] = SocialService.Instance2.OpenSession(routeKey);
            }
            // Each slot asks for its best under all four filters; until a response comes, the slot
            // holds the marker time and rank -1.
            InitializeSectionFilter(i, defaultTime, LeaderboardFilter.All);
            InitializeSectionFilter(i, defaultTime, LeaderboardFilter.MonthlyBest);
            InitializeSectionFilter(i, defaultTime, LeaderboardFilter.DailyBest);
            InitializeSectionFilter(i, defaultTime, LeaderboardFilter.PersonalBest);

        }
    }

    /// <summary>
    /// Seeds the slot's best time and rank, creating the filter's lists on first use, then asks the
    /// slot's query for the best entry. The response lands in OnBestTimesReceived with the same
    /// slot and filter.
    /// </summary>
    private void InitializeSectionFilter(int sectionIndex, long initialTime, LeaderboardFilter filter)
    {
        if (!bestTimes.ContainsKey(filter))
        {
            bestTimes.Add(filter, new List<long>());
        }

        if (bestTimes[filter].Count <= sectionIndex)
        {
            bestTimes[filter].Add(initialTime);
        }
        else
        {
            bestTimes[filter][sectionIndex] = initialTime;
        }

        if (!bestRanks.ContainsKey(filter))
        {
            bestRanks.Add(filter, new List<long>());
        }

        if (bestRanks[filter].Count <= sectionIndex)
        {
            bestRanks[filter].Add(-1);
        }
        else
        {
            bestRanks[filter][sectionIndex] = -1;
        }

        // The lambda captures sectionIndex and filter, so each response updates only the slot and
        // filter it was asked for.
        sectionQueries[sectionIndex].RequestEntries(rankContext, filter, (entries) => OnBestTimesReceived(sectionIndex, entries, filter));
    }

    /// <summary>
    /// An empty response resets the slot to the marker time and rank -1; more than one entry throws
    /// before anything changes.
    /// </summary>
    private void OnBestTimesReceived(int sectionIndex, List<LeaderboardEntry> entries, LeaderboardFilter filter)
    {
        if (entries.Count > 1)
        {
            throw new System.ArgumentException("Only one best score expected!");
        }
        if (entries.Count == 1)
        {
            bestTimes[filter][sectionIndex] = entries[0].GetScore();
        }
        else
        {
            bestTimes[filter][sectionIndex] = TimeConversion.ToMilliseconds(999999f);
        }

        if (entries.Count == 1)
        {
            bestRanks[filter][sectionIndex] = entries[0].GetRank();
        }
        else
        {
            bestRanks[filter][sectionIndex] = -1;
        }

        // Marks that at least one response arrived, which makes later RequestRunRank calls wait
        // for CommitRun.
        hasReceivedBestTimes = true;
    }

    /// <summary>
    /// Adds up the section slots and writes the sum into the total slot: for example, sections of
    /// 20000, 25000 and 30000 ms give 75000 in slot 3.
    /// </summary>
    public void CommitRun()
    {
        long totalTime = 0;
        for (int i = 0; i < sectionIndices.Count; i++)
        {
            if (i < sectionIndices.Count - 1)
            {
                totalTime += currentTimes[i];
            }
            else
            {
                currentTimes[i] = totalTime;
                // A section that was never finished keeps the marker, which pushes the sum to at
                // least the marker, so such a run is not submitted. The run must also beat the
                // stored personal best.
                if (bestTimes[LeaderboardFilter.PersonalBest][i] > currentTimes[i] && currentTimes[i] < TimeConversion.ToMilliseconds(999999f))
                {
                    // Time of dummy section determines total run time. Also dummy section is always and only present at the end of the run
                    isSubmittingRun = true;
                    // Submit a new highscore
                    sectionQueries[i].SubmitScore(totalTime, PlayerManager.FirstPlayer.ActiveVehicle, false, (success) => OnRunSubmitted(success));
                }
            }
        }
        // Clearing this lets later RequestRunRank calls run at once.
        hasReceivedBestTimes = false;
        // Without a submission the rank requests queued during the run are answered now.
        if (!isSubmittingRun)
        {
            OnRunSubmitted(false);
        }
    }

    /// <summary>
    /// Runs every queued rank request once, then drops them; the success flag is not read.
    /// </summary>
    private void OnRunSubmitted(bool success)
    {
        isSubmittingRun = false;
        if (onRunSubmitted != null)
        {
            onRunSubmitted.Invoke();
        }
        onRunSubmitted = null;
    }

    /// <summary>
    /// With count 0, only the total slot remains, keyed for section -1.
    /// </summary>
    public void ResetRun()
    {
        InitializeSections(0);
        hasReceivedBestTimes = false;
    }

    /// <summary>
    /// A retry of a section asks again for the bests of that section and of the total slot, so the
    /// retry is graded against the earlier try; the run's current times stay.
    /// </summary>
    public void RequestBestTimesAgain(int sectionIndex)
    {
        foreach (int i in new[] { sectionIndex, sectionCount })
        {
            foreach (LeaderboardFilter filter in new[] { LeaderboardFilter.All, LeaderboardFilter.MonthlyBest, LeaderboardFilter.DailyBest, LeaderboardFilter.PersonalBest })
            {
                // The current best goes in as the seed, so the old value stays readable until the
                // new response replaces it; the rank goes back to -1 meanwhile.
                InitializeSectionFilter(i, bestTimes[filter][i], filter);
            }
        }
    }

    /// <summary>
    /// Keeps the lowest time for the slot and submits only improvements, then grades this try
    /// against the bests whether it improved or not.
    /// </summary>
    public void SubmitSectionTime(int sectionIndex, float seconds)
    {
        if (sectionIndex < 0)
        {
            throw new System.ArgumentException("SubmitTimeForSection() failed with invalid sectionName: " + sectionIndex);
        }
        int milliseconds = TimeConversion.ToMilliseconds(seconds);
        // currentTimes starts at the marker, so the first finish of a section always counts as an
        // improvement.
        if (milliseconds < currentTimes[sectionIndex])
        {
            currentTimes[sectionIndex] = milliseconds;
            sectionQueries[sectionIndex].SubmitScore(milliseconds, PlayerManager.FirstPlayer.ActiveVehicle, false, (success) => { });
            Logger.Log("New highscore time for section {0}: {1}", sectionIndex, seconds);
        }
        lastSectionIndex = sectionIndex;
        lastSectionTime = seconds;
        if (SocialService.Instance2.IsEnabled)
        {
            // Checks go from hardest to easiest. With an all-time best of 30000, a daily best of
            // 32000 and a personal best of 35000 ms, a 31.0 s section gives 31000 and grades
            // Medium.
            if (bestTimes[LeaderboardFilter.All][sectionIndex] > milliseconds)
            {
                result = GripLevel.High;
            }
            else if (bestTimes[LeaderboardFilter.DailyBest][sectionIndex] > milliseconds)
            {
                result = GripLevel.Medium;
            }
            else if (bestTimes[LeaderboardFilter.PersonalBest][sectionIndex] > milliseconds)
            {
                result = GripLevel.Low;
            }
            else
            {
                result = GripLevel.Off;
            }
        }
        else { result = GripLevel.Off; }
    }

    /// <summary>
    /// Returns the rank stored from the last response, not a live lookup; -1 means no entry.
    /// </summary>
    public long GetPreviousBestRank(int sectionIndex, LeaderboardFilter filter)
    {
        if (sectionIndex < -1)
        {
            throw new System.ArgumentException("GetPreviousBestTime() failed with invalid sectionName: {0}", sectionIndex.ToString());
        }
        if (bestRanks.TryGetValue(filter, out List<long> ranks))
        {
            // Index -1 selects the last slot, which holds the whole-run rank.
            if (sectionIndex == -1)
            {
                sectionIndex = ranks.Count - 1;
            }
            return ranks[sectionIndex];
        }
        else
        {
            Logger.LogWarning("No matching existingRank entry found for filter: " + filter);
            return -1;
        }
    }
    /// <summary>
    /// Reads the personal best of one slot in seconds; the marker reads back as about 999999.
    /// </summary>
    public float GetBestSectionTime(int sectionIndex)
    {
        if (sectionIndex < 0)
        {
            throw new System.ArgumentException("GetPreviousBestTime() failed with invalid sectionName: {0}", sectionIndex.ToString());
        }
        long milliseconds = bestTimes[LeaderboardFilter.PersonalBest][sectionIndex];
        return TimeConversion.ToSeconds(milliseconds);
    }

    public float GetBestRunTime()
    {
        // Slot sectionCount is the total slot, so this is the personal best for the whole run.
        long milliseconds = bestTimes[LeaderboardFilter.PersonalBest][sectionCount];
        return TimeConversion.ToSeconds(milliseconds);
    }

    public GripLevel GetResult()
    {
        return result;
    }
    public float GetLastSectionTime()
    {
        return lastSectionTime;
    }

    /// <summary>
    /// Before CommitRun, the total slot still holds the marker.
    /// </summary>
    public float GetCurrentRunSectionTime(int sectionIndex)
    {
        if (sectionIndex < 0 || sectionIndex >= currentTimes.Count)
        {
            throw new System.ArgumentException("GetCurrentRunSectionTime() failed with invalid sectionName: {0}", sectionIndex.ToString());
        }
        return TimeConversion.ToSeconds(currentTimes[sectionIndex]);
    }
    public long GetCurrentRunRouteScore()
    {
        // The last query belongs to the total slot, so this returns the sum from CommitRun. Before
        // any StartRun or ResetRun there are no queries, and this throws.
        int lastIndex = sectionQueries.Count - 1;
        if (lastIndex < 0)
        {
            throw new System.ArgumentException("GetCurrentRunRouteScore() failed!");
        }
        return currentTimes[lastIndex];
    }
    public float GetCurrentRunTime()
    {
        return TimeConversion.ToSeconds(GetCurrentRunRouteScore());
    }

    public void RequestRunRank(System.Action<long> callback)
    {
        RequestRunRank(LeaderboardFilter.All, callback);
    }

    /// <summary>
    /// Queues the rank lookup for the run's total. The lambda reads the last slot only when it
    /// runs, so after a commit it uses the stored sum.
    /// </summary>
    public void RequestRunRank(LeaderboardFilter filter, System.Action<long> callback)
    {
        onRunSubmitted += () => this.sectionQueries[this.sectionQueries.Count - 1].RequestRankOfScore(this.currentTimes[this.currentTimes.Count - 1], filter,
                (rank) => callback(rank));

        // Runs at once only when no best-time response has come since the last commit or reset and
        // no submission is pending; otherwise CommitRun or the submit callback triggers it.
        if (!hasReceivedBestTimes && !isSubmittingRun)
        {
            OnRunSubmitted(true);
        }
    }

    public void RequestSectionRank(int sectionIndex, System.Action<long> callback)
    {
        RequestSectionRank(sectionIndex, LeaderboardFilter.All, callback);
    }
    public void RequestSectionRank(int sectionIndex, LeaderboardFilter filter, System.Action<long> callback)
    {
        if (sectionIndex < 0)
        {
            throw new System.ArgumentOutOfRangeException("Section index cannot be < 0!");
        }
        // Asks for the rank of this run's lowest time for the section, which is still the marker
        // if the section was not finished.
        sectionQueries[sectionIndex].RequestRankOfScore(currentTimes[sectionIndex], filter, (rank) => callback(rank));
    }

    public void RequestSectionBestTime(int sectionIndex, System.Action<float> callback)
    {
        RequestSectionBestTime(sectionIndex, LeaderboardFilter.All, callback);
    }

    /// <summary>
    /// When the slot's query is not open yet, the request is queued for the next StartRun;
    /// otherwise the stored best is returned at once.
    /// </summary>
    private void RequestSectionBestTime(int sectionIndex, LeaderboardFilter filter, System.Action<float> callback)
    {
        if (sectionIndex < 0)
        {
            // The callback gets 999999 before the exception, so a waiting caller is still
            // answered.
            callback(999999f);
            throw new System.ArgumentOutOfRangeException("Section index cannot be < 0!");
        }
        if (sectionQueries == null || sectionQueries.Count <= sectionIndex || sectionQueries[sectionIndex] == null)
        {
            // The lambda captures all three arguments, so the replay repeats this exact request.
            pendingSectionRequests += () => RequestSectionBestTime(sectionIndex, filter, callback);
        }
        else
        {
            if (bestTimes.TryGetValue(filter, out List<long> times))
            {
                callback(TimeConversion.ToSeconds(times[sectionIndex]));
            }
            else
            {
                callback(999999f);
                throw new System.ArgumentException();
            }
        }
    }

    /// <summary>
    /// Maps a route key back to its slot, or -1 when the key belongs to no slot of this route.
    /// </summary>
    private int GetSectionIndex(string routeKey)
    {
        if (this.sectionIndices.TryGetValue(routeKey, out int sectionIndex))
        {
            return sectionIndex;
        }
        return -1;
    }
}

/// <summary>
/// Accumulates duration and score samples as running totals and as kept lists. Add counts a sample,
/// AddWithExtra counts it as extra, and AddSample counts neither.
/// </summary>
public class RunningStatistics
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float totalDuration;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float totalScore;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int extraCount;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int count;
    public float TotalDuration { get{ return totalDuration; } private set{ totalDuration = value; } }
    public float TotalScore { get{ return totalScore; } private set{ totalScore = value; } }
    public float WeightedAverage
    {
        get
        {
            // Sum of duration times weight over the total duration: durations 2 and 3 with weights
            // 1 and 0.5 give (2 + 1.5) / 5 = 0.7. With zero total duration, the float division
            // yields NaN or infinity rather than throwing.
            return this.weightedSum / this.TotalDuration;
        }
    }
    public int ExtraCount { get{ return extraCount; } private set{ extraCount = value; } }
    public int Count { get{ return count; } private set{ count = value; } }
    /// <summary>
    /// The platform the samples were taken on, for the run-end analytics event.
    /// </summary>
    public string Platform { get { return UnityEngine.Application.platform.ToString(); } }
    /// <summary>
    /// The numeric value of the same platform enum that Platform names.
    /// </summary>
    public int PlatformResourceId { get { return (int)UnityEngine.Application.platform; } }
    public float ScoreSum
    {
        get
        {
            // Computed from the kept list on each call, unlike TotalScore, which is kept as a
            // running sum.
            return AngleMath.Sum(this.scores);
        }
    }
    public float DurationSum
    {
        get
        {
            return AngleMath.Sum(this.durations);
        }
    }
    public float DurationMean
    {
        get
        {
            return AngleMath.Mean(this.durations);
        }
    }
    public float ScoreMean
    {
        get
        {
            return AngleMath.Mean(this.scores);
        }
    }

    /// <summary>
    /// Clears every total, counter and list, so the next sample starts a fresh set.
    /// </summary>
    public void Reset()
    {
        this.TotalScore = 0f;
        this.TotalDuration = 0f;
        this.ExtraCount = 0;
        this.Count = 0;
        this.weightedSum = 0f;
        this.durations.Clear();
        this.scores.Clear();
    }

    public RunningStatistics()
    {
        // A starting capacity of 32 only sizes the lists; they still grow past it.
        this.durations = new List<float>(32);
        this.scores = new List<float>(32);
    }
        
    private List<float> durations;

    private List<float> scores;

    /// <summary>
    /// Running sum of duration times weight, read by WeightedAverage.
    /// </summary>
    private float weightedSum;

    /// <summary>
    /// Unlike AddWithExtra and AddSample, this raises Count; all three update the lists,
    /// TotalDuration, TotalScore and the weighted sum the same way.
    /// </summary>
    public void Add(float duration, float score, float weight)
    {
        this.durations.Add(duration);
        this.TotalDuration += duration;
        this.scores.Add(score);
        this.TotalScore += score;
        this.weightedSum += duration * weight;
        this.Count++;
    }

    public void AddWithExtra(float duration, float score, float weight)
    {
        this.durations.Add(duration);
        this.TotalDuration += duration;
        this.scores.Add(score);
        this.TotalScore += score;
        this.weightedSum += duration * weight;
        this.ExtraCount++;
    }

    public void AddSample(float duration, float score, float weight)
    {
        this.durations.Add(duration);
        this.TotalDuration += duration;
        this.scores.Add(score);
        this.TotalScore += score;
        this.weightedSum += duration * weight;
    }
}
