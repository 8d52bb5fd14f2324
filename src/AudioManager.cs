/*
 * Drives the game's audio mixers from the saved audio settings. At startup it loads the mixer
 * asset, fades the SFX mixer to its off snapshot, and writes the four volume levels into the
 * master mixer as decibels. After that, bus events switch the SFX mixer between its on and off
 * snapshots and re-read the volumes.
 */
using Pelnevia.Framework;
using Pelnevia.Framework.Audio;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : Singleton<AudioManager>
{
    MixerGroups Mixer;

    public int MasterVolume { get; private set; }
    public int MusicVolume { get; private set; }
    public int UiVolume { get; private set; }
    public int SfxVolume { get; private set; }

    protected override void Initialize()
    {
        // Must run first, because the snapshot transition and refreshVolumes both read Mixer.
        getMixerReference();
        TransitionSnapShots(Mixer.SFX, Mixer.SFX_Off, 0.25f);
        refreshVolumes();

        EventBus.AddListener(GameEvent.PlayMusic, OnPlaySFX);
        EventBus.AddListener(GameEvent.StopMusic, OnStopSFX);

        EventBus.AddListener(GameEvent.OnUpdateVolume, refreshVolumes);
    }

    private void refreshVolumes()
    {
        GameOptions.AudioSettings presets = SettingsManager.Settings.Data.Audio;
        MasterVolume = presets.MasterVolume;
        MusicVolume = presets.MusicVolume;
        SfxVolume = presets.FXVolume;
        UiVolume = presets.UIVolume;

        // Each level goes to its own exposed parameter on the master mixer, always converted
        // through convertValueToDb.
        Mixer.Master.SetFloat("VolMaster", convertValueToDb(MasterVolume));
        Mixer.Master.SetFloat("VolUI", convertValueToDb(UiVolume));
        Mixer.Master.SetFloat("VolMusic", convertValueToDb(MusicVolume));
        Mixer.Master.SetFloat("VolSFX", convertValueToDb(SfxVolume));
    }

    private float convertValueToDb(int value)
    {
        // Treats value as a percentage. 100 gives 0 dB and 50 gives about -6 dB. 0 is clamped to
        // 0.0001, so it yields -80 dB instead of negative infinity.
        return Mathf.Log10(Mathf.Max(0.0001f, value * 0.01f)) * 20;
    }

    void getMixerReference()
    {
        Mixer = Resources.Load<MixerGroups>(ConfigPaths.AudioMixerGroupsPath);
    }

    private void TransitionSnapShots(AudioMixer mixCurr, AudioMixerSnapshot snapTo, float timeTransition)
    {
        // A single snapshot with weight 1 means the mixer blends fully to it over timeTransition
        // seconds.
        mixCurr.TransitionToSnapshots(new AudioMixerSnapshot[] { snapTo }, new float[] { 1.0f }, timeTransition);
    }

    private void OnPlaySFX()
    {
        TransitionSnapShots(Mixer.SFX, Mixer.SFX_On, 0.25f); 
    }

    private void OnStopSFX()
    {
        TransitionSnapShots(Mixer.SFX, Mixer.SFX_Off, 0.25f);
    }
}
