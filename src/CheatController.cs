/*
 * Handles debug keyboard shortcuts during gameplay when the active GameConfig enables cheats.
 * Listeners registered in OnEnable keep two flags current, scene active and gameplay input
 * allowed, and scene activation also sets a one-second start delay. Update passes through those
 * gates, lets F5 queue a hard reset even with input disabled, then maps digit keys to loading a
 * track section or, with a modifier, choosing an unlocked vehicle. Section reloads and hard resets
 * both run through GameTime.Delay a second later rather than immediately.
 */
using Pelnevia.Downhill;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class CheatController : MonoBehaviour
{
    bool m_cheatsEnabled = false;
    bool m_inputDisabled = false;
    float m_waitTSec = 0.0f;

    void OnEnable()
    {
        // Level Lifecycle
        EventBus.AddListener(ActorEventId.SCENE_GAME_ENABLE, OnScene_Game_Enable);
        EventBus.AddListener(ActorEventId.SCENE_GAME_DISABLE, OnScene_Game_Disable);

        // Level Flow
        EventBus.AddListener(GameEvent.RELOAD_SCENE, RequestRestart);
        EventBus.AddListener(GameEvent.INPUT_DISABLE, OnInputDisable);
        EventBus.AddListener(GameEvent.INPUT_ENABLE, OnInputEnable);
    }

    void OnDisable()
    {
        // Level Lifecycle
        EventBus.RemoveListener(ActorEventId.SCENE_GAME_ENABLE, OnScene_Game_Enable);
        EventBus.RemoveListener(ActorEventId.SCENE_GAME_DISABLE, OnScene_Game_Disable);

        // Level flow
        EventBus.RemoveListener(GameEvent.RELOAD_SCENE, RequestRestart);
        EventBus.RemoveListener(GameEvent.INPUT_DISABLE, OnInputDisable);
        EventBus.RemoveListener(GameEvent.INPUT_ENABLE, OnInputEnable);
    }

    void OnScene_Game_Enable()
    {
        m_waitTSec = GameTime.GetTime() + 1.0f;
        // The flag follows the scene even when the config disables cheats; Update checks the
        // config again, and only the help text is skipped here.
        m_cheatsEnabled = true;
        if (!Pelnevia.Downhill.Config.GameConfig.ActiveConfig.cheatsEnabled)
        {
            return;
        }
        DebuggingOutput.AddOutput(
            "cheats_scene",
            "Cheats:\n"
                + "\t[0-9]: Load section X of current track\n"
                + "\t[Backspace]: Restart section\n"
                + "\t[F5]: Reload game"
        );
    }

    void OnScene_Game_Disable()
    {
        m_cheatsEnabled = false;
    }

    void OnInputDisable()
    {
        m_inputDisabled = true;
    }

    void OnInputEnable()
    {
        m_inputDisabled = false;
    }

    #region PUBLIC INTERFACE
    /// <summary>
    /// Three gates must pass: scene active, cheats configured, and the wait time set on scene
    /// enable or section reload elapsed.
    /// </summary>
    void Update()
    {
        // reject due to enabling delay?
        if (!m_cheatsEnabled || !Pelnevia.Downhill.Config.GameConfig.ActiveConfig.cheatsEnabled || m_waitTSec > GameTime.GetTime())
        {
            return;
        }

        // Checked before the input gate so a reload stays possible while gameplay input is
        // disabled.
        if (Input.GetKeyDown(KeyCode.F5))
        {
            Logger.Log(LogLevel.Debug, "Will reload scene 0 -> hard reset!");
            RequestRestart();
        }

        // reject due to disabled input
        if (m_inputDisabled)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            LoadSectionByNumber(1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            LoadSectionByNumber(2);
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            LoadSectionByNumber(3);
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            LoadSectionByNumber(4);
        }

        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            LoadSectionByNumber(5);
        }

        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            LoadSectionByNumber(6);
        }

        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            LoadSectionByNumber(7);
        }

        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            LoadSectionByNumber(8);
        }

        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            LoadSectionByNumber(9);
        }

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            // The 0 key stands for 10, after 9 on the keyboard row.
            LoadSectionByNumber(10);
        }

        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Period))
        {
            EventBus.Trigger(GameEvent.GUI_TOGGLE_AUTOPILOT_BUTTON_SET);
        }
    }

    void LoadSectionByNumber(int trackLevelNumber)
    {
        // LeftAlt or RightControl turns the key into a zero-based vehicle index: 1 selects index
        // 0, 0 selects index 9.
        if (
            Input.GetKey(KeyCode.LeftAlt)
            || Input.GetKey(KeyCode.RightControl)
        )
        {
            // with modifier: select the n-th available vehicle
            SelectVehicleByIndex(trackLevelNumber - 1);
        }
        else
        {
            // 1-10, directly number
            LoadSectionByLevelNumber(trackLevelNumber);
        }
    }

    void SelectVehicleByIndex(int index)
    {
        // Only vehicles the profile reports as unlocked are listed, so the index counts unlocked
        // vehicles only.
        List<Pelnevia.Downhill.Vehicle.Configuration.VehicleConfiguration> vehicles =
            Pelnevia.Downhill.Config.GameConfig.ActiveConfig.vehicleDB.GetVehicles(
                new Func<int, bool>(SettingsManager.ProfileStore.Profile.Unlock.IsUnlocked)
            );
        // Keys past the end of the unlocked list do nothing.
        if (index >= vehicles.Count)
        {
            return;
        }

        SettingsManager.ProfileStore.Profile.Customization.ActiveVehicle = vehicles[index].ID;
        PlayerManager.FirstPlayer.Apply(true);
        EventBus.Trigger(ArrowEventKind.RESTART_SECTION);
    }

    public void RequestRestart()
    {
        // Reached from F5 and from the RELOAD_SCENE event; the reset itself runs one second later.
        GameTime.Delay(HardReset, 1);
    }

    void LoadSectionByLevelNumber(int number)
    {
        // Keys are one-based and sections zero-based: key 3 sets section 2.
        GameFlowManager.CurrentRun.CurrentSection = number - 1;

        ReloadSection();
    }

    void ReloadSection()
    {
        // Pushing the gate to 1.5 s blocks further cheat keys until half a second after the
        // delayed restart fires at 1 s.
        m_waitTSec = GameTime.GetTime() + 1.5f;
        GameTime.Delay(OnScene_Game_Reloaded, 1);
    }

    #endregion

    static void HardReset()
    {
        InputManager.DestroyManager();
        // Scene 0 ends: its scene-bound singletons (SettingsManager) are built anew with it.
        EventBus.Trigger(GameEvent.SceneUnloaded);
        SceneManager.LoadScene(0, LoadSceneMode.Single);
    }

    static void OnScene_Game_Reloaded()
    {
        EventBus.Trigger(ArrowEventKind.RESTART_SECTION);
    }
}
