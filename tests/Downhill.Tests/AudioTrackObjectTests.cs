using System.Linq;
using System.Reflection;
using Pelnevia.Framework.Audio;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// The mixer volumes from the options, and the track objects that react to the rider of a route
/// run: the relay and its responders, the collectible, the water splash and the impact prop.
/// </summary>
public class AudioTrackObjectTests
{
	private static AudioClipGroup ClipGroup(string name, bool is3D)
	{
		var group = ScriptableObject.CreateInstance<AudioClipGroup>();
		typeof(AudioClipGroup).GetField("m_clips", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(group, new[] { AudioClip.Create(name, 44100, 1, 44100, false) });
		typeof(AudioClipGroup).GetField("m_is3DSound", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(group, is3D);
		return group;
	}

	private static AudioSource Playing(string clipName)
	{
		return Object.FindObjectsOfType<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip != null && s.clip.name == clipName);
	}

	private static void Set(Component component, string field, object value)
	{
		component.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, value);
	}

	private static float Db(int percent)
	{
		return Mathf.Log10(Mathf.Max(0.0001f, percent * 0.01f)) * 20;
	}

	private static float RollingVolume()
	{
		return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.clip != null && s.clip.name == "Roll").Select(s => s.volume).DefaultIfEmpty(0f).Max();
	}

	private static int PlayingCount(string clipName)
	{
		return Object.FindObjectsOfType<AudioSource>().Count(s => s.isPlaying && s.clip != null && s.clip.name == clipName);
	}

	/// <summary>Gives the blank clip at that Resources path a length of 1 s, so that its playing shows.</summary>
	private static void Lengthen(string clipPath)
	{
		typeof(AudioClip).GetField("m_length", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Resources.Load<AudioClip>(clipPath), 1f);
	}

	/// <summary>A box of the route's ground (the Ground layer) whose top lies at the given height, from z onward.</summary>
	private static void AddGround(float top, float z)
	{
		var ground = new GameObject("Ground") { layer = LayerNames.GroundLayer };
		ground.transform.position = new Vector3(0f, top - 1f, z + 200f);
		ground.AddComponent<BoxCollider>().size = new Vector3(400f, 2f, 400f);
	}

	[Fact]
	public void TheBikesSoundsFollowTheRideItsLandingItsHitAndItsCrash()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			// The route scene's trail (top at -1, RouteRunTests.Run) ends at z = 5 in a drop of 1 m;
			// a step of 0.7 m rises at z = 9.
			GameHarness.FindActive("Ground").transform.position = new Vector3(0f, -2f, -195f);
			AddGround(-2f, 5f);
			AddGround(-1.3f, 9f);
			foreach (string clip in new[] { "Hit", "Groan", "RagdollImpact" })
			{
				Lengthen("Audio/Clips/" + clip);
			}
			// The ground rolls with the clip "Roll": silent at the spawn, heard once the bike rolls.
			run.Game.Frames(10);
			Assert.Equal(0f, RollingVolume(), 3);
			DeviceState.Hold(KeyCode.W, true);
			run.Game.Frames(120);
			Assert.True(RollingVolume() > 0.05f, "rolling loop silent while riding");

			// The landing plays the ground's impact once, at the pitch of its clip group's range.
			Assert.True(run.Game.RunUntil(() => PlayingCount("Impact") > 0, 120), "no landing sound");
			run.Game.Frames(15);
			AudioSource landing = Playing("Impact");
			Assert.Equal(1, PlayingCount("Impact"));
			Assert.Equal(1f, landing.pitch, 3);
			Assert.True(landing.volume > 0f);

			// The front wheel hits the step: the rider's hit and groan, and a crash that ends the
			// ride's sound.
			var vehicle = (VehicleController2)PlayerManager.FirstPlayer.Controller.State;
			Assert.True(run.Game.RunUntil(() => vehicle.IsRagdoll, 120), "no crash at the step");
			DeviceState.Hold(KeyCode.W, false);
			Assert.NotNull(Playing("Hit"));
			Assert.NotNull(Playing("Groan"));
			run.Game.Frames(60);
			Assert.Equal(0f, RollingVolume(), 3);

			// The ragdoll's limb hits the ground, as the physics would report it, at 8 m/s.
			Rigidbody limb = PlayerManager.FirstPlayer.Controller.InactiveRoot.GetComponentInChildren<Rigidbody>();
			limb.gameObject.SendMessage("OnCollisionEnter", new Collision(null, new Vector3(0f, 8f, 0f)));
			Assert.Equal(0.7f, Playing("RagdollImpact").volume, 3);

			// The restart rides again from the spawn.
			run.Game.Click("RestartButton");
			DeviceState.Hold(KeyCode.W, true);
			run.Game.Frames(120);
			DeviceState.Hold(KeyCode.W, false);
			Assert.True(RollingVolume() > 0.05f, "rolling loop silent on the ride after the restart");

			// With the bike's sound switched off, the hit at the step is not heard.
			vehicle.GetComponent<BikeSoundController>().enabled = false;
			DeviceState.Hold(KeyCode.W, true);
			Assert.True(run.Game.RunUntil(() => vehicle.IsRagdoll, 240), "no crash at the step after the restart");
			DeviceState.Hold(KeyCode.W, false);
			Assert.Null(Playing("Groan"));
			Assert.Null(Playing("Hit"));
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void MixerVolumesFollowTheOptionsAndTheirChanges()
	{
		using (GameHarness game = new GameHarness().Boot())
		{
			MixerGroups mixer = Resources.Load<MixerGroups>("Audio/AudioMixerGroups");
			GameOptions.AudioSettings audio = SettingsManager.Settings.Data.Audio;
			float value;
			Assert.True(mixer.Master.GetFloat("VolMaster", out value));
			Assert.Equal(Db(audio.MasterVolume), value, 3);
			mixer.Master.GetFloat("VolUI", out value);
			Assert.Equal(Db(audio.UIVolume), value, 3);
			Assert.Same(mixer.SFX_Off, mixer.SFX.currentSnapshot);

			// A changed volume, saved as the settings screen does: 50 % is about -6 dB, 0 % is -80 dB.
			audio.MusicVolume = 50;
			audio.FXVolume = 0;
			audio.Persist();
			mixer.Master.GetFloat("VolMusic", out value);
			Assert.Equal(-6.0206f, value, 3);
			mixer.Master.GetFloat("VolSFX", out value);
			Assert.Equal(-80f, value, 3);
			game.AssertNoErrors();
		}
	}

	[Fact]
	public void RiderEnteringARelayTriggersEachResponderKindOncePerCooldownAndOnlyDuringTheRun()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			GameHarness game = run.Game;
			Collider rider = run.Rider;
			var relayObject = new GameObject("Relay");
			relayObject.AddComponent<BoxCollider>();
			var target = new GameObject("Gate");
			var toggle = relayObject.AddComponent<GameObjectToggle>();
			Set(toggle, "m_target", target);
			Set(toggle, "m_reset", true);
			var animated = new GameObject("Animated");
			animated.AddComponent<Animator>();
			var animatorTrigger = animated.AddComponent<AnimatorTrigger>();
			Set(animatorTrigger, "m_animatorTriggerName", "Open");
			animated.SetActive(false);
			animated.SetActive(true);
			var sign = new GameObject("Sign");
			sign.AddComponent<TextMeshPro>();
			var clearer = sign.AddComponent<TextClearer>();
			sign.GetComponent<TextMeshPro>().text = "Gate closed";
			var audioTrigger = relayObject.AddComponent<AudioGroupTrigger>();
			Set(audioTrigger, "m_audioClipGroup", ClipGroup("Bell", true));
			var relay = relayObject.AddComponent<EventRelay>();
			Set(relay, "m_eventReceiver", new System.Collections.Generic.List<Component> { toggle, animatorTrigger, clearer, audioTrigger, relayObject.transform });
			relay.Reset();
			Assert.False(target.activeSelf);
			Assert.True(relayObject.GetComponent<BoxCollider>().isTrigger);

			relay.OnTriggerEnter(rider);

			Assert.True(target.activeSelf);
			Assert.True(animated.GetComponent<Animator>().GetBool("Open"));
			Assert.Equal(string.Empty, sign.GetComponent<TextMeshPro>().text);
			AudioSource bell = Playing("Bell");
			Assert.NotNull(bell);
			Assert.Equal(relayObject.transform.position, bell.transform.position);

			// A second contact during the cooldown is ignored.
			target.SetActive(false);
			relay.OnTriggerEnter(rider);
			Assert.False(target.activeSelf);

			// Reset puts the toggle back and queues the animator's reset.
			relay.Reset();
			Assert.False(target.activeSelf);
			Assert.True(animated.GetComponent<Animator>().GetBool("Reset"));

			// Once the run is left through the pause menu, contacts are ignored.
			game.Frames(60);
			game.Press(KeyCode.Escape, 30);
			game.Click("QuitToMenuButton");
			relay.OnTriggerEnter(rider);
			Assert.False(target.activeSelf);
			game.AssertNoErrors();
		}
	}

	[Fact]
	public void CollectibleIsCollectedOncePerReset()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			GameHarness game = run.Game;
			Collider rider = run.Rider;
			var collectible = new GameObject("Coin");
			collectible.AddComponent<SphereCollider>();
			Collectible coin = collectible.AddComponent<Collectible>();
			coin.Reset();

			coin.OnTriggerEnter(rider);
			game.Frames(40);
			coin.OnTriggerEnter(rider);
			Assert.Single(game.Log, l => l.Contains("Collected 'TrackCollectible'"));
			coin.Reset();
			coin.OnTriggerEnter(rider);
			Assert.Equal(2, game.Log.Count(l => l.Contains("Collected 'TrackCollectible'")));
		}
	}

	[Fact]
	public void WaterSplashPlaysItsSoundWithTheVolumeOfTheSpeed()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			var water = new GameObject("Water");
			water.AddComponent<BoxCollider>().isTrigger = true;
			WaterSplashEmitter emitter = water.AddComponent<WaterSplashEmitter>();
			var splash = new GameObject("Splash");
			splash.AddComponent<ParticleSystem>();
			splash.AddComponent<VelocityParticles>();
			Set(emitter, "m_waterParticlePrefab", splash);
			Set(emitter, "m_splashAudioGroup", ClipGroup("Splash", true));
			// The rider rides into the water: the volume is 0.05 of its speed squared.
			DeviceState.Hold(KeyCode.W, true);
			run.Game.Frames(90);
			DeviceState.Hold(KeyCode.W, false);
			Vector3 velocity = run.Rider.attachedRigidbody.velocity;
			water.SendMessage("OnTriggerEnter", run.Rider);

			AudioSource sound = Playing("Splash");
			Assert.NotNull(sound);
			Assert.Equal(velocity.sqrMagnitude * 0.05f, sound.volume, 4);
			Assert.Single(water.GetComponentsInChildren<VelocityParticles>(), p => p.gameObject != splash);
		}
	}

	[Fact]
	public void ARockHitEmitsAndSoundsByTheImpactForceAndOnlyAHardHitShakesTheCamera()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			GameHarness game = run.Game;
			var rock = new GameObject("Rock");
			rock.AddComponent<BoxCollider>();
			var shake = new GameObject("Shake");
			shake.transform.SetParent(rock.transform, false);
			var dust = new GameObject("Dust");
			dust.AddComponent<ParticleSystem>();
			dust.AddComponent<WindForce>();
			rock.SetActive(false);
			ImpactEffect effect = rock.AddComponent<ImpactEffect>();
			Set(effect, "m_shakeOnCrash", true);
			Set(effect, "m_shakeTransform", shake.transform);
			Set(effect, "m_particlePrefab", dust);
			Set(effect, "m_emissionCount", 5f);
			Set(effect, "m_impactAudioGroup", ClipGroup("Rock", false));
			rock.SetActive(true);
			effect.Reset();
			// The camera settles on the rider standing at the spawn.
			game.Frames(300);
			Transform camera = ScreenManager2.CameraRig.transform;
			Vector3 rest = camera.position;

			// An impact of force 0.6: the sound at volume 0.6 and a burst of 5 x 0.6 = 3 particles.
			effect.OnCollisionEnter(new Collision(run.Rider, new Vector3(0f, 0f, -0.6f)));
			game.Frames(1);

			AudioSource sound = Playing("Rock");
			Assert.NotNull(sound);
			Assert.Equal(0.6f, sound.volume, 4);
			Assert.Equal(3, rock.GetComponentInChildren<ParticleSystem>().particleCount);
			game.Frames(60);
			Assert.Equal(Quaternion.identity, shake.transform.localRotation);

			// The hit reaches the bike: one of force 3 stays below the camera shake's threshold, one
			// of 8 shakes the camera briefly.
			effect.OnCollisionEnter(new Collision(run.Rider, new Vector3(0f, 0f, -3f)));
			game.Frames(1);
			Assert.Equal(rest, camera.position);
			effect.OnCollisionEnter(new Collision(run.Rider, new Vector3(0f, 0f, -8f)));
			game.Frames(1);
			Assert.True(Vector3.Distance(rest, camera.position) > 0.01f);
			game.Frames(30);
			Assert.Equal(rest, camera.position);
			game.AssertNoErrors();
		}
	}
}
