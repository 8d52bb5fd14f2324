using System;
using System.Collections.Generic;
using Pelnevia.Downhill.UI.Screens;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreenTests : IDisposable
{
	// Scenes are not written: the menu scene gets the environment settings that the menu's
	// SceneController applies.
	public ScreenTests()
	{
		SceneManager.sceneLoaded += BuildMenuScene;
	}

	public void Dispose()
	{
		SceneManager.sceneLoaded -= BuildMenuScene;
	}

	private static void BuildMenuScene(Scene scene, LoadSceneMode mode)
	{
		RouteRunTests.BuildMenuScene(scene);
	}

	// The active screens, by class name (one once a switch has finished).
	private static string Shown()
	{
		List<string> names = new List<string>();
		foreach (BaseScreen screen in UnityEngine.Object.FindObjectsOfType<BaseScreen>())
		{
			if (screen.gameObject.activeInHierarchy)
			{
				names.Add(screen.GetType().Name);
			}
		}
		names.Sort();
		return string.Join(",", names);
	}

	// The Rewired UI input module moves the selection to the nearest button in the direction and
	// submits the selected one; Escape activates the settings screen's back prompt.
	[Fact]
	public void MenuKeys_MoveTheSelection_AndSubmitTheSelectedButton()
	{
		using (var h = new GameHarness().Boot())
		{
			UnityEngine.EventSystems.EventSystem events = UnityEngine.EventSystems.EventSystem.current;
			Assert.Equal("StartButton", events.currentSelectedGameObject.name);
			h.Press(KeyCode.DownArrow);
			Assert.Equal("SettingsButton", events.currentSelectedGameObject.name);
			h.Press(KeyCode.Return, 120);
			Assert.Equal("SettingsScreen", Shown());

			h.Press(KeyCode.DownArrow);
			Assert.Equal("CategoryButton_Display", events.currentSelectedGameObject.transform.parent.name);
			h.Press(KeyCode.Escape, 120);
			Assert.Equal("MainMenuScreen", Shown());

			h.Press(KeyCode.Return, 60);
			Assert.Equal("GameMenuScreen", Shown());
			Assert.Equal("GameMenuNext", events.currentSelectedGameObject.name);
			h.Press(KeyCode.LeftArrow);
			h.Press(KeyCode.Return, 60);
			Assert.Equal("MainMenuScreen", Shown());

			// The game menu's highscore button opens the highscores; Escape goes back from there
			// and from the game menu.
			h.Press(KeyCode.Return, 60);
			h.Click("MountainHighscore", 60);
			Assert.Equal("HighscoreScreen", Shown());
			h.Press(KeyCode.Escape, 60);
			Assert.Equal("MainMenuScreen", Shown());
			h.Click("StartButton", 60);
			h.Press(KeyCode.Escape, 60);
			Assert.Equal("MainMenuScreen", Shown());
			h.AssertNoErrors();
		}
	}

	// Play is Active at boot and again once a run starts (GameStarted); the menu opened from
	// play is the pause menu.
	[Fact]
	public void PauseMenu_OpensFromPlay_OptionsOpenSettings_AndBackReturnsToThePauseMenu()
	{
		using (var h = new GameHarness().Boot())
		{
			GameFlowManager2.OpenMenu();
			h.Frames(60);
			Assert.Equal("PauseScreen", Shown());
			// Its background darkens the scene behind it.
			Assert.Equal(0.6f, GameHarness.FindActive("DarkenBackground").GetComponent<UnityEngine.UI.Image>().color.a, 3);
			// The menu scene's environment lights it: trilight ambient and linear fog.
			Assert.Equal(UnityEngine.Rendering.AmbientMode.Trilight, RenderSettings.ambientMode);
			Assert.True(RenderSettings.fog && RenderSettings.fogMode == FogMode.Linear);

			h.Click("OptionsButton", 60);
			Assert.Equal("SettingsScreen", Shown());

			GameHarness.FindActive<SettingsScreen>().OnButton_Back();
			h.Frames(120);
			Assert.Equal("PauseScreen", Shown());
			h.AssertNoErrors();
		}
	}
}
