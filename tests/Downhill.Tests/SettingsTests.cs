/*
 * Tests of stored settings and the player profile, run inside a GameHarness, which supplies the
 * data path and the log. NewStart stands in for a restart: the next read of Options or the profile
 * store loads again from what PlayerPrefs holds, while the stored values themselves stay in place.
 * Options, Entry and StoredSettings read the current state afresh on every call, so they stay
 * valid across restarts. Tests that need a fresh load call NewStart before Boot or before the
 * first read.
 */
using System.IO;
using System.Linq;
using Pelnevia.Downhill.Config;
using Pelnevia.Framework.Audio;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

/// <summary>
/// Settings and the player profile: stored encrypted in PlayerPrefs, edited through the settings
/// bindings, saved on Apply, dropped on Back, applied to the engine, upgraded from older versions.
/// </summary>
public class SettingsTests
{
	/// <summary>
	/// The unreadable-settings test checks a log line that quotes this same key, so both must
	/// change together.
	/// </summary>
	private const string SettingsKey = "usr_settings";

	/// <summary>
	/// A new start of the game: the scene ends (the settings singleton hears SceneUnloaded) and the
	/// engine and PlayerPrefs cache are reset, so the next access loads from the file again.
	/// </summary>
	internal static void NewStart()
	{
		EventBus.Trigger(GameEvent.SceneUnloaded);
		EngineLoop.Reset();
	}

	/// <summary>
	/// Computed on every access from the active config's social game ID, so a different active
	/// config gives a different key.
	/// </summary>
	private static string ProfileKey => "usr_playerProfile_" + GameConfig.ActiveConfig.socialGameID;

	/// <summary>
	/// Expression-bodied, so after NewStart it returns the newly loaded options rather than an
	/// instance held from before the restart.
	/// </summary>
	private static GameOptions Options => SettingsManager.Settings.Data;

	/// <summary>The binding of one option, as the settings screen builds it.</summary>
	internal static SettingsBinder.AttributeBinding Entry(string label)
	{
		// Builds a new binder over the current options, flattens every binding's entries and takes
		// the first whose label matches exactly; First throws if no entry has the label.
		return new SettingsBinder(Options).Bindings.SelectMany(b => b.Entries).First(e => e.Label == label);
	}

	private static string StoredSettings()
	{
		// Reads through the decrypting wrapper; the null default means an absent key yields null.
		return EncryptedPlayerPrefs.GetString(SettingsKey, null);
	}

	[Fact]
	public void FirstStartStoresEncryptedDefaultsAndTheNextStartReadsThemBack()
	{
		using (var h = new GameHarness())
		{
			// Restarting before Boot makes the boot load the settings anew.
			NewStart();
			h.Boot();

			// The prefs file on disk holds the key names in the clear, which is all these two
			// checks look for.
			string file = File.ReadAllText(Path.Combine(h.DataPath, "playerprefs.json"));
			Assert.Contains(SettingsKey, file);
			Assert.Contains(ProfileKey, file);
			// A plain PlayerPrefs read does not show the field name, while the decrypting read
			// below does, so the stored value is encrypted.
			Assert.DoesNotContain("vMst", PlayerPrefs.GetString(SettingsKey, ""));
			Assert.Contains("\"vMst\":100", StoredSettings());
			Assert.Contains("\"vhl\":0", EncryptedPlayerPrefs.GetString(ProfileKey, null));

			// Changed without an explicit save; the restart still reads 40 back, while the
			// untouched FX volume keeps its default of 75.
			Options.Audio.MusicVolume = 40;
			NewStart();
			h.Boot();

			Assert.Equal(40, Options.Audio.MusicVolume);
			Assert.Equal(75, Options.Audio.FXVolume);
		}
	}

	/// <summary>The part of the named settings entry on the open screen (labels are localized).</summary>
	private static GameObject EntryPart(string prefix, string label, string part)
	{
		return GameHarness.FindActive(prefix + LocalizationManager.Localize(label)).transform.Find(part).gameObject;
	}

	private static void ShowCategory(GameHarness h, string label)
	{
		UnityEngine.UI.UIInput.Click(GameHarness.FindActive("CategoryButton_" + LocalizationManager.Localize(label)).transform.GetChild(0).gameObject);
		h.Frames(30);
	}

	[Fact]
	public void TheSettingsScreenSavesAToggleSliderAndDropdownOnApplyAndBackDropsAnEdit()
	{
		using (var h = new GameHarness())
		{
			NewStart();
			h.Boot();
			h.Click("SettingsButton");

			UnityEngine.UI.UIInput.Click(EntryPart("SettingsToggle_", "OPTIONS_GAME_BLOOD", "Toggle"));
			ShowCategory(h, "OPTIONS_CATEGORY_DISPLAY");
			UnityEngine.UI.UIInput.Click(EntryPart("SettingsEnum_", "OPTIONS_DISPLAY_RESOLUTION", "Next"));
			ShowCategory(h, "OPTIONS_CATEGORY_AUDIO");
			// The entry shows 40, not the raw 42, and 40 is also what Apply stores.
			EntryPart("SettingsSlider_", "OPTIONS_AUDIO_MUSIC", "Slider").GetComponent<UnityEngine.UI.Slider>().value = 42;
			Assert.Equal("40", EntryPart("SettingsSlider_", "OPTIONS_AUDIO_MUSIC", "Value").GetComponent<TMPro.TextMeshProUGUI>().text);
			// Until Apply the edits live only in memory, so the stored blood flag is still true.
			Assert.Contains("\"bld\":true", StoredSettings());

			h.Click("ApplyButton");
			Assert.Contains("\"bld\":false", StoredSettings());
			Assert.Contains("\"vMu\":40", StoredSettings());

			// An audio edit is heard at once; Back takes it back in the options and the mixer.
			AudioMixer master = Resources.Load<MixerGroups>(ConfigPaths.AudioMixerGroupsPath).Master;
			EntryPart("SettingsSlider_", "OPTIONS_AUDIO_MUSIC", "Slider").GetComponent<UnityEngine.UI.Slider>().value = 50;
			// Audio edits reach the mixer before Apply: 50 of 100 is a linear 0.5, and
			// 20·log10(0.5) gives -6.02 dB.
			master.GetFloat("VolMusic", out float live);
			Assert.Equal(-6.02f, live, 2);
			// With keyboard input the first Back leaves the focused entries, the second closes.
			h.Click("BackButton");
			h.Click("BackButton", 120);
			// Back restores the saved 40, which is 20·log10(0.4), or -7.96 dB, in the mixer.
			Assert.Equal(40, Options.Audio.MusicVolume);
			master.GetFloat("VolMusic", out float restored);
			Assert.Equal(-7.96f, restored, 2);
			// Reopened, the screen shows the stored value, not the dropped one.
			h.Click("SettingsButton");
			Assert.Equal("40", EntryPart("SettingsSlider_", "OPTIONS_AUDIO_MUSIC", "Value").GetComponent<TMPro.TextMeshProUGUI>().text);

			NewStart();
			h.Boot();
			Assert.False(Options.Game.Blood);
			// The single Next step on the resolution dropdown, saved by Apply, survives the
			// restart as a width of 1280.
			Assert.Equal(1280, Options.Display.Resolution.width);
			Assert.Equal(40, Options.Audio.MusicVolume);
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void UnreadableStoredSettingsGiveDefaultsThatAreStoredAgain()
	{
		using (var h = new GameHarness())
		{
			NewStart();
			// Written with plain PlayerPrefs, bypassing encryption, so the decrypting load cannot
			// read it.
			PlayerPrefs.SetString(SettingsKey, "not encrypted");

			// The first read of Options triggers the load, which falls back to defaults, logs the
			// key and writes the defaults back encrypted.
			Assert.Equal(100, Options.Audio.MasterVolume);
			Assert.Contains(h.Log, l => l.Contains("'usr_settings' cannot be read"));
			Assert.Contains("\"vMst\":100", StoredSettings());
		}
	}

	[Fact]
	public void AppliedGraphicsDisplayAndAudioChangesReachTheEngine()
	{
		using (var h = new GameHarness())
		{
			// The game's graphics and audio managers, and a camera with the post-processing layer
			// and volume, as a scene holds it.
			h.Boot();
			var camera = new GameObject("Camera");
			// Components added to an inactive object run Awake and OnEnable only on activation, so
			// the applier first runs with the layer, volume and profile already in place.
			camera.SetActive(false);
			PostProcessLayer layer = camera.AddComponent<PostProcessLayer>();
			var volumeObject = new GameObject("Volume");
			volumeObject.transform.SetParent(camera.transform);
			PostProcessVolume volume = volumeObject.AddComponent<PostProcessVolume>();
			volume.sharedProfile = ScriptableObject.CreateInstance<PostProcessProfile>();
			DepthOfField dof = volume.sharedProfile.AddSettings<DepthOfField>();
			AmbientOcclusion ao = volume.sharedProfile.AddSettings<AmbientOcclusion>();
			camera.AddComponent<GraphicsSettingsApplier>();
			camera.SetActive(true);
			Assert.True(dof.enabled.value);
			Assert.Equal(PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing, layer.antialiasingMode);
			Assert.Equal(ShadowQuality.All, QualitySettings.shadows);

			Options.Display.ResolutionIndex = 0;
			Options.Display.FullScreen = false;
			Options.Display.VSync = false;
			Options.Graphics.ShadowQuality = BoostLevel.None;
			Options.Graphics.AntiAliasing = BoostLevel.Light;
			Options.Graphics.DepthOfField = BoostLevel.None;
			Options.Audio.MusicVolume = 100;
			// One save pushes every change to the engine: index 0 gives width 1280, Light
			// anti-aliasing gives FXAA, and a music volume of 100 gives 0 dB.
			Options.SaveChanges();

			Assert.Equal(1280, Screen.width);
			Assert.False(Screen.fullScreen);
			Assert.Equal(0, QualitySettings.vSyncCount);
			Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
			Assert.Equal(PostProcessLayer.Antialiasing.FastApproximateAntialiasing, layer.antialiasingMode);
			Assert.False(dof.enabled.value);
			// Ambient occlusion was not changed here, so its effect stays enabled.
			Assert.True(ao.enabled.value);
			Resources.Load<MixerGroups>(ConfigPaths.AudioMixerGroupsPath).Master.GetFloat("VolMusic", out float music);
			Assert.Equal(0f, music, 3);
		}
	}

	[Fact]
	public void QualityPresetSetsItsTiersAndAManualTierMakesItCustom()
	{
		using (var h = new GameHarness())
		{
			NewStart();
			GameOptions.GraphicSettings g = Options.Graphics;
			int presetEvents = 0;
			EventBus.AddListener(GameEvent.SETTINGS_QUALITY_PRESET_CHANGED, () => presetEvents++);

			g.QualityLevel = RenderQuality.Lowest;
			Assert.Equal(new[] { BoostLevel.None, BoostLevel.None, BoostLevel.None, BoostLevel.None, BoostLevel.None },
				new[] { g.ShadowQuality, g.AntiAliasing, g.Particles, g.DepthOfField, g.AmbientOcclusion });
			Assert.True(g.AnisotropicFiltering);
			// One event for the one preset assignment.
			Assert.Equal(1, presetEvents);

			g.QualityLevel = RenderQuality.Extreme;
			Assert.Equal(new[] { BoostLevel.Extreme, BoostLevel.Extreme, BoostLevel.Strong, BoostLevel.Extreme, BoostLevel.Extreme },
				new[] { g.ShadowQuality, g.AntiAliasing, g.Particles, g.DepthOfField, g.AmbientOcclusion });

			g.ShadowQuality = BoostLevel.Light;
			// A manual tier switches the level to Disabled, which serves as custom, and leaves the
			// other tiers as the preset set them.
			Assert.Equal(RenderQuality.Disabled, g.QualityLevel);
			Assert.Equal(BoostLevel.Extreme, g.AntiAliasing);
			// Lowest and Extreme raised two events; the automatic switch to custom raised the
			// third.
			Assert.Equal(3, presetEvents);

			// Every value a preset stores has a choice in its dropdown.
			foreach (RenderQuality preset in new[] { RenderQuality.Lowest, RenderQuality.Light, RenderQuality.Strong, RenderQuality.Extreme })
			{
				// Disabled is left out of the loop because it is not a preset; for each remaining
				// preset, every choice entry's current value must be one of its dropdown's
				// choices.
				g.QualityLevel = preset;
				foreach (SettingsBinder.AttributeBinding entry in new SettingsBinder(Options).Bindings.SelectMany(b => b.Entries).Where(e => e.ControlKind == ControlKind.Choice))
				{
					// The message names the entry and the preset, so a failure points to the exact
					// pair.
					Assert.True(entry.DropdownOption.Choices.Choices.ContainsValue(entry.GetValue<int>()), entry + " at " + preset);
				}
			}

			// The saved preset is read back after a restart, and a manual tier still makes it custom.
			NewStart();
			// Extreme was the last preset the loop assigned, and it is read back after the restart
			// with no explicit save.
			Assert.Equal(RenderQuality.Extreme, Options.Graphics.QualityLevel);
			Options.Graphics.ShadowQuality = BoostLevel.Light;
			Assert.Equal(RenderQuality.Disabled, Options.Graphics.QualityLevel);
		}
	}

	[Fact]
	public void AnOlderSavedVersionIsUpgradedOnce()
	{
		using (var h = new GameHarness())
		{
			NewStart();
			Assert.Equal(1, Options.Game.SubVersion);
			NewStart();
			Assert.NotNull(Options);
			// A second restart on current data logs no upgrade.
			Assert.DoesNotContain(h.Log, l => l.StartsWith("Version upgrade"));

			// Lowering the stored version field from 1 to 0 makes the next load treat the save as
			// an older one.
			EncryptedPlayerPrefs.SetString(SettingsKey, StoredSettings().Replace("\"sbV\":1", "\"sbV\":0"));
			NewStart();
			Assert.Equal(1, Options.Game.SubVersion);

			Assert.Contains("Version upgrade 0.0 -> 0.1 - Checking for compatibility...", h.Log);
			Assert.Contains("Upgrading user settings:\n-- Upgrade from demo/pre alpha to alpha --", h.Log);
			// The upgraded version is stored, so a later start does not upgrade again.
			Assert.Contains("\"sbV\":1", StoredSettings());
		}
	}

	[Fact]
	public void AChangedActiveBikeSurvivesARestart()
	{
		using (var h = new GameHarness())
		{
			NewStart();
			// Set without an explicit save; the restart below must still read 2 back.
			SettingsManager.ProfileStore.Profile.Customization.ActiveVehicle = 2;
			NewStart();

			Assert.Equal(2, SettingsManager.ProfileStore.Profile.Customization.ActiveVehicle);
		}
	}
}
