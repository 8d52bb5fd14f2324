using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rider's bike through PlayerManager as the game wires it: built from Prefabs/Bike and
/// Prefabs/RagDoll, placed, ridden by the keyboard through the input handler, crashed and reset.
/// </summary>
public class BikeTests
{
	private static Transform BuildTrack()
	{
		// The ground box a route scene would hold, on the Ground layer the bike's rays look for.
		GameObject ground = new GameObject("Ground");
		ground.layer = LayerNames.GroundLayer;
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		ground.AddComponent<BoxCollider>().size = new Vector3(400f, 1f, 400f);
		// The scene's terrain, whose ground types the bike samples for its ground sounds.
		new GameObject("TerrainInstance").AddComponent<TerrainInstanceController>().TerrainData.m_groundTypes.Add(RouteRunTests.TrailGround());
		return new GameObject("Spawn").transform;
	}

	/// <summary>What GameFlowManager.StartRun does with the players.</summary>
	private static void StartRun(GameHarness h, Transform spawn)
	{
		PlayerManager.SetActivePlayers(new List<int> { 0 });
		PlayerManager.SnapPlayersToTransform(spawn);
		PlayerManager.TriggerPrimaryAction();
		h.Frames(2);
	}

	private static void Hold(GameHarness h, KeyCode key, bool down, int frames)
	{
		DeviceState.Hold(key, down);
		h.Frames(frames);
	}

	[Fact]
	public void RiderIsBuiltRiddenTiredCrashedAndRespawned()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Boot();
			h.Errors.Clear();
			Transform spawn = BuildTrack();
			IRagdoll player = PlayerManager.FirstPlayer;
			Transform bike = player.Controller.ActiveRoot;
			VehicleController2 vehicle = (VehicleController2)player.Controller.State;
			Assert.NotNull(bike.Find("Model/mergedMesh"));
			Assert.NotEmpty(player.Controller.InactiveRoot.GetComponentsInChildren<RagdollLimb>(true));

			// The run flow's events: the race starts (input to play mode, analytics caches the
			// vehicle), then the countdown completes.
			StartRun(h, spawn);
			EventBus.Trigger(GameEvent.RaceStarted);
			EventBus.Trigger(GameEvent.Gameplay);
			EventBus.Trigger(GameEvent.RaceStartCountdownCompleted);

			Hold(h, KeyCode.W, true, 120);
			Assert.True(bike.position.z > 2f, "no forward motion: " + bike.position);
			Assert.Equal(0f, bike.eulerAngles.y, 1);

			Hold(h, KeyCode.D, true, 120);
			float yaw = bike.eulerAngles.y;
			Assert.InRange(yaw, 5f, 90f);
			Assert.True(bike.position.x > 0f);
			// Released, the bike settles on its new heading instead of spinning on.
			Hold(h, KeyCode.D, false, 60);
			float settled = bike.eulerAngles.y;
			Assert.InRange(settled - yaw, 0f, 10f);
			h.Frames(60);
			Assert.Equal(settled, bike.eulerAngles.y, 0);

			Assert.Equal(1f, player.Controller.Link.StaminaFraction);
			Hold(h, KeyCode.Space, true, 60);
			Assert.True(player.Controller.Link.StaminaFraction < 0.97f);
			Hold(h, KeyCode.Space, false, 0);
			Hold(h, KeyCode.W, false, 1);

			// The trigger message the physics would send gets past GameFlowManager.IsReady only in
			// a running route, so the kill zone is entered through its own handler.
			GameObject killZone = new GameObject("KillZone");
			killZone.AddComponent<BoxCollider>();
			killZone.AddComponent<KillZone>().OnPlayerEnter(0, false);
			h.Frames(2);
			Assert.True(vehicle.IsRagdoll);
			Assert.True(player.Controller.InactiveRoot.gameObject.activeSelf);
			Assert.Contains(h.Log, line => line.Contains("Crash because ExternalTrigger"));

			StartRun(h, spawn);
			Assert.False(vehicle.IsRagdoll);
			Assert.False(player.Controller.InactiveRoot.gameObject.activeSelf);
			Assert.Equal(Vector3.zero, bike.position);
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void TheTKeyShowsTheSteeringArrowOnTheRiderWhileItRides()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			// The shortcut keys of a build whose config enables them.
			Pelnevia.Downhill.Config.GameConfig.ActiveConfig.uiConfigShortkeysEnabled = true;
			SteeringArrow arrow = Object.FindObjectOfType<SteeringArrow>();
			Renderer arrowRenderer = arrow.GetComponent<Renderer>();
			Transform bike = PlayerManager.FirstPlayer.Controller.ActiveRoot;
			Hold(run.Game, KeyCode.W, true, 30);
			Assert.False(arrowRenderer.enabled);

			run.Game.Press(KeyCode.T, 30);
			Assert.True(arrowRenderer.enabled);
			Assert.Equal(bike.position, arrow.transform.position);
			Assert.Equal(bike.eulerAngles.y, arrow.transform.eulerAngles.y, 3);
			Hold(run.Game, KeyCode.W, false, 0);
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void BikeOnlyBrakesBeforeTheCountdownCompletes()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Boot();
			StartRun(h, BuildTrack());
			EventBus.Trigger(GameEvent.RaceStarted);
			Hold(h, KeyCode.W, true, 60);
			Assert.Equal(0f, PlayerManager.FirstPlayer.Controller.ActiveRoot.position.z, 2);
			Hold(h, KeyCode.W, false, 0);
		}
	}

	[Fact]
	public void StaminaRunsOutUnderBoostAndRecoversAtRest()
	{
		using (GameHarness h = new GameHarness())
		{
			StaminaController stamina = new GameObject("Rider").AddComponent<StaminaController>();
			stamina.Reset();
			stamina.Stop();
			Assert.True(stamina.IsGrounded);
			stamina.SetThrottle(1f);
			Assert.Equal(0.95f, stamina.StaminaFraction, 3);

			for (int i = 0; i < 20; i++)
			{
				stamina.Stop();
				stamina.SetThrottle(1f);
			}
			Assert.False(stamina.CanBoost);
			Assert.False(stamina.IsBraking);

			stamina.SetThrottle(0f);
			float empty = stamina.StaminaFraction;
			stamina.SetThrottle(1f);
			Assert.Equal(empty + 0.08f, stamina.StaminaFraction, 3);
		}
	}
}
