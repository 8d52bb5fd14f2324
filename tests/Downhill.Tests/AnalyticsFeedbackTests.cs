/*
 * Runs the booted game through GameHarness and checks what it leaves behind: lines added to
 * analytics.log, feedback reports under feedback/ in the data folder, and the messages in
 * game.Log. Remote settings are written as remotesettings.json before boot or before a profile
 * source is built, so they are in place when the game starts. Most tests either boot directly or
 * start a route run with RouteRunTests.Run. They then advance the game with Frames, press buttons
 * by object name with Click, and look objects up with FindActive. Event checks match substrings of
 * the form event=Name&priority=Level against the whole log, so a check holds wherever the line
 * falls.
 */
using System.IO;
using System.Reflection;
using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.UI.Screens;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Analytics events and their tracking profile, the feedback form and its server, and the overlays
/// (loading, update notifier with its link prompt, Stomt widget) as the booted game runs them.
/// </summary>
public class AnalyticsFeedbackTests
{
	/// <summary>
	/// Returns the whole log as one string, or an empty string when nothing has been logged yet, so
	/// a missing file makes a Contains check fail instead of throwing.
	/// </summary>
	internal static string AnalyticsLog(GameHarness game)
	{
		string path = Path.Combine(game.DataPath, "analytics.log");
		return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
	}

	/// <summary>
	/// Passing null writes no remote settings file. Both the file and the analytics flag are set
	/// before Boot, so the game starts with them.
	/// </summary>
	private static GameHarness BootWithAnalytics(string remoteSettings = null)
	{
		var game = new GameHarness();
		if (remoteSettings != null)
		{
			File.WriteAllText(Path.Combine(game.DataPath, "remotesettings.json"), remoteSettings);
		}
		GameConfig.ActiveConfig.gameAnalyticsEnabled = true;
		return game.Boot();
	}

	[Fact]
	public void ScreenOpenedAtBootIsRecordedByTheAnalyticsService()
	{
		using (GameHarness game = BootWithAnalytics())
		{
			string log = AnalyticsLog(game);
			// Opening MainMenuScreen at boot is logged as a UiEvent, and its EventName parameter
			// carries the screen's name.
			Assert.Contains("event=UiEvent&priority=Full", log);
			Assert.Contains("EventName=MainMenuScreen", log);
		}
	}

	[Fact]
	public void FinishingEachSectionOfARouteRunRecordsItsRunEnd()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			run.Game.Frames(60);
			// The trailing & in the next check stops testmtn_r1_000 from also matching a longer
			// track name that begins the same way.
			run.Enter(1);
			string log = AnalyticsLog(run.Game);
			Assert.Contains("event=TrackingRunEnd&priority=Full", log);
			// The section just ended (the route's first) with its route.
			Assert.Contains("Location=testmtn_r1&TrackName=testmtn_r1_000&", log);
			// NextSectionButton moves the run on to section 001, and Enter(2) ends it, which adds
			// a second TrackingRunEnd line with the new track name.
			run.Game.Click("NextSectionButton");
			run.Enter(2);
			Assert.Contains("Location=testmtn_r1&TrackName=testmtn_r1_001&", AnalyticsLog(run.Game));
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void RemoteProfileThatSwitchesTheUiGroupOffStopsUiEventsOnly()
	{
		// Remote profile Gameplay (2): UI None, Finish Full.
		using (GameHarness game = BootWithAnalytics("{\"analyticsTrackingProfile_GameAnalytics\": 2}"))
		{
			// Sends one event from each group: TrackEvent is logged as a UiEvent and the strafe
			// toggle as TrackingStrafeToggled. Two frames pass before the log is read.
			AnalyticsManager.TrackEvent("Open Link");
			EventBus.Trigger(GameEvent.StrafeToggled);
			game.Frames(2);
			string log = AnalyticsLog(game);
			// Under Gameplay the Ui group is None, so even the Open Link event is not written,
			// while the strafe event keeps priority Full.
			Assert.DoesNotContain("UiEvent", log);
			Assert.Contains("event=TrackingStrafeToggled&priority=Full", log);
			Assert.Contains("Applying remote TrackingProfile: Gameplay", game.Log);
		}
	}

	[Fact]
	public void RemoteSettingsDisableSectionsAndUnknownModesFallBackToNormal()
	{
		using (GameHarness game = new GameHarness())
		{
			// Profile 7 is not a known mode, so it falls back to Normal (Ui Full, PlayerPath
			// None). A section set to false is listed as disabled; one set to true is not.
			File.WriteAllText(Path.Combine(game.DataPath, "remotesettings.json"), "{\"analyticsTrackingProfile_GameAnalytics\": 7, \"sectionAnalytics_A_001\": false, \"sectionAnalytics_A_002\": true}");
			var source = new RemoteTrackingProfileSource("GameAnalytics");
			game.Frames(1);
			Assert.Equal(new[] { "A_001" }, source.Profile.DisabledSections);
			Assert.Equal(Pelnevia.Downhill.Analytics.EventPriority.Full, source.Profile.GetGroupPriority(Pelnevia.Downhill.Analytics.EventPriorityGroup.Ui));
			Assert.Equal(Pelnevia.Downhill.Analytics.EventPriority.None, source.Profile.GetGroupPriority(Pelnevia.Downhill.Analytics.EventPriorityGroup.PlayerPath));
		}
	}

	[Fact]
	public void SinkSendsNothingWhenAnalyticsAreDisabledOrThePriorityIsNone()
	{
		using (GameHarness game = new GameHarness())
		{
			GameConfig.ActiveConfig.gameAnalyticsEnabled = true;
			var sink = new Pelnevia.Framework.Analytics.AnalyticsCollection.DefaultAnalyticsSink();
			sink.SetParameter(Pelnevia.Framework.Analytics.ParameterNames.EventName, "Dropped");
			// Of the three sends, only the Low one is written. The None one is dropped even though
			// analytics are on, and the later Full one is dropped because the flag is off by then.
			sink.SendEvent(Pelnevia.Framework.Analytics.EventNames.UiEvent, Pelnevia.Downhill.Analytics.EventPriority.None);
			sink.SendEvent(Pelnevia.Framework.Analytics.EventNames.PlayerReset, Pelnevia.Downhill.Analytics.EventPriority.Low);
			GameConfig.ActiveConfig.gameAnalyticsEnabled = false;
			new Pelnevia.Framework.Analytics.AnalyticsCollection.DefaultAnalyticsSink().SendEvent(Pelnevia.Framework.Analytics.EventNames.UiEvent, Pelnevia.Downhill.Analytics.EventPriority.Full);
			game.Frames(2);
			// Trim removes the final newline, so one written event splits into exactly one
			// element.
			string[] lines = AnalyticsLog(game).Trim().Split('\n');
			Assert.Single(lines);
			// The parameter staged for the dropped event went with it.
			Assert.Contains("event=PlayerReset&priority=Low", lines[0]);
			Assert.DoesNotContain("Dropped", lines[0]);
		}
	}

	[Fact]
	public void FeedbackSentDuringARunLandsOnTheServerWithDescriptionAndSystemInfo()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			GameHarness game = run.Game;
			game.Click("FeedbackOpenButton", 5);
			// The elapsed run time when the form opens, compared later to show that it stands
			// while the form is open and moves on once it closes.
			float openedAt = GameTime.GetElapsedTime();
			Assert.NotNull(GameHarness.FindActive("FeedbackSendButton"));
			Assert.Contains("Version", GameHarness.FindActive("Version").GetComponent<TextMeshProUGUI>().text);

			// Sets the text directly on the input field instead of typing it.
			GameHarness.FindActive("Description").GetComponent<TMP_InputField>().text = "Bike falls through the bridge";
			game.Click("FeedbackSendButton", 10);

			string report = File.ReadAllText(Path.Combine(game.DataPath, "feedback", "report-1.txt"));
			Assert.Contains("description: Bike falls through the bridge", report);
			// Only the first line of GetSystemInfo(true) is matched against the report.
			Assert.Contains("systemInfo: " + SystemInfoProvider.GetSystemInfo(true).Split('\n')[0], report);
			Assert.Contains("FeedbackService: Submitting FeedbackMessage successfully", game.Log);
			// A second Send before the form closes sends nothing.
			game.Click("FeedbackSendButton", 10);
			Assert.False(File.Exists(Path.Combine(game.DataPath, "feedback", "report-2.txt")));

			// The run's time stands while the form is open. The form closes 2 s after the upload, and
			// the time goes on.
			Assert.Equal(openedAt, GameTime.GetElapsedTime());
			game.Frames(150);
			Assert.Null(GameHarness.FindActive("FeedbackSendButton"));
			Assert.NotNull(GameHarness.FindActive("FeedbackOpenButton"));
			Assert.True(GameTime.GetElapsedTime() > openedAt);
		}
	}

	[Fact]
	public void FeedbackFormShowsTheOfflineTextWhenTheServerCannotBeReached()
	{
		using (GameHarness game = new GameHarness())
		{
			FeedbackReporter prefab = Resources.Load<FeedbackReporter>("GUI/Overlays/FeedbackUI");
			// Patches the prefab before Boot, so the overlay created from it uses an address that
			// never answers.
			typeof(FeedbackReporter).GetField("m_url", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(prefab, "http://nowhere.example/feedbackAPI/report.php");
			game.Boot();

			game.Click("FeedbackOpenButton", 5);
			Assert.NotNull(GameHarness.FindActive("OfflineText"));
			Assert.Null(GameHarness.FindActive("FeedbackSendButton"));
			// The warning goes away after its 3 s.
			game.Frames(200);
			Assert.Null(GameHarness.FindActive("OfflineText"));
		}
	}

	[Fact]
	public void StomtWidgetOpensWithTheGameStateAttached()
	{
		using (GameHarness game = new GameHarness().Boot())
		{
			// The panel hidden and shown again still answers the widget's opening once.
			GameObject panel = Object.FindObjectOfType<FeedbackPanel>().gameObject;
			panel.SetActive(false);
			panel.SetActive(true);
			int opened = 0;
			EventBus.AddListener(GameEvent.FeedbackWidgetOpened, () => opened++);
			game.Click("StomtOpenButton", 2);
			var popup = Object.FindObjectOfType<Stomt.StomtPopup>();
			Assert.True(popup.IsWidgetShown);
			Assert.Equal(1, opened);
			Assert.Null(GameHarness.FindActive("StomtOpenButton"));
			Assert.True(popup.GetComponent<Stomt.StomtAPI>().CustomKeyValuePairs.ContainsKey("gameState"));
		}
	}

	[Fact]
	public void LoadingOverlayStaysUntilTheOutermostLoadEndsThenFades()
	{
		using (GameHarness game = new GameHarness().Boot())
		{
			// A route load: GameFlowManager's load start and "route loaded", nested in a second load.
			EventBus.Trigger(GameEvent.Action_Load_ScoreScreen);
			EventBus.Trigger(GameEvent.LoadingStarted);
			game.Frames(2);
			CanvasGroup group = Object.FindObjectOfType<LoadingScreenOverlay>().GetComponent<CanvasGroup>();
			Assert.Equal(1f, group.alpha);
			// A second load event arrives while the first is still open. Even 700 frames later the
			// overlay stays fully opaque, because the outer load has not finished.
			EventBus.Trigger(GameEvent.Action_Load_EndOfDay);
			game.Frames(700);
			Assert.Equal(1f, group.alpha);
			EventBus.Trigger(GameEvent.LoadingFinished);
			// The fade-out starts 10 s after the end of the load.
			game.Frames(540);
			// At 540 frames after LoadingFinished the overlay is still opaque; 200 frames more and
			// it has faded to 0.
			Assert.Equal(1f, group.alpha);
			game.Frames(200);
			Assert.Equal(0f, group.alpha);
		}
	}

	[Fact]
	public void UpdateNotifierShowsTheNewsAfterFiveSecondsAndItsLinkOpens()
	{
		using (GameHarness game = new GameHarness())
		{
			File.WriteAllText(Path.Combine(game.DataPath, "news.txt"), "Version 0.2 is out: new mountain!");
			// Right after boot the news is not shown yet; it appears 120 frames later.
			game.Boot(240);
			Assert.Null(GameHarness.FindActive("NewsText"));

			game.Frames(120);
			Assert.Equal("Version 0.2 is out: new mountain!", GameHarness.FindActive("NewsText").GetComponent<TextMeshProUGUI>().text);

			// The link prompt fades in 5 s after the notifier and opens the build's link.
			game.Frames(300);
			Assert.True(Object.FindObjectOfType<LinkPrompt>().GetComponent<Animator>().GetBool("FadeIn"));
			// The button opens BuildInfo's link, which is recorded in Application.LastOpenedUrl,
			// and then is no longer active.
			game.Click("UpdateLinkButton", 1);
			Assert.Equal(BuildInfo.GetLinkUrl(), Application.LastOpenedUrl);
			Assert.Null(GameHarness.FindActive("UpdateLinkButton"));
		}
	}

	[Fact]
	public void UpdateNotifierStaysEmptyWithoutNews()
	{
		using (GameHarness game = new GameHarness().Boot(400))
		{
			// Without news.txt, the link prompt still exists but NewsText never appears, even with
			// the longer boot.
			Assert.NotNull(Object.FindObjectOfType<LinkPrompt>());
			Assert.Null(GameHarness.FindActive("NewsText"));
		}
	}
}
