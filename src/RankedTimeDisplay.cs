using UnityEngine;
using TMPro;
using System.Text;
using System;

// Displays the player's best time on a level along with
// the player's daily and all time rank

[RequireComponent(typeof(TextMeshPro))]
public class RankedTimeDisplay : MonoBehaviour, IMenuActions {

    // TMPro string formatting for the highscore entries
    const string NewAllTimeBest = "<#ECAF50FF>new alltime best</color>\n";
    const string NewDailyBest = "<#ECAF50FF>new daily best</color>\n";
    const string PersonalBest = "<#ECAF50FF>personal best</color>\n";
    const string AllTimeRankLabel = "alltime rank: ";
    const string DailyRankLabel = "daily rank: ";

    // the text display
    TextMeshPro label;

    // is highscore ready to be displayed
    bool isReady = false;

    // current level's rank data
    long allTimeRank = -1;
    long dailyRank = -1;
    long personalRank = -1;

    void OnEnable() {
        label = this.GetComponent<TextMeshPro>();
    }

    // clears the display unless it is ready
    public void Hide() {
        if (isReady == false && label != null) {
            label.text = String.Empty;
        }
    }

    public void Show() {
        isReady = true;
    }

    /// <summary>
    /// Empty body; the rank requests are sent from ShowSectionResult instead.
    /// </summary>
    public void UpdateRunningTime() {
    }
    public void ShowSectionResult() {

        // request the ranks for the current player
        TrackRouteService.ActiveController.RequestRunRank(LeaderboardFilter.AllTime, OnAllTimeRank);
        TrackRouteService.ActiveController.RequestRunRank(LeaderboardFilter.Daily, OnDailyRank);
        TrackRouteService.ActiveController.RequestRunRank(LeaderboardFilter.Personal, OnPersonalRank);
    }

    // updates the display
    void UpdateDisplay() {

        // time is stored in seconds
        float time = TrackRouteService.ActiveController.GetCurrentRunTime();
        int seconds = Mathf.FloorToInt(time);
        // Hundredths of a second, e.g. 83.456 gives 83 seconds and 46. A fraction of 0.995 or more
        // rounds up to the next full second.
        int hundredths = Mathf.RoundToInt((time - seconds) * 100);
        if (hundredths == 100) {
            seconds++;
            hundredths = 0;
        }
        // For 83.456 this gives 1 minute, and the next step leaves 23 seconds, shown as 01:23.46.
        int minutes = Mathf.FloorToInt(seconds / 60f);

        // keep only the seconds remaining after full minutes
        seconds = seconds - minutes * 60;

        // build-up string
        StringBuilder text = new StringBuilder();

        // determine whether this is a new highscore
        GripLevel highlight = GripLevel.Off;

        // Checked from widest scope down, so an all-time first place never also shows the daily or
        // personal label.
        if (allTimeRank == 1) {
            highlight = GripLevel.High;
        } else if (dailyRank == 1) {
            highlight = GripLevel.Medium;
        } else if (personalRank == 1) {
            highlight = GripLevel.Low;
        }

        switch (highlight) {

            case GripLevel.Low:
                text.Append(PersonalBest);
                break;

            case GripLevel.Medium:
                text.Append(NewDailyBest);
                break;

            case GripLevel.High:
                text.Append(NewAllTimeBest);
                break;
        }

        // "real" time end
        text
            .Append(Localizer.FormatNumber(minutes, 2, 5))
            .Append(":")
            .Append(Localizer.FormatNumber(seconds, 2, 2))
            .Append(".")
            .Append(Localizer.FormatNumber(hundredths, 2, 2));

        // display today's and all time rank
        if (dailyRank > 0) {
            // Each of the three rank callbacks redraws the whole text, so it is rebuilt up to
            // three times. Ranks that have not arrived yet show as the label alone.
            text.Append("\n").Append(DailyRankLabel).Append(dailyRank.ToString());
        } else {
            text.Append("\n").Append(DailyRankLabel);
        }

        if (allTimeRank > 0) {
            text.Append("\n").Append(AllTimeRankLabel).Append(allTimeRank.ToString());
        } else {
            text.Append("\n").Append(AllTimeRankLabel);
        }

        label.text = text.ToString();
    }

    // callbacks to handle rank data
    void OnAllTimeRank(long rank) {
        allTimeRank = rank;
        UpdateDisplay();
    }
    void OnDailyRank(long rank) {
        dailyRank = rank;
        UpdateDisplay();
    }
    void OnPersonalRank(long rank) {
        personalRank = rank;
        UpdateDisplay();
    }
}
