/*
 * Drives one downhill run from the menu to scene unload through event-bus callbacks. A
 * score-received event calls LoadLevel, which unregisters itself and asks the SceneLoader to load
 * the selected mountain's route scene. OnRouteLoaded stores the route and places the players and
 * camera, then OnSceneLoaded registers the in-run listeners and calls StartRun. During the run,
 * handlers add and remove each other's listeners, so retry, continue and result-edit handling swap
 * in and out as screens change. The play-finished event removes the run listeners and unloads the
 * scene, and OnSceneUnloaded registers LoadLevel again so the next score starts a new run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Pelnevia.Framework.EventSystem;
using Pelnevia.Downhill;
using Pelnevia.Downhill.Config;

public class GameFlowManager : Singleton<GameFlowManager>
{
	/// <summary>
	/// Becomes true only when resume is pressed after a run starts, and false again on return to
	/// the main menu; IsReady reads it.
	/// </summary>
	private bool isPlaying;

	/// <summary>
	/// Cleared when a level loads and set when a section time is submitted in OnBackPressed;
	/// OnPlayFinished reads it to decide on the delayed social sign-out.
	/// </summary>
	private bool runCompleted;

	/// <summary>
	/// Player IDs without duplicates; LoadLevel hands this list to PlayerManager as the active
	/// players.
	/// </summary>
	private List<int> joinedPlayers;
	/// <summary>
	/// Replaced by a fresh instance on every scene load, so its statistics cover one loaded route.
	/// </summary>
	private RunningStatistics progress;
	private SceneLoader sceneLoader;

	/// <summary>
	/// Set in OnRouteLoaded; the in-run handlers all read it, so they rely on a route scene having
	/// loaded first.
	/// </summary>
	private TrackRoute currentRoute;

	/// <summary>
	/// Remembers whether game time was running when abort was pressed, so cancelling restores that
	/// state instead of always resuming.
	/// </summary>
	private bool wasTimeRunning;

	// Public --------------------------------------------------------------------------------------

	public static TrackRoute CurrentRun
	{
		get { return Instance.currentRoute; }
	}

	/// <summary>
	/// Join player with given ID
	/// </summary>
	/// <param name="playerId">ID of the player.</param>
	public static void AddPlayer(int playerId)
	{
		Instance.SetPlayerJoined(playerId, true);
	}

	/// <summary>
	/// Remove player with given ID
	/// </summary>
	/// <param name="playerId">ID of the player.</param>
	public static void RemovePlayer(int playerId)
	{
		Instance.SetPlayerJoined(playerId, false);
	}

	public static RunningStatistics Progress
	{
		get { return Instance.progress; }
	}

	/// <summary>
	/// Game is playing.
	/// </summary>
	public static bool IsReady
	{
		get { return Instance.isPlaying; }
	}

	// Private -------------------------------------------------------------------------------------

	/// <summary>
	/// Join/Remove player with given ID
	/// </summary>
	/// <param name="playerId">ID of the player.</param>
	/// <param name="join">Join if true, unjoin if false.</param>
	private void SetPlayerJoined(int playerId, bool join)
	{
		// Joining or leaving twice has no effect and logs nothing; only a change in membership is
		// logged.
		if (join)
		{
			if (!joinedPlayers.Contains(playerId))
			{
				Logger.Log("Player " + playerId + " joined!");
				joinedPlayers.Add(playerId);
			}
		}
		else
		{
			if (joinedPlayers.Contains(playerId))
			{
				Logger.Log("Player " + playerId + " left!");
				joinedPlayers.Remove(playerId);
			}
		}
	}

	protected override void Initialize()
	{
		// The list has to exist before AddPlayer(0) below, because joining goes through
		// SetPlayerJoined.
		joinedPlayers = new List<int>();
		// LoadLevel removes this listener and OnSceneUnloaded adds it back, so one scene loads per
		// cycle of score event and unload.
		EventBus.AddListener(ActorEventId.Game_ScoreReceived, LoadLevel);
		isPlaying = false;

		AddPlayer(0);

		sceneLoader = this.GetComponent<SceneLoader>(true);
		// With this config flag set, a sign-out is requested through GameTime.Delay with a delay
		// of 2; the callback only logs the outcome.
		if (GameConfig.ActiveConfig.socialAPICreateNewPlayerOnReset)
		{
			GameTime.Delay(() =>
			{
				SocialService.Instance2.SignOut((success) =>
				{
					Logger.Log(LogLevel.Info, success ? "Created new player!" : "Failed to create new player!");
				});
			}, 2);
		}
	}

	private void OnPlayFinished()
	{
		// The same delayed sign-out as at start, but only after a run in which a section time was
		// submitted.
		if (GameConfig.ActiveConfig.socialAPICreateNewPlayerOnReset && runCompleted)
		{
			GameTime.Delay(() =>
			{
				SocialService.Instance2.SignOut((success) =>
				{
					Logger.Log(LogLevel.Info, success ? "Created new player!" : "Failed to create new player!");
				});
			}, 2);
		}

		EventBus.RemoveListener(ActorEventId.Game_PlayFinished, OnPlayFinished);
		currentRoute.StopRoute();

		// Clean-up
		EventBus.RemoveListener(ActorEventId.Game_PlayFinished, OnPlayFinished);
		EventBus.RemoveListener(GameEvent.UI_Menu_PausePressed, OnPausePressed);
		EventBus.RemoveListener(GameEvent.UI_Menu_BackPressed, OnBackPressed);
		EventBus.RemoveListener(ArrowEventKind.UI_Menu_ApplyPressed, OnApplyPressed);
		EventBus.RemoveListener(FeedbackEvent.UI_Menu_AbortPressed, OnAbortPressed);
		EventBus.RemoveListener(ArrowEventKind.UI_Menu_RetryPressed, OnRetryPressed);
		EventBus.RemoveListener(ArrowEventKind.UI_Menu_EditResultOpened, OnEditResultOpened);
		EventBus.RemoveListener(GameEvent.UI_Menu_ResumePressed, OnResumePressed);
		EventBus.RemoveListener(FeedbackEvent.UI_Menu_AbortCancelPressed, OnAbortCancelPressed);
		EventBus.RemoveListener(ArrowEventKind.RESTART_SECTION, OnRetrySection);
		EventBus.RemoveListener(ArrowEventKind.RESTART_SECTION, OnRestartSection);

		// Time is paused and players cleared before the unload; the unload callback re-enables
		// level loading.
		GameTime.Pause();
		PlayerManager.ClearActivePlayers();
		sceneLoader.UnloadScene(OnSceneUnloaded);
	}

	private void OnSceneUnloaded()
	{
		EventBus.AddListener(ActorEventId.Game_ScoreReceived, LoadLevel);
		// Back at the menu with the route's light gone: SceneController applies the menu scene's light.
		EventBus.Trigger((ArrowEventKind)4250);
	}

	/// <summary>
	/// Initializes the level.
	/// </summary>
	private void LoadLevel()
	{
		// Unsubscribing first keeps a repeated score event from loading a second scene while this
		// one loads.
		EventBus.RemoveListener(ActorEventId.Game_ScoreReceived, LoadLevel);
		EventBus.Trigger(GameEvent.Action_Load_ScoreScreen);

		PlayerManager.SetActivePlayers(joinedPlayers);
		PlayerManager.FinishPlayers();

		// 1
		string sceneName = MountainManager.GetSelectedMountain().mountainSceneName;
		string routeId = MountainManager.GetSelectedTrackRoute().FullTrackRouteID;

		// Reset here so a completed flag from an earlier run cannot trigger the sign-out for this
		// one.
		runCompleted = false;
		sceneLoader.LoadRouteScene(sceneName, routeId, MountainManager.IsEnabled, OnRouteLoaded, OnSceneLoaded);
	}

	// 2
	private void OnRouteLoaded(TrackRoute route)
	{
		currentRoute = route;

		currentRoute.StartRoute();
		PlayerManager.ResetPlayers();
		PlayerManager.SnapPlayersToTransform(currentRoute.GetCurrentSection().SpawnPoint);

		ScreenManager2.PlayCamera.SetBlend(0, -1);
		ScreenManager2.PlayCamera.OnReset();
		ScreenManager2.PlayCamera.SetSmoothing(MountainManager.GetSelectedMountain().cameraHeading);

		EventBus.Trigger(GameEvent.Action_Load_EndOfDay);
	}

	// 3
	private void OnSceneLoaded()
	{
		sceneLoader.ResetComponents();

		TrackRouteService.OpenCurrentRoute();

		progress = new RunningStatistics();

		EventBus.AddListener(ActorEventId.Game_PlayFinished, OnPlayFinished);
		EventBus.AddListener(GameEvent.UI_Menu_PausePressed, OnPausePressed);
		EventBus.AddListener(GameEvent.UI_Menu_BackPressed, OnBackPressed);
		EventBus.AddListener(ArrowEventKind.UI_Menu_ApplyPressed, OnApplyPressed);
		EventBus.AddListener(FeedbackEvent.UI_Menu_AbortPressed, OnAbortPressed);

		// Try to force the unloading of unused assets.
		Resources.UnloadUnusedAssets();

		// false marks a fresh start rather than a continue, which selects camera blend 0.
		StartRun(false);
	}

	private void StartRun(bool isContinue)
	{
		// Shared by the first start, section restarts, retries and continuing: it respawns players
		// at the current section, restarts the timer and re-registers the per-run listeners.
		PlayerManager.ResetPlayers();
		PlayerManager.SnapPlayersToTransform(currentRoute.GetCurrentSection().SpawnPoint);
		PlayerManager.TriggerPrimaryAction();

		GameTime.Resume();

		GameTime.ResetTimer();

		// Continuing after apply passes true and blends with 3; a fresh start or restart uses 0.
		ScreenManager2.PlayCamera.SetBlend(isContinue ? 3 : 0, -1);

		EventBus.Trigger(EventType_ScreenState.GameScreen);
		EventBus.Trigger(GameEvent.Action_Load_EndOfRun);

		EventBus.AddListener(GameEvent.UI_Menu_ResumePressed, OnResumePressed);
		EventBus.Trigger(GameEvent.Action_Load_RaceScreen);
		// Removing before adding keeps a single retry registration even though StartRun runs again
		// for every section.
		EventBus.RemoveListener(ArrowEventKind.UI_Menu_RetryPressed, OnRetryPressed);
		EventBus.AddListener(ArrowEventKind.UI_Menu_RetryPressed, OnRetryPressed);
		// During the ride a section restart (CheatController's keys) starts the current section again.
		EventBus.AddListener(ArrowEventKind.RESTART_SECTION, OnRestartSection);
	}

	private void OnRestartSection()
	{
		StartRun(false);
	}

	private void OnResumePressed()
	{
		// Resume works once per StartRun: the listener removes itself and StartRun adds it again.
		EventBus.RemoveListener(GameEvent.UI_Menu_ResumePressed, OnResumePressed);
		isPlaying = true;
		GameTime.StartTimer();
	}

	private void OnApplyPressed()
	{
		// Distance and crashes come from the first player's controller state; the time is the
		// section timer's elapsed time.
		ResultData rankingResult = PlayerManager.FirstPlayer.Controller.State as ResultData;
		progress.Add(GameTime.GetElapsedTime(), rankingResult.Distance, rankingResult.Crashes);

		// With the run moving on, a section-restart event must no longer step CurrentSection back.
		EventBus.RemoveListener(ArrowEventKind.RESTART_SECTION, OnRetrySection);
		ContinueWithNextSection();
	}

	private void ContinueWithNextSection()
	{
		// The timer is reset before the route moves on, then StartRun(true) spawns players at the
		// new section.
		GameTime.ResetTimer();
		currentRoute.ActivateNextSection();
		StartRun(true);
	}

	private void ReturnToMainMenu()
	{
		isPlaying = false;
		GameTime.StopTimer();
		EventBus.Trigger(GameEvent.Action_Load_MainMenu);
	}

	/// <summary>
	/// Abort run and leave.
	/// </summary>
	private void OnPausePressed()
	{
		ResultData rankingResult = PlayerManager.FirstPlayer.Controller.State as ResultData;
		// Records the section with AddWithExtra before the route service is reset and the main
		// menu is loaded.
		progress.AddWithExtra(GameTime.GetElapsedTime(), rankingResult.Distance, rankingResult.Crashes);

		TrackRouteService.Reset();
		EventBus.Trigger(GameEvent.Action_Abort_Run);
		// The run is left, so no later screen exit may continue it with the next section.
		EventBus.RemoveListener(GameEvent.UI_Exit_OldScreen, ContinueWithNextSection);
		ReturnToMainMenu();
	}

	private void OnRetryPressed()
	{
		// Retry and continue stop responding, opening the result edit arms OnEditResultOpened, and
		// a section-restart event now retries the ended section instead of restarting.
		EventBus.RemoveListener(ArrowEventKind.UI_Menu_RetryPressed, OnRetryPressed);
		EventBus.RemoveListener(ArrowEventKind.UI_Menu_ContinuePressed, OnContinuePressed);
		EventBus.AddListener(ArrowEventKind.UI_Menu_EditResultOpened, OnEditResultOpened);
		EventBus.RemoveListener(ArrowEventKind.RESTART_SECTION, OnRestartSection);
		EventBus.AddListener(ArrowEventKind.RESTART_SECTION, OnRetrySection);
		GameTime.Pause();

		EventBus.Trigger(EventType_ScreenState.RetryScreen);
	}

	/// <summary>
	/// Retry on the retry screen: the section just ended is ridden again from its spawn point,
	/// timed against the bests known after the earlier try; the run keeps its times.
	/// </summary>
	private void OnRetrySection()
	{
		// Removed first so that one restart event retries only once.
		EventBus.RemoveListener(ArrowEventKind.RESTART_SECTION, OnRetrySection);
		// Steps back to the section just ended. For example, CurrentSection 3 becomes 2, best
		// times are requested for 2, and StartRun respawns players through GetCurrentSection.
		currentRoute.CurrentSection = currentRoute.CurrentSection - 1;
		TrackRouteService.ActiveController.RequestBestTimesAgain(currentRoute.CurrentSection);
		StartRun(false);
	}

	private void OnContinuePressed()
	{
		// Leaves the retry state the same way as OnRetryPressed, but then shows the result and a
		// highscore screen.
		EventBus.RemoveListener(ArrowEventKind.UI_Menu_RetryPressed, OnRetryPressed);
		EventBus.RemoveListener(ArrowEventKind.UI_Menu_ContinuePressed, OnContinuePressed);
		EventBus.AddListener(ArrowEventKind.UI_Menu_EditResultOpened, OnEditResultOpened);
		EventBus.Trigger(GameEvent.Action_Show_Result);
		GameTime.Pause();

		// Showcase mode opens its own highscore screen; OnBackPressed also fires continue
		// automatically in that mode.
		if (GameConfig.ActiveConfig.highscoreScreenShowcaseMode)
		{
			EventBus.Trigger(EventType_ScreenState.HighscoreShowcaseScreen);
		}
		else
		{
			EventBus.Trigger(EventType_ScreenState.HighscoreScreen);
		}
	}

	private void OnEditResultOpened()
	{
		// Returning from the result edit re-enables retry, and re-enables continue only if the
		// route is finished.
		EventBus.RemoveListener(ArrowEventKind.UI_Menu_EditResultOpened, OnEditResultOpened);
		EventBus.AddListener(ArrowEventKind.UI_Menu_RetryPressed, OnRetryPressed);

		UpdateContinueListener();
		GameTime.Resume();

		EventBus.Trigger(EventType_ScreenState.GameScreen);
		EventBus.Trigger(GameEvent.Audio_UI);
	}

	private void UpdateContinueListener()
	{
		// Continue is offered only once the route is finished; otherwise its listener is removed.
		if (currentRoute.IsFinished)
		{
			EventBus.AddListener(ArrowEventKind.UI_Menu_ContinuePressed, OnContinuePressed);
		}
		else
		{
			EventBus.RemoveListener(ArrowEventKind.UI_Menu_ContinuePressed, OnContinuePressed);
		}
	}

	private void OnAbortPressed()
	{
		EventBus.AddListener(FeedbackEvent.UI_Menu_AbortCancelPressed, OnAbortCancelPressed);
		// If abort is pressed while the retry screen has paused time, this is false and cancelling
		// leaves time paused.
		wasTimeRunning = GameTime.IsRunning();
		GameTime.Pause();
	}

	private void OnAbortCancelPressed()
	{
		EventBus.RemoveListener(FeedbackEvent.UI_Menu_AbortCancelPressed, OnAbortCancelPressed);
		if (wasTimeRunning)
		{
			GameTime.Resume();
		}
	}

	private void OnBackPressed()
	{
		// Read before any closing; the route is closed only when it was already finished.
		bool wasFinished = currentRoute.IsFinished;
		// CurrentSection is taken as one-based here. Section 1 gives index 0.
		int sectionIndex = currentRoute.CurrentSection - 1;

		runCompleted = true;
		// On the second section CurrentSection is 2, so the elapsed time is submitted for index 1.
		TrackRouteService.ActiveController.SubmitSectionTime(sectionIndex, GameTime.GetElapsedTime());

		ResultData rankingResult = PlayerManager.FirstPlayer.Controller.State as ResultData;
		progress.AddSample(GameTime.GetElapsedTime(), rankingResult.Distance, rankingResult.Crashes);

		AnalyticsManager.SendRunEnd();

		if (wasFinished)
		{
			UpdateContinueListener();
			TrackRouteService.CloseRoute();
		}

		// The timer restarts only after the time has been submitted and sampled, so those calls
		// see the section's elapsed time.
		GameTime.ResetTimer();
		GameTime.StartTimer();
		if (GameConfig.ActiveConfig.highscoreScreenShowcaseMode)
		{
			// In showcase mode, continue is triggered automatically after a delay of 2.
			GameTime.Delay(() =>
			{
				EventBus.Trigger(ArrowEventKind.UI_Menu_ContinuePressed);
			}, 2);
		}
	}
}
