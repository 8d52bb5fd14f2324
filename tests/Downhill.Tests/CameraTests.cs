using System.Reflection;
using Pelnevia.Downhill.Cameras.Modifier;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

/// <summary>
/// The play camera of a route run (Cameras/PlayCamera, shown by the game's run start) following
/// the rider, with the track's camera zones and triggers; the menu rig (Cameras/MenuCamera) that
/// the pause shows; the capture helpers.
/// </summary>
public class CameraTests
{
	private static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	private static Transform Bike => PlayerManager.FirstPlayer.Controller.ActiveRoot;

	[Fact]
	public void TheCamerasOfARideFollowTheRiderZonesAndAppliedSettingsAndTheRunsShareOneFollowTrigger()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			// The play camera takes the stored settings (Strong: SMAA, aperture 4), then the applied ones.
			CameraController camera = ScreenManager2.CameraRig;
			Transform cam = camera.transform;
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

			// While the engine reports the camera's follow sphere inside an influence zone, the
			// camera takes the zone's distance and pitch.
			var zone = new GameObject("Zone");
			zone.AddComponent<SphereCollider>().radius = 40f;
			Set(zone.AddComponent<InfluenceZone>(), "m_parameters", new CameraModifierParameters { absolute = true, distanceMin = 30f, distanceMax = 30f, pitchMin = 80f, pitchMax = 80f });
			run.Game.Frames(120);
			float before = Vector3.Distance(cam.position, Bike.position);
			GameObject follow = GameHarness.FindActive("FollowCamera_TriggerCollider");
			follow.SendMessage("OnTriggerEnter", zone.GetComponent<Collider>());
			run.Game.Frames(60);
			Vector3 inside = cam.position - Bike.position;
			Assert.True(inside.magnitude > before + 10f, inside.magnitude + " vs " + before);
			Assert.True(Mathf.Asin(inside.normalized.y) * Mathf.Rad2Deg > 60f);
			follow.SendMessage("OnTriggerExit", zone.GetComponent<Collider>());
			run.Game.Frames(60);
			Assert.Equal(before, Vector3.Distance(cam.position, Bike.position), 1);

			// Riding, the camera follows at the mountain's heading of 30 degrees, above the rider and
			// within the configured 8..16 distance, looking at the rider and focused on it.
			DeviceState.Hold(KeyCode.W, true);
			run.Game.Frames(120);
			DeviceState.Hold(KeyCode.W, false);
			Vector3 toCamera = cam.position - Bike.position;
			Assert.InRange(Mathf.Atan2(toCamera.x, toCamera.z) * Mathf.Rad2Deg, 28f, 32f);
			Assert.True(toCamera.y > 2f);
			Assert.InRange(toCamera.magnitude, 8f, 17f);
			Assert.True(Vector3.Dot(cam.forward, -toCamera.normalized) > 0.95f);
			Assert.Equal(toCamera.magnitude, dof.focusDistance.value, 2);

			// Escape's pause clears the follow trigger of the zone it is in, and shows the menu rig:
			// its intro sway, at the applied depth of field of two thirds of its focal length.
			bool introFinished = false;
			EventBus.AddListener(GameEvent.IntroFinished, () => introFinished = true);
			follow.SendMessage("OnTriggerEnter", zone.GetComponent<Collider>());
			run.Game.Press(KeyCode.Escape, 30);
			Assert.Empty(follow.GetComponent<CameraFollowTrigger>().GetTrackedTargets());
			Transform pivot = GameHarness.FindActive("Pivot").transform;
			DepthOfField menuDof;
			pivot.GetComponent<PostProcessVolume>().sharedProfile.TryGetSettings(out menuDof);
			Assert.Equal(50f * 0.66f, menuDof.focalLength.value, 3);
			Assert.True(pivot.localPosition.z < -5f);
			Assert.False(introFinished);
			run.Game.Frames(90);
			Assert.Equal(0f, pivot.localPosition.z, 3);
			Assert.Equal(13f, menuDof.focusDistance.value, 3);
			Assert.True(introFinished);
			// Tilted up by 5 degrees, the rig's full sway turns the pivot down by 5 the short way.
			pivot.parent.localEulerAngles = new Vector3(-5f, 0f, 0f);
			pivot.parent.GetComponent<CameraRigAnimator>().PlayFullSway();
			run.Game.Frames(30);
			Assert.InRange(Quaternion.Angle(Quaternion.identity, pivot.localRotation), 1f, 4f);
			run.Game.Frames(40);
			Assert.Equal(5f, pivot.localEulerAngles.x, 2);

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
	public void LockOnZoneDrawsTheCameraAsTheRiderNearsIt()
	{
		using (var run = new RouteRunTests.Run())
		{
			// The zone, 12 units right of the rider's line and 35 ahead, joins the camera as the run starts.
			var zoneObject = new GameObject("LockOn");
			zoneObject.transform.position = new Vector3(11.5f, 0f, 35f);
			LockOnZone zone = zoneObject.AddComponent<LockOnZone>();
			Set(zone, "m_ignoreDistance", 30f);
			Set(zone, "m_lockOnDistance", 15f);
			run.Start();
			Transform cam = ScreenManager2.CameraRig.transform;

			// Far from the zone the camera frames the rider (about 4 to its right at the heading of
			// 30 degrees); once the rider is inside the lock-on distance it frames the zone instead.
			DeviceState.Hold(KeyCode.W, true);
			run.Game.Frames(30);
			Assert.InRange(cam.position.x - Bike.position.x, 3f, 5f);
			run.Game.Frames(330);
			DeviceState.Hold(KeyCode.W, false);
			Assert.InRange(cam.position.x - 11.5f, 3f, 5f);
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void TrackOutlinePullsTheCameraBackInside()
	{
		using (var run = new RouteRunTests.Run())
		{
			// An outline along the rider's line toward +z: its inside is the -x side. At the heading
			// of 30 degrees the camera would sit about 4 units out on the +x side.
			var outline = new GameObject("Outline");
			outline.SetActive(false);
			var spline = outline.AddComponent<Pelnevia.Framework.Graphics.Spline>();
			spline.GetPoints().Add(new Pelnevia.Framework.Graphics.SplinePoint { position = new Vector3(-0.5f, 0f, -50f) });
			spline.GetPoints().Add(new Pelnevia.Framework.Graphics.SplinePoint { position = new Vector3(-0.5f, 0f, 100f) });
			Set(outline.AddComponent<SplineTracker>(), "m_spline", spline);
			outline.SetActive(true);
			run.Start();
			run.Game.Frames(300);
			Assert.InRange(ScreenManager2.CameraRig.transform.position.x, -0.5f, 1.5f);
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void CameraModeTriggerBlendsToItsParametersAndResetFlagsBlendBack()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			Transform cam = ScreenManager2.CameraRig.transform;
			run.Game.Frames(60);
			float before = Vector3.Distance(cam.position, Bike.position);

			var zoomOut = new GameObject("ZoomOut", typeof(BoxCollider)).AddComponent<CameraModeTrigger>();
			Set(zoomOut, "m_overrideParameter", new CameraModifierParameters { absolute = true, distanceMin = 40f, distanceMax = 40f, pitchMin = 20f, pitchMax = 45f, verticalShiftMin = -0.1f, verticalShiftMax = 0.2f });
			Set(zoomOut, "m_blendTime", 1f);
			zoomOut.OnTriggerEnter(run.Rider);
			run.Game.Frames(30);
			float halfway = Vector3.Distance(cam.position, Bike.position);
			run.Game.Frames(60);
			float blended = Vector3.Distance(cam.position, Bike.position);
			Assert.InRange(halfway, before + 3f, blended - 3f);
			Assert.True(blended > 30f);

			// A reset trigger with the Distance flag blends the distance back to the default.
			var reset = new GameObject("Reset", typeof(BoxCollider)).AddComponent<CameraModeTrigger>();
			Set(reset, "m_mode", 2);
			Set(reset, "m_blendTime", 0.5f);
			reset.OnTriggerEnter(run.Rider);
			run.Game.Frames(60);
			Assert.Equal(before, Vector3.Distance(cam.position, Bike.position), 1);
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void CaptureHelpersPinTheCameraSetItsFieldOfViewAndHeading()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			CameraController camera = ScreenManager2.CameraRig;
			var holder = new GameObject("CaptureRig");
			holder.transform.position = new Vector3(5f, 6f, 7f);
			holder.AddComponent<FOVOverride>();
			holder.AddComponent<CameraHack>().m_cameraHeading = 90f;
			run.Game.Frames(30);
			Assert.Equal(60f, camera.TargetCamera.fieldOfView);
			Vector3 toCamera = camera.transform.position - Bike.position;
			Assert.InRange(Mathf.Atan2(toCamera.x, toCamera.z) * Mathf.Rad2Deg, 88f, 92f);

			holder.AddComponent<CameraAttacher>();
			run.Game.Frames(150);
			Assert.Equal(holder.transform, camera.transform.parent);
			Assert.Equal(new Vector3(5f, 6f, 7f), camera.transform.position);
			run.Game.AssertNoErrors();
		}
	}
}
