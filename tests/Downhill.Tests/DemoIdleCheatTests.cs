using System.Linq;
using Pelnevia.Downhill;
using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.TrackElements.SceneManagement;
using Pelnevia.Downhill.UI.Screens;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Demo mode (one-minute demo), the idle timeout and the cheat keys, each switched on in the loaded
/// GameConfigSettings. A run uses a route scene of three spawn checkpoints (two sections and the
/// finish) on a ground box, built when the game loads the scene, as the scene would hold them.
/// </summary>
public class DemoIdleCheatTests
{
	private const string SceneName = "DemoTestScene";

	private sealed class Game : System.IDisposable
	{
		public readonly GameHarness Harness = new GameHarness();
		public TrackRoute Route;
		public Checkpoint[] Checkpoints;
		public int Boots;

		public Game()
		{
			SceneManager.sceneLoaded += OnSceneLoaded;
			Config.includedMountains = new[] { RouteRunTests.TestMountain("demomtn", SceneName) };
		}

		public GameConfigSettings Config => GameConfig.ActiveConfig;

		public Game Boot()
		{
			Harness.Boot();
			Boots++;
			return this;
		}

		/// <summary>Starts the selected route as the game menu's Start does and waits for the run.</summary>
		public Game StartRun()
		{
			GameFlowManager2.OpenOptions();
			Assert.True(Harness.RunUntil(() => GameFlowManager.IsReady && Route != null, 300), "run did not start");
			return this;
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			RouteRunTests.BuildMenuScene(scene);
			if (scene.buildIndex == 0 && mode == LoadSceneMode.Single)
			{
				// Scene 0 holds the object with GameBootstrapper.
				new GameObject("Main").AddComponent<GameBootstrapper>();
				Boots++;
			}
			else if (scene.name == SceneName)
			{
				Route = RouteRunTests.BuildRouteScene(scene, "demomtn", out Checkpoints);
			}
		}

		public void Dispose()
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
			Harness.Dispose();
		}
	}

	private static GameObject Overlay()
	{
		DemoEndOverlay overlay = GameHarness.FindActive<DemoEndOverlay>();
		return overlay == null ? null : overlay.gameObject;
	}

	[Fact]
	public void TheDemoEndsTheRunAfterAMinuteOfGameTimeAndRestartStartsItAgain()
	{
		using (var game = new Game())
		{
			game.Config.oneMinuteDemo = true;
			// Demo mode goes straight into the run (options first), not to the main menu.
			game.Boot();
			Assert.True(GameBootstrapper.IsDemoMode);
			Assert.True(game.Harness.RunUntil(() => GameFlowManager.IsReady && game.Route != null, 300), "demo run did not start");
			Assert.Null(GameHarness.FindActive<MainMenuScreen>());
			float start = GameTime.GetTime();

			Assert.True(game.Harness.RunUntil(() => Overlay() != null, 60 * 70), "no demo-end overlay");
			Assert.InRange(GameTime.GetTime(), 59f, 61f);
			Assert.False(GameTime.IsRunning());

			// The background and then the buttons fade in.
			var group = Overlay().transform.Find("Group").GetComponent<CanvasGroup>();
			game.Harness.Frames(60 * 5);
			Assert.Equal(1f, group.alpha, 2);
			Assert.True(group.interactable);

			// Return presses the selected Restart: the game starts again from scene 0, in demo mode
			// with a fresh minute.
			game.Route = null;
			game.Harness.Press(KeyCode.Return, 120);
			Assert.Equal(2, game.Boots);
			Assert.True(game.Harness.RunUntil(() => GameFlowManager.IsReady && game.Route != null, 300), "demo did not restart");
			Assert.Null(Overlay());
			game.Harness.Frames(60 * 30);
			Assert.Null(Overlay());
			Assert.True(game.Harness.RunUntil(() => Overlay() != null, 60 * 40), "no demo-end overlay after the restart");
			game.Harness.AssertNoErrors();
		}
	}

	[Fact]
	public void ARunWithoutCrashesExtendsTheDemoAndTheLinkOpensTheLandingPageAndQuits()
	{
		using (var game = new Game())
		{
			game.Config.oneMinuteDemo = true;
			game.Boot();
			Assert.True(game.Harness.RunUntil(() => GameFlowManager.IsReady && game.Route != null, 300), "demo run did not start");
			game.Harness.Frames(60 * 40);

			// The first section ends without a crash: the demo runs a minute from then.
			Collider rider = Object.FindObjectsOfType<PlayerController>().Select(p => p.GetComponent<Collider>()).First(c => c != null);
			game.Checkpoints[1].OnTriggerEnter(rider);
			game.Harness.Frames(30);
			float extendedFrom = GameTime.GetTime();
			game.Harness.Click("NextSectionButton");
			Assert.True(game.Harness.RunUntil(() => Overlay() != null, 60 * 70), "no demo-end overlay");
			Assert.InRange(GameTime.GetTime() - extendedFrom, 59f, 61f);

			game.Harness.Frames(60 * 5);
			game.Harness.Click("DemoLinkButton", 2);
			Assert.StartsWith("http://studio.example/oneminutedemo_landingpage", Application.LastOpenedUrl);
			Assert.True(Application.QuitRequested);
			game.Harness.AssertNoErrors();
		}
	}

	private static GameObject Warning()
	{
		return GameHarness.FindActive("ResetWarning");
	}

	[Fact]
	public void IdleWarnsAfterFiftySecondsAndResetsToTheMenuAtSixtyWhileAKeyPressRestartsTheCount()
	{
		using (var game = new Game())
		{
			game.Config.idleTimeout = true;
			game.Boot().StartRun();
			// The count starts with the first input.
			game.Harness.Press(KeyCode.UpArrow, 1);
			game.Harness.Frames(60 * 49);
			Assert.Null(Warning());
			game.Harness.Frames(60 * 2);
			Assert.NotNull(Warning());
			Assert.StartsWith("Reset demo in ", Warning().GetComponent<TMPro.TextMeshProUGUI>().text);

			// A key press takes the warning away and starts the count again.
			game.Harness.Press(KeyCode.UpArrow, 2);
			Assert.Null(Warning());
			game.Harness.Frames(60 * 45);
			Assert.Null(Warning());
			Assert.True(GameFlowManager.IsReady);

			// 60 s without input: the demo is reset, the game starts again from scene 0 at the main menu.
			game.Harness.Frames(60 * 16);
			Assert.Null(Warning());
			Assert.True(game.Harness.RunUntil(() => game.Boots == 2 && GameHarness.FindActive<MainMenuScreen>() != null, 300), "not reset to the main menu");

			// In the menu a pad's stick counts as input too: moved every 10 s, it keeps the reset away.
			game.Harness.Press(KeyCode.UpArrow, 1);
			int pad = DeviceState.ConnectJoystick("Pad");
			for (int i = 0; i < 7; i++)
			{
				DeviceState.SetJoystickAxis(pad, 0, 1f);
				game.Harness.Frames(2);
				DeviceState.SetJoystickAxis(pad, 0, 0f);
				game.Harness.Frames(60 * 10);
			}
			Assert.Equal(2, game.Boots);
			DeviceState.DisconnectJoystick(pad);
			game.Harness.AssertNoErrors();
		}
	}

	[Fact]
	public void CtrlPlusAndMinusChangeTheIdleTimeoutWithinItsBoundsAndSaveIt()
	{
		using (var game = new Game())
		{
			game.Config.idleTimeout = true;
			game.Boot();
			DeviceState.Hold(KeyCode.LeftControl, true);
			game.Harness.Press(KeyCode.Plus);
			Assert.Equal(70f, PlayerPrefs.GetFloat("demoResetTimer", 0f));
			for (int i = 0; i < 10; i++)
			{
				game.Harness.Press(KeyCode.Minus);
			}
			DeviceState.Hold(KeyCode.LeftControl, false);
			Assert.Equal(15f, PlayerPrefs.GetFloat("demoResetTimer", 0f));
			game.Harness.AssertNoErrors();
		}
	}

	[Fact]
	public void WithCheatsANumberKeyMovesTheRunToThatSectionAndF5ReloadsTheGame()
	{
		using (var game = new Game())
		{
			game.Config.cheatsEnabled = true;
			game.Boot().StartRun();
			// Keys are taken one second after the run starts.
			game.Harness.Frames(70);
			game.Harness.Press(KeyCode.Alpha2, 90);
			Assert.Equal(1, game.Route.CurrentSection);
			Vector3 rider = PlayerManager.FirstPlayer.Controller.ActiveRoot.position;
			Assert.True(Vector3.Distance(game.Checkpoints[1].SpawnPoint.position, rider) < 0.5f);
			Assert.NotNull(GameHarness.FindActive<PlayScreen>());
			Assert.True(GameFlowManager.IsReady);

			// The restarted section takes keys again after its one second.
			game.Harness.Frames(60);
			int logged = game.Harness.Log.Count;
			game.Harness.Press(KeyCode.F5, 120);
			Assert.Contains("Will reload scene 0 -> hard reset!", game.Harness.Log);
			Assert.Equal(2, game.Boots);
			Assert.True(game.Harness.RunUntil(() => GameHarness.FindActive<MainMenuScreen>() != null, 300), "no main menu after the reload");
			// The old scene's screen bindings went with it: one main menu, its event sent once.
			Assert.Single(Object.FindObjectsOfType<MainMenuScreen>(), s => s.gameObject.activeInHierarchy);
			Assert.Single(game.Harness.Log.Skip(logged), l => l == "Analytics event UiEvent MainMenuScreen");
			game.Harness.AssertNoErrors();
		}
	}

	[Fact]
	public void WithoutTheCheatsConfigTheKeysDoNothing()
	{
		using (var game = new Game())
		{
			game.Boot().StartRun();
			game.Harness.Frames(70);
			game.Harness.Press(KeyCode.Alpha2, 90);
			game.Harness.Press(KeyCode.F5, 120);
			Assert.Equal(0, game.Route.CurrentSection);
			Assert.Equal(1, game.Boots);
			game.Harness.AssertNoErrors();
		}
	}
}
