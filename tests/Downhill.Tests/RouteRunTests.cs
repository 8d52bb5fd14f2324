using System.Linq;
using Pelnevia.Downhill;
using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.TrackElements.SceneManagement;
using Pelnevia.Downhill.UI.Screens;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A route run from GameBootstrapper: the route scene's objects (a TrackRoute of three spawn
/// checkpoints = two sections and the finish, a TerrainInstanceController, a PrefabPoolManager, the
/// sun) are built when the game loads the scene, as the scene would hold them.
/// </summary>
public class RouteRunTests
{
	private const string SceneName = "TestMountainScene";

	internal sealed class Run : System.IDisposable
	{
		public readonly GameHarness Game = new GameHarness();
		public TrackRoute Route;
		public Checkpoint[] Checkpoints;
		/// <summary>Starts of scene 0: the boot, and each reload of a hard reset.</summary>
		public int Boots;

		public Run()
		{
			SceneManager.sceneLoaded += OnSceneLoaded;
			GameConfig.ActiveConfig.includedMountains = new[] { TestMountain("testmtn", SceneName) };
		}

		public Run Boot()
		{
			Game.Boot();
			Boots++;
			return this;
		}

		/// <summary>Boots, opens the game menu, selects the mountain and route as it does, fires its Start.</summary>
		public Run Start()
		{
			Boot();
			Game.Click("StartButton", 60);
			MountainManager.SelectMountain(MountainManager.GetMountainAt(0));
			MountainManager.SelectTrackRoute(0);
			GameFlowManager2.OpenOptions();
			Assert.True(Game.RunUntil(() => GameFlowManager.IsReady && GameHarness.FindActive<PlayScreen>() != null, 300), "run did not start");
			return this;
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			BuildMenuScene(scene);
			if (scene.buildIndex == 0 && mode == LoadSceneMode.Single)
			{
				// Scene 0 holds the object with GameBootstrapper.
				new GameObject("Main").AddComponent<GameBootstrapper>();
				Boots++;
			}
			else if (scene.name == SceneName)
			{
				Route = BuildRouteScene(scene, "testmtn", out Checkpoints);
			}
		}

		/// <summary>The rider enters the checkpoint, as the physics would report.</summary>
		public void Enter(int checkpoint)
		{
			Checkpoints[checkpoint].OnTriggerEnter(Rider);
			Game.Frames(30);
		}

		/// <summary>The rider's collision body, whose contacts the physics would report.</summary>
		public Collider Rider => Object.FindObjectsOfType<PlayerController>().Select(p => p.GetComponent<Collider>()).First(c => c != null);

		public bool SceneLoaded => SceneManager.GetSceneByName(SceneName).isLoaded;

		public void Dispose()
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
			Game.Dispose();
		}
	}

	/// <summary>A mountain asset with one route of three spawn checkpoints in the given scene.</summary>
	internal static Mountain TestMountain(string id, string sceneName)
	{
		Mountain mountain = ScriptableObject.CreateInstance<Mountain>();
		JsonUtility.FromJsonOverwrite("{\"m_mountainID\":\"" + id + "\",\"m_cameraHeading\":30,\"m_sceneName\":\"" + sceneName + "\"," +
			"\"m_mountainInfo\":{\"m_mountainNameLocaKey\":\"MTN\",\"m_locationNameLocaKey\":\"LOC\"}," +
			"\"m_trackRouteInfos\":[{\"m_sectionCountInclLast\":3,\"m_fullTrackRouteID\":\"" + id + "_r1\",\"m_nameLocakey\":\"R1\"}]}", mountain);
		return mountain;
	}

	/// <summary>The menu scene holds the environment settings that its SceneController applies.</summary>
	internal static void BuildMenuScene(Scene scene)
	{
		if (scene.name == ScenePaths.MenuScenePath)
		{
			SceneManager.MoveGameObjectToScene(new GameObject("MenuLight", typeof(EnvironmentSettings)), scene);
		}
	}

	/// <summary>
	/// The objects a route scene holds: its terrain (with a ground type), the prefab pool, a ground
	/// box on the Ground layer, the sun, and a route of three spawn checkpoints 50 units apart.
	/// </summary>
	internal static TrackRoute BuildRouteScene(Scene scene, string mountainId, out Checkpoint[] checkpoints)
	{
		// The scene's terrain data holds its ground types, whose sounds the bike plays: the trail,
		// and mud of less grip and more drag.
		var terrain = new GameObject("TerrainInstance");
		Ground mud = TrailGround();
		JsonUtility.FromJsonOverwrite("{\"m_grip\":0.3,\"m_drag\":0.6}", mud);
		terrain.AddComponent<TerrainInstanceController>().TerrainData.m_groundTypes.AddRange(new[] { TrailGround(), mud });
		var pool = new GameObject("PrefabPool");
		pool.SetActive(false);
		var collection = ScriptableObject.CreateInstance<PrefabMetaDataCollection>();
		collection.m_prefabMetaData = new System.Collections.Generic.List<PrefabMetaData>();
		collection.m_prefabsID = new System.Collections.Generic.List<int>();
		collection.m_prefabsGO = new System.Collections.Generic.List<GameObject>();
		typeof(PrefabPoolManager).GetField("m_prefabMetaDataCollection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(pool.AddComponent<PrefabPoolManager>(), collection);
		pool.SetActive(true);
		var ground = new GameObject("Ground") { layer = LayerNames.GroundLayer };
		ground.transform.position = new Vector3(0f, -2f, 50f);
		ground.AddComponent<BoxCollider>().size = new Vector3(400f, 2f, 400f);
		var sun = new GameObject("Sun") { tag = "Sun" };
		sun.AddComponent<Light>();
		var routeGo = new GameObject("Route_r1");
		TrackRoute route = routeGo.AddComponent<TrackRoute>();
		// The route's day light: fog from 80 to 400.
		var dayLight = new GameObject("DayLight");
		dayLight.transform.SetParent(routeGo.transform);
		JsonUtility.FromJsonOverwrite("{\"m_fogStart\":80,\"m_fogEnd\":400}", dayLight.AddComponent<EnvironmentSettings>());
		typeof(TrackRoute).GetField("m_lightSettingsDay", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(route, dayLight.GetComponent<EnvironmentSettings>());
		checkpoints = new Checkpoint[3];
		for (int i = 0; i < 3; i++)
		{
			var cp = new GameObject("Checkpoint" + i);
			cp.SetActive(false);
			cp.transform.SetParent(routeGo.transform);
			cp.transform.position = new Vector3(0f, 0f, i * 50f);
			cp.AddComponent<BoxCollider>().isTrigger = true;
			new GameObject("Label").AddComponent<BestScoreLabel>().transform.SetParent(cp.transform);
			checkpoints[i] = cp.AddComponent<Checkpoint>();
			JsonUtility.FromJsonOverwrite("{\"m_hasSpawnPoint\":true}", checkpoints[i]);
			checkpoints[i].Route = route;
			cp.SetActive(true);
		}
		route.Sections = checkpoints;
		JsonUtility.FromJsonOverwrite("{\"m_trackRouteID\":\"r1\"}", route);
		route.UpdateRouteInfo(mountainId);
		foreach (GameObject go in new[] { terrain, pool, ground, sun, routeGo })
		{
			SceneManager.MoveGameObjectToScene(go, scene);
		}
		return route;
	}

	/// <summary>A ground type of a route scene's terrain data, with its rolling, sliding and impact sounds (clips "Roll", "Slide", "Impact").</summary>
	internal static Ground TrailGround()
	{
		const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		var audio = ScriptableObject.CreateInstance<Pelnevia.Downhill.Tracks.Grounds.GroundAudioGroup>();
		foreach (string sound in new[] { "Roll", "Slide", "Impact" })
		{
			var clips = ScriptableObject.CreateInstance<Pelnevia.Framework.Audio.AudioClipGroup>();
			typeof(Pelnevia.Framework.Audio.AudioClipGroup).GetField("m_clips", Private).SetValue(clips, new[] { AudioClip.Create(sound, 44100, 1, 44100, false) });
			audio.GetType().GetField("m_" + sound.ToLowerInvariant() + "Audio", Private).SetValue(audio, clips);
		}
		var ground = ScriptableObject.CreateInstance<Ground>();
		typeof(Ground).GetField("m_groundAudioGroup", Private).SetValue(ground, audio);
		return ground;
	}

	private static Vector3 RiderPosition()
	{
		return PlayerManager.FirstPlayer.Controller.ActiveRoot.position;
	}

	private static string HudTime()
	{
		return GameHarness.FindActive("TimeText").GetComponent<TMPro.TextMeshProUGUI>().text;
	}

	[Fact]
	public void ARouteRunsSectionBySectionToTheFinishAndBackToTheMenu()
	{
		using (var run = new Run().Start())
		{
			GameHarness game = run.Game;
			Assert.True(run.SceneLoaded);
			Assert.True(Vector3.Distance(run.Checkpoints[0].SpawnPoint.position, RiderPosition()) < 0.5f);
			Assert.NotNull(GameHarness.FindActive<PlayScreen>());
			Assert.Equal(400f, RenderSettings.fogEndDistance);
			game.Frames(60);
			Assert.NotEqual("0.0", HudTime());
			// The play screen shows after the game menu has hidden; still, a sprint that tires the
			// rider shows the stamina bar.
			DeviceState.Hold(KeyCode.W, true);
			DeviceState.Hold(KeyCode.Space, true);
			game.Frames(60);
			DeviceState.Hold(KeyCode.W, false);
			DeviceState.Hold(KeyCode.Space, false);
			Assert.Equal(1f, GameHarness.FindActive("StaminaBar").GetComponent<CanvasGroup>().alpha);

			// The first section ends at checkpoint 1: its result is shown and time stands still.
			run.Enter(1);
			Assert.Equal(1, run.Route.CurrentSection);
			Assert.NotNull(GameHarness.FindActive<ResultScreen>());
			Assert.False(GameTime.IsRunning());
			// The menu keys move the list's selected (green) row: Up to the next, Down back.
			LeaderboardSectionEntry[] rows = GameHarness.FindActive<ResultScreen>().GetComponentsInChildren<LeaderboardSectionEntry>();
			Color Tint(int row) => rows[row].transform.Find("SectionNr").GetComponent<TMPro.TextMeshProUGUI>().color;
			game.Press(KeyCode.UpArrow);
			Assert.Equal((ColorPalette.White, ColorPalette.AccentGreen), (Tint(0), Tint(1)));
			game.Press(KeyCode.DownArrow);
			Assert.Equal((ColorPalette.AccentGreen, ColorPalette.White), (Tint(0), Tint(1)));

			// Next section: the second section starts at checkpoint 1's spawn.
			game.Click("NextSectionButton");
			Assert.NotNull(GameHarness.FindActive<PlayScreen>());
			Assert.True(GameTime.IsRunning());
			Assert.True(Vector3.Distance(run.Checkpoints[1].SpawnPoint.position, RiderPosition()) < 0.5f);

			run.Enter(2);
			Assert.True(run.Route.IsFinished);
			Assert.NotNull(GameHarness.FindActive<ResultScreen>());

			// The end of the route: Continue opens the menu, which leads to the main menu; the route
			// scene is unloaded and the menu scene's light (fog to 250) is back.
			game.Click("ContinueButton");
			game.Click("QuitToMenuButton");
			Assert.True(game.RunUntil(() => !run.SceneLoaded, 120), "route scene still loaded");
			Assert.NotNull(GameHarness.FindActive<MainMenuScreen>());
			Assert.Equal(250f, RenderSettings.fogEndDistance);
			Assert.False(GameTime.IsRunning());
			game.AssertNoErrors();
		}
	}

	[Fact]
	public void RetryRidesTheEndedSectionAgainFromItsSpawn()
	{
		using (var run = new Run().Start())
		{
			run.Game.Frames(60);
			run.Enter(1);
			run.Game.Click("RetryButton");

			Assert.Equal(0, run.Route.CurrentSection);
			Assert.True(Vector3.Distance(run.Checkpoints[0].SpawnPoint.position, RiderPosition()) < 0.5f);
			Assert.NotNull(GameHarness.FindActive<PlayScreen>());
			Assert.True(GameTime.IsRunning());
			Assert.True(GameTime.GetElapsedTime() < 1f);

			// Checkpoint 1 counts again, and its section ends once more: slower than the first try,
			// the retry is no best and is not sent; a faster one is sent and is a best.
			long[] Board(int section) => HighscoreTests.Stored(run.Game, section, "testmtn_r1");
			string Label() => run.Checkpoints[1].GetComponentInChildren<TMPro.TextMeshPro>().text;
			run.Game.Frames(90);
			run.Enter(1);
			Assert.Equal(1, run.Route.CurrentSection);
			Assert.NotNull(GameHarness.FindActive<ResultScreen>());
			Assert.DoesNotContain("best", Label());
			Assert.Single(Board(0));
			run.Game.Click("RetryButton");
			run.Game.Frames(20);
			run.Enter(1);
			Assert.Equal(2, Board(0).Length);
			Assert.Contains("best", Label());

			// The finish sends the sum of the run's kept section times. A slower retry of the last
			// section sends no total again, and every row keeps a time; a faster one sends the new sum.
			run.Game.Click("NextSectionButton");
			run.Game.Frames(40);
			run.Enter(2);
			Assert.Equal(new[] { Board(0).Min() + Board(1).Single() }, Board(-1));
			run.Game.Click("RetryButton");
			run.Game.Frames(60);
			run.Enter(2);
			Assert.Single(Board(-1));
			Assert.DoesNotContain(GameHarness.FindActive<ResultScreen>().GetComponentsInChildren<TMPro.TextMeshProUGUI>(), t => t.text.StartsWith("16666"));
			run.Game.Click("RetryButton");
			run.Game.Frames(10);
			run.Enter(2);
			Assert.Equal(Board(0).Min() + Board(1).Min(), Board(-1).Min());
			Assert.Equal(2, Board(-1).Length);
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void AbortThroughThePauseMenuLeavesTheRouteAndAStartLoadsItAgain()
	{
		using (var run = new Run().Start())
		{
			// Escape during a ride (the HUD shown) opens the pause menu: the run pauses, the input
			// returns to menu mode, and the scene stays.
			run.Game.Frames(60);
			run.Game.Press(KeyCode.Escape, 30);
			Assert.NotNull(GameHarness.FindActive<PauseScreen>());
			Assert.Contains("InputMethod now in menu mode. [Player: 0]", run.Game.Log);
			Assert.False(GameTime.IsRunning());
			Assert.True(run.SceneLoaded);

			run.Game.Click("QuitToMenuButton");
			Assert.True(run.Game.RunUntil(() => !run.SceneLoaded, 120), "route scene still loaded");
			Assert.NotNull(GameHarness.FindActive<MainMenuScreen>());
			Assert.Equal(GameFlowManager2.GameFlowState.Suspended, GameFlowManager2.State);
			// The rider leaves with the route.
			Assert.False(PlayerManager.FirstPlayer.Controller.ActiveRoot.gameObject.activeSelf);

			// The unload hands the start back: the next Start loads the route afresh at section 0.
			GameFlowManager2.OpenOptions();
			Assert.True(run.Game.RunUntil(() => GameFlowManager.IsReady && run.SceneLoaded, 300));
			Assert.Equal(0, GameFlowManager.CurrentRun.CurrentSection);
			Assert.NotNull(GameHarness.FindActive<PlayScreen>());

			// The menu closed again while its scene still loads: the scene goes and time runs on.
			GameFlowManager2.OpenMenu();
			GameFlowManager2.OpenOptions();
			run.Game.Frames(60);
			Assert.False(SceneManager.GetSceneByName(ScenePaths.MenuScenePath).isLoaded);
			Assert.True(GameTime.IsRunning());
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void TheKeyboardRidesTheBikeAndTheHudRestartAfterACrashPutsItBackAtTheSpawn()
	{
		using (var run = new Run().Start())
		{
			GameHarness game = run.Game;
			// The bike and the ragdoll built from their prefabs, the bike's parts merged into one mesh.
			Transform bike = PlayerManager.FirstPlayer.Controller.ActiveRoot;
			Assert.NotNull(bike.Find("Model/mergedMesh"));
			Assert.NotEmpty(PlayerManager.FirstPlayer.Controller.InactiveRoot.GetComponentsInChildren<RagdollLimb>(true));
			DeviceState.Hold(KeyCode.W, true);
			DeviceState.Hold(KeyCode.D, true);
			game.Frames(120);
			DeviceState.Hold(KeyCode.W, false);
			DeviceState.Hold(KeyCode.D, false);
			Assert.True(bike.position.z > 2f && bike.position.x > 0f, "not ridden: " + bike.position);
			float yaw = bike.eulerAngles.y;
			Assert.InRange(yaw, 5f, 90f);
			// Released, the bike settles on its new heading instead of spinning on.
			game.Frames(60);
			float settled = bike.eulerAngles.y;
			Assert.InRange(settled - yaw, 0f, 10f);
			game.Frames(60);
			Assert.Equal(settled, bike.eulerAngles.y, 0);

			// The kill zone contact, as the physics would send it, crashes the bike: the restart panel shows.
			var killZone = new GameObject("KillZone");
			killZone.AddComponent<BoxCollider>().isTrigger = true;
			killZone.AddComponent<KillZone>().OnTriggerEnter(run.Rider);
			game.Frames(60);
			Assert.True(((VehicleController2)PlayerManager.FirstPlayer.Controller.State).IsRagdoll);
			Assert.True(PlayerManager.FirstPlayer.Controller.InactiveRoot.gameObject.activeSelf);
			Assert.Contains(game.Log, line => line.Contains("Crash because ExternalTrigger"));
			Assert.True(GameHarness.FindActive("RestartPanel").GetComponent<CanvasGroup>().interactable);

			game.Click("RestartButton");
			Assert.Contains("event=PlayerReset", AnalyticsFeedbackTests.AnalyticsLog(game));
			Assert.False(((VehicleController2)PlayerManager.FirstPlayer.Controller.State).IsRagdoll);
			Assert.False(PlayerManager.FirstPlayer.Controller.InactiveRoot.gameObject.activeSelf);
			Assert.True(Vector3.Distance(run.Checkpoints[0].SpawnPoint.position, RiderPosition()) < 0.5f);
			Assert.False(GameHarness.FindActive("RestartPanel").GetComponent<CanvasGroup>().interactable);
			Assert.Equal(0, run.Route.CurrentSection);

			// Left on a slope of 30 degrees that rises ahead, the bike rolls back: past the allowed
			// backward speed it loses control first, and crashes from that, not at once.
			Transform ground = GameObject.Find("Ground").transform;
			ground.position = new Vector3(0f, -2f, 0f);
			ground.rotation = Quaternion.Euler(-30f, 0f, 0f);
			Assert.True(game.RunUntil(() => ((VehicleController2)PlayerManager.FirstPlayer.Controller.State).IsRagdoll, 600), "no crash");
			Assert.Contains("Losing control because BackwardMovement.", game.Log);
			Assert.DoesNotContain("Crash because BackwardMovement.", game.Log);
			game.AssertNoErrors();
		}
	}

	[Fact]
	public void ACheckpointBeyondTheNextOneDoesNotAdvanceTheRoute()
	{
		using (var run = new Run().Start())
		{
			// Checkpoint 2 lies beyond the next one: entering it first does not advance the route.
			run.Enter(2);
			Assert.Equal(0, run.Route.CurrentSection);
			Assert.Null(GameHarness.FindActive<ResultScreen>());
			run.Game.AssertNoErrors();
		}
	}
}
