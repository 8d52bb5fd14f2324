using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.UI.Screens;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The game menu as the game opens it from the main menu's Start: mountain page, route list, bike
/// page, and Start, which loads the chosen route's scene.
/// </summary>
public class GameMenuTests
{
	private static string Text(string name)
	{
		return GameHarness.FindActive(name).GetComponent<TextMeshProUGUI>().text;
	}

	private static GameHarness OpenGameMenu()
	{
		GameHarness game = new GameHarness().Boot();
		// The menu scene's marker where the chosen bike is shown.
		new GameObject("PlayerPosition");
		game.Click("StartButton", 60);
		Assert.NotNull(GameHarness.FindActive<GameMenuScreen>());
		return game;
	}

	[Fact]
	public void ChooseMountainRouteAndBike_StartLoadsTheRouteScene()
	{
		using GameHarness game = OpenGameMenu();
		string loadedScene = null;
		SceneManager.sceneLoaded += (scene, mode) => loadedScene ??= scene.name;

		Assert.Equal("TEST_01", Text("MountainName"));
		Assert.Equal("2450 Meters", Text("MountainHeight"));
		// Opening the section slides the mountain-change strip in (OnScreenOpened).
		Assert.Equal(0.63f, GameHarness.FindActive("RouteChange").GetComponent<RectTransform>().anchorMin.x, 2);
		game.Click("NextMountain");
		Assert.Equal("TEST_02", Text("MountainName"));
		Assert.Equal("Somewhere Else", Text("MountainLocation"));
		game.Click("NextMountain");
		Assert.Equal("TEST_01", Text("MountainName"));

		game.Click("GameMenuNext");
		Assert.Equal("T1_Route_01", Text("Route1"));
		Assert.Equal("T1_Route_02", Text("Route2"));
		Assert.Null(GameHarness.FindActive("Route3"));
		game.Click("Route2");
		game.Click("StartRoute");

		Assert.NotNull(GameHarness.FindActive("VehicleSelect"));
		// Leaving the mountain section hid its controls (OnScreenClosed).
		Assert.Null(GameHarness.FindActive("ChangeMountainLabel"));
		Assert.Equal("TEST_01 - T1_Route_02", Text("Subheader"));
		Assert.Equal("Test Bike 1", Text("BikeName"));
		game.Click("NextBike");
		Assert.Equal("Test Bike 2", Text("BikeName"));
		Assert.Equal(1, SettingsManager.ProfileStore.Profile.Customization.ActiveVehicle);
		Assert.Equal(1, new PlayerProfileStore().Profile.Customization.ActiveVehicle);
		game.AssertNoErrors();

		game.Click("Play", 1);
		Assert.True(game.RunUntil(() => loadedScene != null, 10));
		Assert.Equal("Mountain_T1", loadedScene);
		Assert.Equal("T1_02", MountainManager.GetSelectedTrackRoute().FullTrackRouteID);

		// The next start in the same data folder opens the bike page on the saved bike and rides it.
		SettingsTests.NewStart();
		game.Boot();
		new GameObject("PlayerPosition");
		game.Click("StartButton", 60);
		game.Click("GameMenuNext");
		game.Click("StartRoute");
		Assert.Equal("Test Bike 2", Text("BikeName"));
		game.Click("Play", 1);
		Assert.Equal(1, SettingsManager.ProfileStore.Profile.Customization.ActiveVehicle);
	}

	[Fact]
	public void Back_StepsToThePreviousPageOfTheSection_ThenToThePreviousSection()
	{
		using GameHarness game = OpenGameMenu();
		game.Click("GameMenuNext");
		game.Click("GameMenuBack");
		Assert.Null(GameHarness.FindActive("Route1"));
		Assert.NotNull(GameHarness.FindActive("NextMountain"));

		game.Click("GameMenuNext");
		game.Click("StartRoute");
		Assert.NotNull(GameHarness.FindActive("NextBike"));
		game.Click("GameMenuBack");
		Assert.Null(GameHarness.FindActive("NextBike"));
		Assert.NotNull(GameHarness.FindActive("Route1"));
		game.AssertNoErrors();
	}

	[Fact]
	public void PreviousMountainAndBike_WrapFromTheFirstToTheLast()
	{
		using GameHarness game = OpenGameMenu();
		// The last mountain has one route: the second route chosen on the first falls back to it.
		JsonUtility.FromJsonOverwrite("{\"m_trackRouteInfos\": [{\"m_sectionCountInclLast\": 3, \"m_fullTrackRouteID\": \"T2_01\", \"m_nameLocakey\": \"T2_ROUTE_01\"}]}",
			GameConfig.ActiveConfig.includedMountains[1]);
		game.Click("GameMenuNext");
		game.Click("Route2");
		game.Click("GameMenuBack");
		game.Click("PreviousMountain");
		Assert.Equal(1, MountainManager.SelectedIndex);
		Assert.Equal("TEST_02", Text("MountainName"));

		game.Click("GameMenuNext");
		game.Click("StartRoute");
		Assert.Equal("TEST_02 - T2_Route_01", Text("Subheader"));
		game.Click("PreviousBike");
		Assert.Equal("Test Bike 2", Text("BikeName"));
		Assert.Equal(1, SettingsManager.ProfileStore.Profile.Customization.ActiveVehicle);
		game.AssertNoErrors();
	}
}
