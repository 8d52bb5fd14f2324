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
			Mountain mountain = ScriptableObject.CreateInstance<Mountain>();
			JsonUtility.FromJsonOverwrite("{\"m_mountainID\":\"demomtn\",\"m_sceneName\":\"" + SceneName + "\"," +
				"\"m_mountainInfo\":{\"m_mountainNameLocaKey\":\"MTN\"}," +
				"\"m_trackRouteInfos\":[{\"m_sectionCountInclLast\":3,\"m_fullTrackRouteID\":\"demomtn_r1\",\"m_nameLocakey\":\"R1\"}]}", mountain);
			Config.includedMountains = new[] { mountain };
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
			if (scene.buildIndex == 0 && mode == LoadSceneMode.Single)
			{
				// Scene 0 holds the object with GameBootstrapper.
				new GameObject("Main").AddComponent<GameBootstrapper>();
				Boots++;
				return;
			}
			if (scene.name != SceneName)
			{
				return;
			}
			var pool = new GameObject("PrefabPool");
			pool.SetActive(false);
			var collection = ScriptableObject.CreateInstance<PrefabMetaDataCollection>();
			collection.m_prefabMetaData = new System.Collections.Generic.List<PrefabMetaData>();
			collection.m_prefabsID = new System.Collections.Generic.List<int>();
			collection.m_prefabsGO = new System.Collections.Generic.List<GameObject>();
			typeof(PrefabPoolManager).GetField("m_prefabMetaDataCollection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(pool.AddComponent<PrefabPoolManager>(), collection);
			pool.SetActive(true);
			var terrain = new GameObject("TerrainInstance");
			terrain.AddComponent<TerrainInstanceController>();
			var ground = new GameObject("Ground") { layer = 9 };
			ground.transform.position = new Vector3(0f, -2f, 50f);
			ground.AddComponent<BoxCollider>().size = new Vector3(400f, 2f, 400f);
			var sun = new GameObject("Sun") { tag = "Sun" };
			sun.AddComponent<Light>();
			var routeGo = new GameObject("Route_r1");
			Route = routeGo.AddComponent<TrackRoute>();
			Checkpoints = new Checkpoint[3];
			for (int i = 0; i < 3; i++)
			{
				var cp = new GameObject("Checkpoint" + i);
				cp.SetActive(false);
				cp.transform.SetParent(routeGo.transform);
				cp.transform.position = new Vector3(0f, 0f, i * 50f);
				cp.AddComponent<BoxCollider>().isTrigger = true;
				new GameObject("Label").AddComponent<BestScoreLabel>().transform.SetParent(cp.transform);
				Checkpoints[i] = cp.AddComponent<Checkpoint>();
				JsonUtility.FromJsonOverwrite("{\"m_hasSpawnPoint\":true}", Checkpoints[i]);
				Checkpoints[i].Route = Route;
				cp.SetActive(true);
			}
			Route.Sections = Checkpoints;
			JsonUtility.FromJsonOverwrite("{\"m_trackRouteID\":\"r1\"}", Route);
			Route.UpdateRouteInfo("demomtn");
			foreach (GameObject go in new[] { terrain, pool, ground, sun, routeGo })
			{
				SceneManager.MoveGameObjectToScene(go, scene);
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

			// Restart: the game starts again from scene 0, in demo mode with a fresh minute.
			game.Route = null;
			game.Harness.Click("RestartDemoButton", 120);
			Assert.Equal(2, game.Boots);
			bool restarted = game.Harness.RunUntil(() => GameFlowManager.IsReady && game.Route != null, 300);
			System.IO.File.WriteAllLines("/tmp/dic.log", game.Harness.Log.Concat(game.Harness.Errors));
			Assert.True(restarted, "demo did not restart");
			Assert.Null(Overlay());
			game.Harness.Frames(60 * 30);
			Assert.Null(Overlay());
			Assert.True(game.Harness.RunUntil(() => Overlay() != null, 60 * 40), "no demo-end overlay after the restart");
			game.Harness.AssertNoErrors();
		}
	}

	[Fact]
	public void Probe()
	{
		using (var game = new Game())
		{
			game.Config.idleTimeout = true;
			game.Config.cheatsEnabled = true;
			game.Boot().StartRun();
			game.Harness.Frames(120);
			System.Console.WriteLine("PROBE time=" + GameTime.GetTime());
			game.Harness.AssertNoErrors();
		}
	}
}
