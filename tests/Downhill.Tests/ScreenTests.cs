using System;
using System.Collections.Generic;
using Pelnevia.Downhill.UI.Screens;
using Pelnevia.Framework.EventSystem;
using UnityEngine;
using Xunit;

public class ScreenTests
{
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

	private static void Fire(GameHarness h, EventType_ScreenState state)
	{
		EventBus.Trigger(state);
		h.Frames(60);
	}

	[Theory]
	[InlineData(EventType_ScreenState.ScreenState_ModeSelection, "GameMenuScreen")]
	[InlineData(EventType_ScreenState.ScreenState_SettingsMenu, "SettingsScreen")]
	[InlineData(EventType_ScreenState.ShowPauseMenu, "PauseScreen")]
	[InlineData(EventType_ScreenState.GameScreen, "PlayScreen")]
	[InlineData(EventType_ScreenState.RetryScreen, "ResultScreen")]
	[InlineData(EventType_ScreenState.GotoHighscoreScreen, "HighscoreScreen")]
	[InlineData(EventType_ScreenState.HighscoreShowcaseScreen, "HighscoreScreen")]
	[InlineData(EventType_ScreenState.SCREEN_GAMEMENU_HIGHSCORE, "HighscoreScreen")]
	public void EachScreenEvent_OpensItsScreen_AndHidesTheMainMenu(EventType_ScreenState state, string screen)
	{
		using (var h = new GameHarness().Boot())
		{
			Assert.Equal("MainMenuScreen", Shown());

			Fire(h, state);

			Assert.Equal(screen, Shown());
			h.AssertNoErrors();
		}
	}

	[Theory]
	[InlineData(EventType_ScreenState.ShowMainMenu)]
	[InlineData(EventType_ScreenState.ScreenState_MainMenu)]
	[InlineData(EventType_ScreenState.MainMenu)]
	public void MainMenuEvents_ReturnToTheMainMenu(EventType_ScreenState state)
	{
		using (var h = new GameHarness().Boot())
		{
			Fire(h, EventType_ScreenState.GotoHighscoreScreen);

			Fire(h, state);

			Assert.Equal("MainMenuScreen", Shown());
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void StartButton_OpensTheGameMenu_AndBackReturnsToTheMainMenu()
	{
		using (var h = new GameHarness().Boot())
		{
			h.Click("StartButton", 60);
			Assert.Equal("GameMenuScreen", Shown());

			h.Click("BackButton", 60);
			Assert.Equal("MainMenuScreen", Shown());
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void SettingsButton_OpensSettings_AndBackReturnsToTheMainMenu()
	{
		using (var h = new GameHarness().Boot())
		{
			h.Click("SettingsButton", 60);
			Assert.Equal("SettingsScreen", Shown());

			h.Click("BackButton", 120);
			Assert.Equal("MainMenuScreen", Shown());
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void PauseMenu_OpensFromPlay_OptionsOpenSettings_AndBackReturnsToThePauseMenu()
	{
		using (var h = new GameHarness().Boot())
		{
			Fire(h, EventType_ScreenState.GameScreen);
			EventBus.Trigger(GameEvent.GameStarted);

			GameFlowManager2.OpenMenu();
			h.Frames(60);
			Assert.Equal("PauseScreen", Shown());

			h.Click("OptionsButton", 60);
			Assert.Equal("SettingsScreen", Shown());

			h.Click("BackButton", 120);
			Assert.Equal("PauseScreen", Shown());
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void PauseMenu_BackToMenu_OpensTheMainMenu()
	{
		using (var h = new GameHarness().Boot())
		{
			Fire(h, EventType_ScreenState.GameScreen);
			EventBus.Trigger(GameEvent.GameStarted);
			GameFlowManager2.OpenMenu();
			h.Frames(60);

			h.Click("QuitToMenuButton", 60);

			Assert.Equal("MainMenuScreen", Shown());
			Assert.Equal(GameFlowManager2.GameFlowState.Suspended, GameFlowManager2.State);
			h.AssertNoErrors();
		}
	}
}
