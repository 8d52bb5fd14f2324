using System.Linq;
using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.UI.Screens;
using UnityEngine;
using Xunit;

/// <summary>
/// Demo mode (one-minute demo), the idle timeout and the cheat keys, each switched on in the loaded
/// GameConfigSettings, over the route run's scene (RouteRunTests.Run).
/// </summary>
public class DemoIdleCheatTests
{
	private static GameObject Overlay()
	{
		DemoEndOverlay overlay = GameHarness.FindActive<DemoEndOverlay>();
		return overlay == null ? null : overlay.gameObject;
	}

	[Fact]
	public void TheDemoEndsTheRunAfterAMinuteOfGameTimeAndRestartStartsItAgain()
	{
		using (var run = new RouteRunTests.Run())
		{
			GameConfig.ActiveConfig.oneMinuteDemo = true;
			// Demo mode goes straight into the run (options first), not to the main menu.
			run.Boot();
			Assert.True(GameBootstrapper.IsDemoMode);
			Assert.True(run.Game.RunUntil(() => GameFlowManager.IsReady && run.Route != null, 300), "demo run did not start");
			Assert.Null(GameHarness.FindActive<MainMenuScreen>());
			float start = GameTime.GetTime();

			Assert.True(run.Game.RunUntil(() => Overlay() != null, 60 * 70), "no demo-end overlay");
			Assert.InRange(GameTime.GetTime(), 59f, 61f);
			Assert.False(GameTime.IsRunning());

			// The background and then the buttons fade in.
			var group = Overlay().transform.Find("Group").GetComponent<CanvasGroup>();
			run.Game.Frames(60 * 5);
			Assert.Equal(1f, group.alpha, 2);
			Assert.True(group.interactable);

			// Return presses the selected Restart: the game starts again from scene 0, in demo mode
			// with a fresh minute.
			run.Route = null;
			run.Game.Press(KeyCode.Return, 120);
			Assert.Equal(2, run.Boots);
			Assert.True(run.Game.RunUntil(() => GameFlowManager.IsReady && run.Route != null, 300), "demo did not restart");
			Assert.Null(Overlay());
			run.Game.Frames(60 * 30);
			Assert.Null(Overlay());
			Assert.True(run.Game.RunUntil(() => Overlay() != null, 60 * 40), "no demo-end overlay after the restart");
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void ARunWithoutCrashesExtendsTheDemoAndTheLinkOpensTheLandingPageAndQuits()
	{
		using (var run = new RouteRunTests.Run())
		{
			GameConfig.ActiveConfig.oneMinuteDemo = true;
			run.Boot();
			Assert.True(run.Game.RunUntil(() => GameFlowManager.IsReady && run.Route != null, 300), "demo run did not start");
			run.Game.Frames(60 * 40);

			// The first section ends without a crash: the demo runs a minute from then.
			run.Enter(1);
			float extendedFrom = GameTime.GetTime();
			run.Game.Click("NextSectionButton");
			Assert.True(run.Game.RunUntil(() => Overlay() != null, 60 * 70), "no demo-end overlay");
			Assert.InRange(GameTime.GetTime() - extendedFrom, 59f, 61f);

			run.Game.Frames(60 * 5);
			run.Game.Click("DemoLinkButton", 2);
			Assert.StartsWith("http://studio.example/oneminutedemo_landingpage", Application.LastOpenedUrl);
			Assert.True(Application.QuitRequested);
			run.Game.AssertNoErrors();
		}
	}

	private static GameObject Warning()
	{
		return GameHarness.FindActive("ResetWarning");
	}

	[Fact]
	public void IdleWarnsAfterFiftySecondsAndResetsToTheMenuAtSixtyWhileAKeyPressRestartsTheCount()
	{
		using (var run = new RouteRunTests.Run())
		{
			GameConfig.ActiveConfig.idleTimeout = true;
			run.Start();
			// The count starts with the first input.
			run.Game.Press(KeyCode.UpArrow, 1);
			run.Game.Frames(60 * 49);
			Assert.Null(Warning());
			run.Game.Frames(60 * 2);
			Assert.NotNull(Warning());
			Assert.StartsWith("Reset demo in ", Warning().GetComponent<TMPro.TextMeshProUGUI>().text);

			// A key press takes the warning away and starts the count again.
			run.Game.Press(KeyCode.UpArrow, 2);
			Assert.Null(Warning());
			run.Game.Frames(60 * 45);
			Assert.Null(Warning());
			Assert.True(GameFlowManager.IsReady);

			// 60 s without input: the demo is reset, the game starts again from scene 0 at the main menu.
			run.Game.Frames(60 * 16);
			Assert.Null(Warning());
			Assert.True(run.Game.RunUntil(() => run.Boots == 2 && GameHarness.FindActive<MainMenuScreen>() != null, 300), "not reset to the main menu");

			// In the menu a pad's stick counts as input too: moved every 10 s, it keeps the reset away.
			run.Game.Press(KeyCode.UpArrow, 1);
			int pad = DeviceState.ConnectJoystick("Pad");
			for (int i = 0; i < 7; i++)
			{
				DeviceState.SetJoystickAxis(pad, 0, 1f);
				run.Game.Frames(2);
				DeviceState.SetJoystickAxis(pad, 0, 0f);
				run.Game.Frames(60 * 10);
			}
			Assert.Equal(2, run.Boots);
			DeviceState.DisconnectJoystick(pad);
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void CtrlPlusAndMinusChangeTheIdleTimeoutWithinItsBoundsAndSaveIt()
	{
		using (var run = new RouteRunTests.Run())
		{
			GameConfig.ActiveConfig.idleTimeout = true;
			run.Boot();
			DeviceState.Hold(KeyCode.LeftControl, true);
			run.Game.Press(KeyCode.Plus);
			Assert.Equal(70f, PlayerPrefs.GetFloat("demoResetTimer", 0f));
			for (int i = 0; i < 10; i++)
			{
				run.Game.Press(KeyCode.Minus);
			}
			DeviceState.Hold(KeyCode.LeftControl, false);
			Assert.Equal(15f, PlayerPrefs.GetFloat("demoResetTimer", 0f));
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void WithCheatsANumberKeyMovesTheRunToThatSectionAndF5ReloadsTheGame()
	{
		using (var run = new RouteRunTests.Run())
		{
			GameConfig.ActiveConfig.cheatsEnabled = true;
			run.Start();
			// Keys are taken one second after the run starts.
			run.Game.Frames(70);
			run.Game.Press(KeyCode.Alpha2, 90);
			Assert.Equal(1, run.Route.CurrentSection);
			Vector3 rider = PlayerManager.FirstPlayer.Controller.ActiveRoot.position;
			Assert.True(Vector3.Distance(run.Checkpoints[1].SpawnPoint.position, rider) < 0.5f);
			Assert.NotNull(GameHarness.FindActive<PlayScreen>());
			Assert.True(GameFlowManager.IsReady);

			// The restarted section takes keys again after its one second.
			run.Game.Frames(60);
			int logged = run.Game.Log.Count;
			run.Game.Press(KeyCode.F5, 120);
			Assert.Contains("Will reload scene 0 -> hard reset!", run.Game.Log);
			Assert.Equal(2, run.Boots);
			Assert.True(run.Game.RunUntil(() => GameHarness.FindActive<MainMenuScreen>() != null, 300), "no main menu after the reload");
			// The old scene's screen bindings went with it: one main menu, its event sent once.
			Assert.Single(Object.FindObjectsOfType<MainMenuScreen>(), s => s.gameObject.activeInHierarchy);
			Assert.Single(run.Game.Log.Skip(logged), l => l == "Analytics event UiEvent MainMenuScreen");
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void WithoutTheCheatsConfigTheKeysDoNothing()
	{
		using (var run = new RouteRunTests.Run())
		{
			run.Start();
			run.Game.Frames(70);
			run.Game.Press(KeyCode.Alpha2, 90);
			run.Game.Press(KeyCode.F5, 120);
			Assert.Equal(0, run.Route.CurrentSection);
			Assert.Equal(1, run.Boots);
			run.Game.AssertNoErrors();
		}
	}
}
