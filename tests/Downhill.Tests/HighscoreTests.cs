/*
 * Drives the running game through GameHarness while extra rider accounts post times to the social
 * backend, then checks what SplitTimer, the labels and the screens show and what the backend keeps
 * in its social.json data file. Start boots and waits for sign-in, and Rider makes a second
 * backend client with its own profile and display name. Post submits a time in milliseconds, and
 * Age rewinds a rider's timestamps so those scores stop counting as today's. Stored reads the data
 * file directly. Run opens the route, submits each section time in order, then closes it. Rider
 * scores are posted before the player's runs so that ranks and grades count them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.UI.Screens;
using Pelnevia.Framework.Data.Highscores;
using Pelnevia.Framework.EventSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Section times, best times and ranks through the social backend stand-in: SplitTimer driven as
/// the route run drives it, the checkpoint labels, the result screen and the highscore screen.
/// </summary>
public class HighscoreTests
{
	/// <summary>
	/// Each board key is built from this route plus a section index; index -1 is the route total,
	/// as the stored 42000 = 30 s + 12 s shows.
	/// </summary>
	private const string Route = "T1_01";

	/// <summary>The credentials another rider's game keeps.</summary>
	private sealed class OtherProfile : IPlayerProfileData
	{
		/// <summary>
		/// Both start null, so each rider's client keeps credentials apart from the game's own
		/// profile.
		/// </summary>
		public string UserID { get; set; }
		public string Password { get; set; }
		public void ClearCredentials()
		{
			UserID = null;
			Password = null;
		}
	}

	/// <summary>Boots a fresh game (settings and profile forgotten) and waits for the sign-in.</summary>
	private static GameHarness Start()
	{
		var h = new GameHarness().Boot();
		// Sign-in finishes over later frames, so RunUntil keeps advancing frames until the flag
		// turns true, or fails the assertion with this message.
		Assert.True(h.RunUntil(() => SocialService.Instance2.IsLoggedIn), "not signed in");
		return h;
	}

	/// <summary>Another rider's game: its own client of the backend, signed in with a new account.</summary>
	private static DefaultSocialService Rider(GameHarness h, string name)
	{
		// Uses the game's own social game id, so this rider's scores land on the boards the game
		// reads.
		var rider = new DefaultSocialService(GameConfig.ActiveConfig.socialGameID, new OtherProfile());
		bool done = false;
		// The callback sets done only on success, so a failed call never satisfies RunUntil.
		rider.Authenticate(ok => done = ok);
		Assert.True(h.RunUntil(() => done));
		// Without this reset the next wait would pass at once on the old true.
		done = false;
		// Stores the display name that the highscore rows show, for example R10.
		rider.Upload(name, ok => done = ok);
		Assert.True(h.RunUntil(() => done));
		return rider;
	}

	private static void Post(GameHarness h, DefaultSocialService rider, int section, float seconds)
	{
		// A zero time means "no time", which lets Riders give a rider only a total or only a
		// section 0 time.
		if (seconds <= 0f)
		{
			return;
		}
		bool done = false;
		// The board gets milliseconds, so 20f is posted as 20000.
		rider.OpenSession(TrackRouteService.BuildRouteKey(Route, section), RequestMode.Default)
			.SubmitScore(TimeConversion.ToMilliseconds(seconds), 0, false, ok => done = ok);
		Assert.True(h.RunUntil(() => done));
	}

	/// <summary>Moves a rider's stored scores back by some days in the backend's data file.</summary>
	private static void Age(GameHarness h, DefaultSocialService rider, int days)
	{
		string path = Path.Combine(h.DataPath, "social.json");
		JsonNode store = JsonNode.Parse(File.ReadAllText(path));
		// Ages only this rider's entries, matched by the account id.
		string id = ((PlayerAccount)rider.CurrentUser).GetUserId();
		foreach (var game in store["Games"].AsObject())
		{
			foreach (var board in game.Value["Boards"].AsObject())
			{
				foreach (JsonNode score in board.Value.AsArray().Where(s => (string)s["PlayerId"] == id))
				{
					// Timestamps are in milliseconds, so 2 days moves a score back by 172800000
					// and takes it out of the daily grading and ranks.
					score["Timestamp"] = (long)score["Timestamp"] - days * 86400000L;
				}
			}
		}
		File.WriteAllText(path, store.ToJsonString());
	}

	/// <summary>The scores the backend has stored on a board, in the order they came.</summary>
	internal static long[] Stored(GameHarness h, int section, string route = Route)
	{
		JsonNode store = JsonNode.Parse(File.ReadAllText(Path.Combine(h.DataPath, "social.json")));
		// Single throws unless the store holds exactly one game.
		JsonNode game = store["Games"].AsObject().Single().Value;
		JsonNode board = game["Boards"][TrackRouteService.BuildRouteKey(route, section)];
		// A board nobody posted to gives an empty array; otherwise the array keeps every
		// submission in arrival order, not only the best.
		return board == null ? new long[0] : board.AsArray().Select(s => (long)s["Value"]).ToArray();
	}

	/// <summary>One run of the selected route as the run drives the timer: open, section ends, close.</summary>
	private static SplitTimer Run(GameHarness h, params float[] sectionSeconds)
	{
		TrackRouteService.OpenCurrentRoute();
		// Gives the opened route a few frames before its controller is read.
		h.Frames(3);
		SplitTimer timer = TrackRouteService.ActiveController;
		for (int i = 0; i < sectionSeconds.Length; i++)
		{
			// Index i is the section, so Run(h, 30f, 40f) means section 0 in 30 s and section 1 in
			// 40 s, a total of 70 s.
			timer.SubmitSectionTime(i, sectionSeconds[i]);
		}
		TrackRouteService.CloseRoute();
		// Closing submits the total; these frames let that upload finish before Stored or Board
		// read it.
		h.Frames(3);
		return timer;
	}

	/// <summary>The board's first 50 entries, in order.</summary>
	private static List<LeaderboardEntry> Board(GameHarness h, int section)
	{
		List<LeaderboardEntry> entries = null;
		// Asks for 50 entries starting at offset 0; the list arrives through the callback over
		// later frames.
		TrackRouteService.RequestSectionList(Route, section, 0, 50, list => entries = list);
		Assert.True(h.RunUntil(() => entries != null));
		return entries;
	}

	private static string OwnId => ((PlayerAccount)SocialService.Instance2.CurrentUser).GetUserId();

	private static TMPro.TextMeshPro Label<T>() where T : MonoBehaviour
	{
		// TextMeshPro is added before T, so T already finds its text component when it is added.
		var go = new GameObject(typeof(T).Name);
		go.AddComponent<TMPro.TextMeshPro>();
		go.AddComponent<T>();
		return go.GetComponent<TMPro.TextMeshPro>();
	}

	[Fact]
	public void TwoRunsOfASectionGiveAPersonalBestOnTheSecondAndTheLabelSaysSo()
	{
		using (GameHarness h = Start())
		{
			Assert.Contains("User Rider 1 authenticated.", h.Log);
			Post(h, Rider(h, "Fast"), 0, 20f);
			TMPro.TextMeshPro text = Label<BestScoreLabel>();
			var label = text.GetComponent<BestScoreLabel>();

			// The first run sets personal bests of 30 s on section 0 and 70 s in total.
			Run(h, 30f, 40f);
			TrackRouteService.OpenCurrentRoute();
			h.Frames(3);
			// Show runs before the section time and ShowSectionResult after it, as during a ride.
			label.Show();
			TrackRouteService.ActiveController.SubmitSectionTime(0, 25f);
			label.ShowSectionResult();
			h.Frames(2);
			// 25 s beats the personal 30 s, so the label reads personal best with the time to two
			// decimals.
			Assert.Equal("<#ECAF50FF>personal best</color>\n25.00", text.text);
			TrackRouteService.ActiveController.SubmitSectionTime(1, 45f);
			TrackRouteService.CloseRoute();
			h.Frames(3);

			Assert.Contains("New highscore time for section 0: 25", h.Log);
			LeaderboardEntry own = Board(h, 0).Single(e => e.GetPlayerId() == OwnId);
			Assert.Equal(25000, own.GetScore());
			// Rank 2 because Fast's 20 s comes ahead of the player's 25 s.
			Assert.Equal(2, own.GetRank());
			Assert.Equal(70000, Board(h, -1).Single().GetScore());
			// The second run's total is again 25 + 45 = 70 s, no improvement, so the total board
			// still holds only the first 70000.
			Assert.Equal(new long[] { 70000 }, Stored(h, -1));
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void SectionTimesAreGradedAgainstTheAllTimeTheDailyAndThePersonalBest()
	{
		using (GameHarness h = Start())
		{
			// Old's 20 s is aged out of today, so the all-time best stays 20 s while the daily
			// best becomes Today's 26 s.
			DefaultSocialService old = Rider(h, "Old");
			Post(h, old, 0, 20f);
			Age(h, old, 2);
			Post(h, Rider(h, "Today"), 0, 26f);
			Run(h, 30f, 40f);

			TrackRouteService.OpenCurrentRoute();
			h.Frames(3);
			SplitTimer timer = TrackRouteService.ActiveController;
			var grades = new List<GripLevel>();
			foreach (float seconds in new[] { 31f, 28f, 22f, 19f })
			{
				timer.SubmitSectionTime(0, seconds);
				grades.Add(timer.GetResult());
			}

			// 31 misses the personal 30 (Off), 28 beats it but not the daily 26 (Low), 22 beats
			// the daily but not the all-time 20 (Medium), and 19 beats all three (High).
			Assert.Equal(new[] { GripLevel.Off, GripLevel.Low, GripLevel.Medium, GripLevel.High }, grades);
			Assert.Equal(19f, timer.GetLastSectionTime(), 3);
			// Times submitted in the still-open run leave the best section time at the earlier
			// run's 30 s.
			Assert.Equal(30f, timer.GetBestSectionTime(0), 3);

			// After a reset only the total slot has a query: a best time asked for section 1 is
			// answered once when the route opens again, though another request was answered before.
			int answers = 0;
			timer.ResetRun();
			timer.RequestSectionBestTime(1, t => answers++);
			timer.RequestSectionBestTime(0, t => { });
			TrackRouteService.OpenCurrentRoute();
			TrackRouteService.OpenCurrentRoute();
			Assert.Equal(1, answers);
		}
	}

	[Fact]
	public void ASectionTimeIsSubmittedOnlyWhenItImprovesWithinTheRunAndTheTotalOnlyOnAPersonalBest()
	{
		using (GameHarness h = Start())
		{
			TrackRouteService.OpenCurrentRoute();
			h.Frames(3);
			SplitTimer timer = TrackRouteService.ActiveController;
			timer.SubmitSectionTime(0, 30f);
			// 32 s does not improve on this run's 30 s, so only 30000 reaches section 0.
			timer.SubmitSectionTime(0, 32f);
			timer.SubmitSectionTime(1, 12f);
			TrackRouteService.CloseRoute();
			h.Frames(3);
			Assert.Equal(new long[] { 30000 }, Stored(h, 0));
			// The total takes the section's better 30 s, not the later 32 s: 30 + 12 = 42 s.
			Assert.Equal(new long[] { 42000 }, Stored(h, -1));

			Run(h, 31f, 12f);
			// The timer taken in the first run still follows the later run: 31 + 12 = 43 s, with
			// the best staying at 42 s.
			Assert.Equal(43f, timer.GetCurrentRunTime(), 3);
			Assert.Equal(42f, timer.GetBestRunTime(), 3);
			// 43 s is no personal best, so the total board gains nothing, yet section 0 still gets
			// 31000 as that run's first time.
			Assert.Equal(new long[] { 42000 }, Stored(h, -1));
			Run(h, 29f, 12f);
			// 29 + 12 = 41 s beats 42 s, so this total is submitted.
			Assert.Equal(new long[] { 42000, 41000 }, Stored(h, -1));
			Assert.Equal(new long[] { 30000, 31000, 29000 }, Stored(h, 0));
		}
	}

	[Fact]
	public void RanksAskedDuringTheRunAreAnsweredWhenTheRouteClosesWithOrWithoutANewBest()
	{
		using (GameHarness h = Start())
		{
			DefaultSocialService old = Rider(h, "Old");
			bool posted = false;
			// Old gets only a 60 s route total, with no section times.
			old.OpenSession(TrackRouteService.BuildRouteKey(Route, -1), RequestMode.Default).SubmitScore(60000, 0, false, ok => posted = ok);
			Assert.True(h.RunUntil(() => posted));
			Age(h, old, 2);
			TMPro.TextMeshPro text = Label<RankedTimeDisplay>();

			foreach (float first in new[] { 30f, 35f })
			{
				TrackRouteService.OpenCurrentRoute();
				h.Frames(3);
				TrackRouteService.ActiveController.SubmitSectionTime(0, first);
				TrackRouteService.ActiveController.SubmitSectionTime(1, 40f);
				// The ranks are asked for before the route closes; the label fills in only after
				// CloseRoute and the frames that follow.
				text.GetComponent<RankedTimeDisplay>().ShowSectionResult();
				h.Frames(3);
				TrackRouteService.CloseRoute();
				h.Frames(5);
				if (first == 30f)
				{
					// 70 s is a daily best and daily rank 1, since Old's 60 s was aged, but
					// all-time rank 2 behind that 60 s.
					Assert.Equal("<#ECAF50FF>new daily best</color>\n01:10.00\ndaily rank: 1\nalltime rank: 2", text.text);
				}
			}
			// The second pass, 35 + 40 = 75 s, is no best: daily rank 2 behind the player's own 70
			// s, and all-time rank 3.
			Assert.Equal("01:15.00\ndaily rank: 2\nalltime rank: 3", text.text);
		}
	}

	/// <summary>Other riders, each with a route total and a section 0 time (0: none).</summary>
	private static void Riders(GameHarness h, params (string name, float total, float section0)[] riders)
	{
		foreach (var r in riders)
		{
			DefaultSocialService rider = Rider(h, r.name);
			Post(h, rider, -1, r.total);
			Post(h, rider, 0, r.section0);
		}
	}

	private static string Text(string path)
	{
		// Paths are relative to the active ResultScreen, for example RankPanels/AllTime/Rank.
		Transform t = GameHarness.FindActive<ResultScreen>().transform.Find(path);
		return t.GetComponent<TMPro.TextMeshProUGUI>().text;
	}

	[Fact]
	public void TheResultScreenShowsTimesDeltasRanksAndTopPercentOfTheSelectedBoard()
	{
		using (GameHarness h = Start())
		{
			// Total board: A 60, B 80, C 90, D 100. Section 0: A at 25 s; the S riders below add
			// eight more section 0 times from 35 to 42 s.
			Riders(h, ("A", 60f, 25f), ("B", 80f, 0f), ("C", 90f, 0f), ("D", 100f, 0f));
			for (int i = 0; i < 8; i++)
			{
				Riders(h, ("S" + i, 0f, 35f + i));
			}
			Run(h, 30f, 40f);
			Run(h, 28f, 38f);

			EventBus.Trigger(EventType_ScreenState.ResultScreen);
			h.Frames(30);
			LeaderboardSectionEntry[] rows = GameHarness.FindActive<ResultScreen>().GetComponentsInChildren<LeaderboardSectionEntry>();
			// The 66 s total shows as minutes and seconds; the sections show seconds only.
			Assert.Equal(new[] { "1:06.00", "28.00", "38.00" }, rows.Take(3).Select(r => r.transform.Find("Value").GetComponent<TMPro.TextMeshProUGUI>().text));
			// Section 0 went from 30 s to 28 s, a change of -2.00.
			Assert.Equal("-2.00", rows[1].transform.Find("ImprovementTime").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Equal("2", Text("RankPanels/AllTime/Rank"));
			// The player's 66 s is second of five totals (A, player, B, C, D), and 2 of 5 is 40%.
			Assert.Equal("Top 40%", Text("RankPanels/AllTime/TopPercentage"));

			EventBus.Trigger(InputAction2.NavUp);
			h.Frames(30);
			Assert.Equal("2", Text("RankPanels/AllTime/Rank"));
			// NavUp selects the section 0 board: rank 2 of ten riders (A, the player and S0 to
			// S7), and 2 of 10 is 20%.
			Assert.Equal("Top 20%", Text("RankPanels/AllTime/TopPercentage"));

			GameHarness.FindActive<ResultScreen>().OnToggleSortMode();
			h.Frames(30);
			// After the toggle the rows show ranks instead of times: total 2, section 0 2, section
			// 1 1, since only the player has a section 1 time.
			Assert.Equal(new[] { "2", "2", "1" }, rows.Take(3).Select(r => r.transform.Find("Value").GetComponent<TMPro.TextMeshProUGUI>().text));
			h.AssertNoErrors();
		}
	}

	/// <summary>Opens the highscore screen as the game does after a run: time paused first.</summary>
	private static HighscoreScreen OpenHighscores(GameHarness h)
	{
		GameTime.Pause();
		EventBus.Trigger(EventType_ScreenState.HighscoreScreen);
		// The screen opens over many frames, so it is read only after waiting.
		h.Frames(90);
		return GameHarness.FindActive<HighscoreScreen>();
	}

	/// <summary>The visible rows as "rank name time".</summary>
	private static string[] Rows(HighscoreScreen screen)
	{
		return screen.GetComponentsInChildren<HighscoreRow>().Select(r => string.Join(" ", new[] { "Rank", "PlayerName", "Time" }
			.Select(n => r.transform.Find(n).GetComponent<TMPro.TextMeshProUGUI>().text))).ToArray();
	}

	[Fact]
	public void TheHighscoreScreenPagesTheEntriesInTimeOrderAndOpensOnThePlayersPage()
	{
		using (GameHarness h = Start())
		{
			for (int i = 10; i >= 0; i--)
			{
				// R10 to R0 get totals from 60 s down to 50 s, so R0 ranks first and the player's
				// 70 s comes 12th.
				Riders(h, ("R" + i, 50f + i, 0f));
			}
			Run(h, 30f, 40f);

			HighscoreScreen screen = OpenHighscores(h);
			// The screen opens on the player's page; with ten rows to a page, that is the page
			// holding ranks 11 and 12.
			Assert.Equal(new[] { "11 R10 1:00.00", "12 Rider 1 1:10.00" }, Rows(screen));
			HighscoreRow own = screen.GetComponentsInChildren<HighscoreRow>()[1];
			Assert.Equal(new Color(0.913f, 0.675f, 0.314f, 1), own.transform.Find("Time").GetComponent<TMPro.TextMeshProUGUI>().color);

			h.Click("PreviousPageButton", 60);
			// For i = 0 the row reads "1 R0 50.00", and for i = 9 it reads "10 R9 59.00".
			Assert.Equal(Enumerable.Range(0, 10).Select(i => (i + 1) + " R" + i + " " + (50 + i) + ".00"), Rows(screen));
			h.Click("NextSectionButton", 60);
			// The next board is section 0, where only the player has a time.
			Assert.Equal(new[] { "1 Rider 1 30.00" }, Rows(screen));

			Assert.Null(GameHarness.FindActive("NameInput"));
			h.Frames(300);
			// The name input appears only after the screen has stayed open for a while.
			Assert.NotNull(GameHarness.FindActive("NameInput"));
			h.Click("CloseNameButton");

			// The next route has one section and no entries: its section 1 is shown, the rows are
			// hidden and the page display says so.
			h.Click("NextSectionButton", 60);
			// Overwrites a serialized field of the next route's data before switching to it.
			JsonUtility.FromJsonOverwrite("{\"m_sectionCountInclLast\": 2}", MountainManager.GetMountainAt(0).GetTrackRoute(1));
			h.Click("NextRouteButton", 60);
			Assert.Equal("Section 1", GameHarness.FindActive("SectionDisplay").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.All(screen.GetComponentsInChildren<HighscoreRow>(), r => Assert.Equal(0f, r.GetComponent<CanvasGroup>().alpha));
			Assert.Equal("Page 0/0", GameHarness.FindActive("PageDisplay").GetComponent<TMPro.TextMeshProUGUI>().text);
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void AChangedNameAndAValidEmailAreStoredAndAnInvalidEmailIsNot()
	{
		using (GameHarness h = Start())
		{
			// The config is shared by every test, so finally switches showcase mode back off even
			// when an assertion fails.
			GameConfig.ActiveConfig.highscoreScreenShowcaseMode = true;
			try
			{
				HighscoreScreen screen = OpenHighscores(h);
				// The name is applied three times, each time with a different address.
				foreach (string email in new[] { "first.last@example.com", "no-at-sign.example", "x@mail" })
				{
					h.Click("EnterNameButton");
					GameHarness.FindActive("Name").GetComponent<TMPro.TMP_InputField>().text = "Speedy";
					GameHarness.FindActive("Email").GetComponent<TMPro.TMP_InputField>().text = email;
					h.Click("ApplyNameButton");
				}
			}
			finally
			{
				GameConfig.ActiveConfig.highscoreScreenShowcaseMode = false;
			}

			JsonNode account = JsonNode.Parse(File.ReadAllText(Path.Combine(h.DataPath, "social.json")))["Games"].AsObject().Single().Value["Accounts"][OwnId];
			Assert.Equal("Speedy", (string)account["DisplayName"]);
			// Neither later address replaces the first one, so the account keeps the valid
			// address.
			Assert.Equal("first.last@example.com", (string)account["Identities"]["Email"]);
			string[] backup = File.ReadAllLines(Path.Combine(h.DataPath, "emailBackup.csv"));
			// The backup file gets one line for each stored address, so the two rejected ones add
			// nothing.
			Assert.Single(backup);
			Assert.EndsWith(": first.last@example.com", backup[0]);
			h.AssertNoErrors();
		}
	}
}
