using System.Reflection;
using Pelnevia.Downhill.Cameras.Modifier;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

/// <summary>
/// The play camera (Cameras/PlayCamera) as ScreenManager2 spawns it and GameFlowManager starts a
/// run, following a rider target; the menu rig (Cameras/MenuCamera); the capture helpers.
/// </summary>
public class CameraTests
{
	/// <summary>What the camera follows of a rider (the bike's MotionFollower in the game).</summary>
	private sealed class Rider : IVehicleBodyState
	{
		public Vector3 Position { get; set; }
		public Vector3 Velocity => Position;
		public Vector3 Normal { get; set; } = Vector3.back;
		public Vector3 AngularVelocity => Position;
		public float Mass => 10f;
		public CameraMotion Material => CameraMotion.PLAYER;
		public float Drag => 0f;
		public float Friction => 0f;
		public bool IsDestroyed => false;
	}

	private static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>
	/// ScreenManager2 shows the play camera (ShowOptions), the rider registers as a target, the
	/// route sets the heading, and the run starts as GameFlowManager.StartRun announces it.
	/// </summary>
	private static CameraController StartRun(Rider rider, float heading = 30f)
	{
		ManagedBehaviour.AddSingleton<ScreenManager2>(new GameObject("Main"));
		EventBus.FireEvent(ActorEventId.ShowOptions);
		ScreenManager2.Hud.AddTarget(rider);
		ScreenManager2.Hud.SetSmoothing(heading);
		EventBus.Dispatch(GameEvent.Action_Load_RaceScreen);
		return ScreenManager2.CameraRig;
	}

	private static void Ride(GameHarness h, Rider rider, Vector3 step, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			rider.Position += step;
			h.Frames(1);
		}
	}

	[Fact]
	public void PlayCameraFollowsTheRiderFromBehindAndFocusesOnIt()
	{
		using var h = new GameHarness();
		var rider = new Rider();
		Transform cam = StartRun(rider).transform;

		Ride(h, rider, new Vector3(0f, 0f, -0.2f), 120);

		Vector3 toCamera = cam.position - rider.Position;
		// Riding toward -z, the camera stays behind and above, at the mountain heading of 30
		// degrees and within the configured 8..16 distance, looking at the rider.
		Assert.InRange(Mathf.Atan2(toCamera.x, toCamera.z) * Mathf.Rad2Deg, 28f, 32f);
		Assert.True(toCamera.y > 2f);
		Assert.InRange(toCamera.magnitude, 8f, 17f);
		Assert.True(Vector3.Dot(cam.forward, -toCamera.normalized) > 0.95f);
		DepthOfField dof;
		Assert.True(cam.GetComponent<PostProcessVolume>().sharedProfile.TryGetSettings(out dof));
		Assert.Equal(toCamera.magnitude, dof.focusDistance.value, 2);
		h.AssertNoErrors();
	}

	[Fact]
	public void TheCamerasOfARideFollowTheAppliedSettingsAndTheRunsShareOneFollowTrigger()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			// The play camera takes the stored settings (Strong: SMAA, aperture 4), then the applied ones.
			CameraController camera = ScreenManager2.CameraRig;
			PostProcessLayer layer = camera.GetComponent<PostProcessLayer>();
			DepthOfField dof;
			Assert.True(camera.GetComponent<PostProcessVolume>().sharedProfile.TryGetSettings(out dof));
			Assert.Equal(PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing, layer.antialiasingMode);
			Assert.Equal(4f, dof.aperture.value);
			GameOptions.GraphicSettings graphics = SettingsManager.Settings.Data.Graphics;
			graphics.AntiAliasing = BoostLevel.Extreme;
			graphics.DepthOfField = BoostLevel.Extreme;
			graphics.Persist();
			Assert.Equal(PostProcessLayer.Antialiasing.TemporalAntialiasing, layer.antialiasingMode);
			Assert.Equal(2.8f, dof.aperture.value);

			// The follow trigger is inside a zone; Escape's pause clears it, and the menu rig shows
			// the applied depth of field at two thirds of its focal length.
			var zone = new GameObject("Zone");
			zone.AddComponent<SphereCollider>();
			zone.AddComponent<InfluenceZone>();
			GameObject follow = GameHarness.FindActive("FollowCamera_TriggerCollider");
			follow.SendMessage("OnTriggerEnter", zone.GetComponent<Collider>());
			run.Game.Frames(60);
			run.Game.Press(KeyCode.Escape, 30);
			Assert.Empty(follow.GetComponent<CameraFollowTrigger>().GetTrackedTargets());
			DepthOfField menuDof;
			GameHarness.FindActive("Pivot").GetComponent<PostProcessVolume>().sharedProfile.TryGetSettings(out menuDof);
			Assert.Equal(50f * 0.66f, menuDof.focalLength.value, 3);

			// Back at the main menu and off on a second run, the camera keeps its one follow trigger.
			run.Game.Click("QuitToMenuButton");
			Assert.True(run.Game.RunUntil(() => !run.SceneLoaded, 120), "route scene still loaded");
			GameFlowManager2.OpenOptions();
			Assert.True(run.Game.RunUntil(() => GameFlowManager.IsReady && run.SceneLoaded, 300));
			Assert.Single(Object.FindObjectsOfType<CameraFollowTrigger>());
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void CameraStaysStillUntilTheRunStartsAndAfterItEnds()
	{
		using var h = new GameHarness();
		ManagedBehaviour.AddSingleton<ScreenManager2>(new GameObject("Main"));
		EventBus.FireEvent(ActorEventId.ShowOptions);
		var rider = new Rider();
		ScreenManager2.Hud.AddTarget(rider);
		Transform cam = ScreenManager2.CameraRig.transform;
		Vector3 before = cam.position;
		Ride(h, rider, new Vector3(0f, 0f, -0.2f), 30);
		Assert.Equal(before, cam.position);

		EventBus.Dispatch(GameEvent.Action_Load_RaceScreen);
		Ride(h, rider, new Vector3(0f, 0f, -0.2f), 30);
		Assert.NotEqual(before, cam.position);

		EventBus.Dispatch(GameEvent.Action_Load_MainMenu);
		Vector3 ended = cam.position;
		Ride(h, rider, new Vector3(0f, 0f, -0.2f), 30);
		Assert.Equal(ended, cam.position);
	}

	[Fact]
	public void LockOnZoneDrawsTheCameraAsTheRiderNearsIt()
	{
		using var h = new GameHarness();
		var zoneObject = new GameObject("LockOn");
		zoneObject.transform.position = new Vector3(12f, 0f, -40f);
		LockOnZone zone = zoneObject.AddComponent<LockOnZone>();
		Set(zone, "m_ignoreDistance", 30f);
		Set(zone, "m_lockOnDistance", 15f);
		var rider = new Rider();
		Transform cam = StartRun(rider, 0f).transform;

		// Far from the zone the camera frames the rider (x = 0); once the rider is inside the
		// lock-on distance it frames the zone instead.
		Ride(h, rider, new Vector3(0f, 0f, -0.2f), 30);
		Assert.InRange(cam.position.x, -0.5f, 0.5f);
		Ride(h, rider, new Vector3(0f, 0f, -0.2f), 170);
		Assert.InRange(cam.position.x, 11.5f, 12.5f);
		h.AssertNoErrors();
	}

	[Fact]
	public void TrackOutlinePullsTheCameraBackInside()
	{
		using var h = new GameHarness();
		// An outline along the track toward -z: its inside is the +x side.
		var outline = new GameObject("Outline");
		outline.SetActive(false);
		var spline = outline.AddComponent<Pelnevia.Framework.Graphics.Spline>();
		spline.GetPoints().Add(new Pelnevia.Framework.Graphics.SplinePoint { position = new Vector3(0f, 0f, 50f) });
		spline.GetPoints().Add(new Pelnevia.Framework.Graphics.SplinePoint { position = new Vector3(0f, 0f, -100f) });
		Set(outline.AddComponent<SplineTracker>(), "m_spline", spline);
		outline.SetActive(true);
		var rider = new Rider();
		// At heading 270 the camera would sit about 10 units out on the -x side.
		Transform cam = StartRun(rider, 270f).transform;
		h.Frames(300);
		Assert.InRange(cam.position.x, -2f, 0f);
		h.AssertNoErrors();
	}

	[Fact]
	public void InfluenceZoneChangesDistanceAndPitchWhileTheCameraIsInside()
	{
		using var h = new GameHarness();
		var zoneObject = new GameObject("Zone");
		zoneObject.transform.position = new Vector3(0f, 0f, -20f);
		zoneObject.AddComponent<SphereCollider>().radius = 40f;
		InfluenceZone zone = zoneObject.AddComponent<InfluenceZone>();
		Set(zone, "m_parameters", new CameraModifierParameters { absolute = true, distanceMin = 30f, distanceMax = 30f, pitchMin = 80f, pitchMax = 80f });
		var rider = new Rider { Position = new Vector3(0f, 0f, -16f) };
		Transform cam = StartRun(rider, 0f).transform;
		h.Frames(60);
		float before = Vector3.Distance(cam.position, rider.Position);

		// The engine reports the camera's follow sphere entering the zone's collider.
		GameObject follow = GameHarness.FindActive("FollowCamera_TriggerCollider");
		follow.SendMessage("OnTriggerEnter", zoneObject.GetComponent<Collider>());
		h.Frames(60);
		Vector3 inside = cam.position - rider.Position;
		Assert.True(inside.magnitude > before + 10f, inside.magnitude + " vs " + before);
		Assert.True(Mathf.Asin(inside.normalized.y) * Mathf.Rad2Deg > 60f);

		follow.SendMessage("OnTriggerExit", zoneObject.GetComponent<Collider>());
		h.Frames(60);
		Assert.Equal(before, Vector3.Distance(cam.position, rider.Position), 1);
		h.AssertNoErrors();
	}

	[Fact]
	public void CameraModeTriggerBlendsToItsParametersAndResetFlagsBlendBack()
	{
		using var h = new GameHarness();
		var rider = new Rider();
		Transform cam = StartRun(rider, 0f).transform;
		h.Frames(60);
		float before = Vector3.Distance(cam.position, rider.Position);

		var zoomOut = new GameObject("ZoomOut").AddComponent<CameraModeTrigger>();
		Set(zoomOut, "m_overrideParameter", new CameraModifierParameters { absolute = true, distanceMin = 40f, distanceMax = 40f, pitchMin = 20f, pitchMax = 45f, verticalShiftMin = -0.1f, verticalShiftMax = 0.2f });
		Set(zoomOut, "m_blendTime", 1f);
		zoomOut.OnPlayerEnter(0, false);
		h.Frames(30);
		float halfway = Vector3.Distance(cam.position, rider.Position);
		h.Frames(60);
		float blended = Vector3.Distance(cam.position, rider.Position);
		Assert.InRange(halfway, before + 3f, blended - 3f);
		Assert.True(blended > 30f);

		// A reset trigger with the Distance flag blends the distance back to the default.
		var reset = new GameObject("Reset").AddComponent<CameraModeTrigger>();
		Set(reset, "m_mode", 2);
		Set(reset, "m_blendTime", 0.5f);
		reset.OnPlayerEnter(0, false);
		h.Frames(60);
		Assert.Equal(before, Vector3.Distance(cam.position, rider.Position), 1);
		h.AssertNoErrors();
	}

	[Fact]
	public void HardImpactShakesTheCameraBrieflyAndLightOnesDoNot()
	{
		using var h = new GameHarness();
		var rider = new Rider();
		Transform cam = StartRun(rider).transform;
		// Left to settle with the rider standing still.
		h.Frames(300);
		Vector3 rest = cam.position;

		// A scrape below the impact thresholds neither shakes nor reaches the rumble receiver.
		new ImpactRelay(null, 0).Relay(0.1f, 1f);
		h.Frames(1);
		Assert.Equal(rest, cam.position);

		ScreenManager2.CameraRig.SetTilt(1f, 1f);
		h.Frames(1);
		Assert.True(Vector3.Distance(rest, cam.position) > 0.01f);

		// The shake lasts at most 0.4 s.
		h.Frames(30);
		Assert.Equal(rest, cam.position);
		h.AssertNoErrors();
	}

	[Fact]
	public void MenuRigPlaysItsIntroSwayWhenShown()
	{
		using var h = new GameHarness();
		bool introFinished = false;
		EventBus.AddListener(GameEvent.IntroFinished, () => introFinished = true);
		ManagedBehaviour.AddSingleton<ScreenManager2>(new GameObject("Main"));
		EventBus.FireEvent(ActorEventId.ShowMenu);
		Transform pivot = GameHarness.FindActive("Pivot").transform;
		DepthOfField dof;
		Assert.True(pivot.GetComponent<PostProcessVolume>().sharedProfile.TryGetSettings(out dof));

		h.Frames(30);
		Assert.True(pivot.localPosition.z < -5f);
		Assert.False(introFinished);

		h.Frames(90);
		Assert.Equal(0f, pivot.localPosition.z, 3);
		Assert.Equal(13f, dof.focusDistance.value, 3);
		Assert.True(introFinished);
		h.AssertNoErrors();
	}

	[Fact]
	public void CaptureHelpersPinTheCameraSetItsFieldOfViewAndHeading()
	{
		using var h = new GameHarness();
		var rider = new Rider();
		CameraController camera = StartRun(rider, 0f);
		var holder = new GameObject("CaptureRig");
		holder.transform.position = new Vector3(5f, 6f, 7f);
		holder.AddComponent<FOVOverride>();
		holder.AddComponent<CameraHack>().m_cameraHeading = 90f;
		h.Frames(30);
		Assert.Equal(60f, camera.TargetCamera.fieldOfView);
		Vector3 toCamera = camera.transform.position - rider.Position;
		Assert.InRange(Mathf.Atan2(toCamera.x, toCamera.z) * Mathf.Rad2Deg, 88f, 92f);

		holder.AddComponent<CameraAttacher>();
		h.Frames(150);
		Assert.Equal(holder.transform, camera.transform.parent);
		Assert.Equal(new Vector3(5f, 6f, 7f), camera.transform.position);
		h.AssertNoErrors();
	}
}
