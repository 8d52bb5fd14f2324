using System;
using Pelnevia.Downhill.Input;
using Pelnevia.Downhill.Input.Devices;
using Rewired;
using UnityEngine;

/// <summary>
/// Rewired input handler that owns a gamepad, a keyboard and a mouse device and reads the one the
/// player used last. With the mouse set to WithKeyboard, mouse and keyboard act as one device (mouse
/// steers, keyboard gives throttle). Menu actions are raised on the event bus as InputAction2.
/// </summary>
public class AdaptiveSwitchInputMethod : PlayerInputBehaviour
{
    /// <summary>
    /// Rewired actions forwarded to the event bus when pressed (see InputActionMap).
    /// </summary>
    private static readonly int[] s_menuActions = { 4, 5, 10, 11, 12, 13, 17, 18, 19, 20, 21, 22 };

    private const int BoostAction = 15;

    private Player m_player;

    private GamepadInput m_gamepad;
    private KeyboardInput m_keyboard;
    private MouseInput m_mouse;

    private InputDevice m_device = InputDevice.Keyboard;
    private ControllerType m_lastControllerType = ControllerType.Keyboard;

    private GamepadConfigurations m_gamepadConfiguration;
    private KeyboardConfigurations m_keyboardConfiguration;
    private MouseConfigurations m_mouseConfiguration;
    private int m_joystickCount;

    public bool HasGamepad => m_player.controllers.joystickCount > 0;

    public bool HasMouse => m_player.controllers.hasMouse;

    public bool HasKeyboard => m_player.controllers.hasKeyboard;

    public override InputDevice Device => m_device;

    public override string InputDeviceName => "InputMethod_AdaptiveSwitch";

    /// <summary>
    /// The boost button of the device in use, only in play mode.
    /// </summary>
    public override bool HasActiveInput
    {
        get
        {
            if (!IsInitialized || IsInMenuMode)
            {
                return false;
            }

            switch (m_device)
            {
                case InputDevice.Gamepad:
                    return m_gamepad.GetButton(BoostAction);
                case InputDevice.Mouse:
                    return m_mouse.GetButton(BoostAction);
                case InputDevice.MouseAndKeyboard:
                    return m_keyboard.GetButton(BoostAction) || m_mouse.GetButton(BoostAction);
                default:
                    return m_keyboard.GetButton(BoostAction);
            }
        }
    }

    /// <summary>
    /// Whether the player is giving input with the device in use.
    /// </summary>
    public override bool IsGivingInput
    {
        get
        {
            if (!IsInitialized)
            {
                return false;
            }

            switch (m_device)
            {
                case InputDevice.Gamepad:
                    return m_gamepad.IsActive;
                case InputDevice.Mouse:
                    return m_mouse.IsActive;
                case InputDevice.MouseAndKeyboard:
                    return m_keyboard.IsActive || m_mouse.IsActive;
                default:
                    return m_keyboard.IsActive;
            }
        }
    }

    /// <summary>
    /// Whether any of the player's controllers had input just now, in menus too.
    /// </summary>
    public override bool HasAnyInput
    {
        get
        {
            Controller last = m_player.controllers.GetLastActiveController();
            return last != null && ReInput.time.unscaledTime - last.GetLastTimeActive() < 0.1f;
        }
    }

    public override void ReadInput(out float horizontal, out float vertical)
    {
        switch (m_device)
        {
            case InputDevice.Gamepad:
                horizontal = m_gamepad.Steering;
                vertical = m_gamepad.Throttle;
                break;
            case InputDevice.Mouse:
                horizontal = m_mouse.Steering;
                vertical = m_mouse.Throttle;
                break;
            case InputDevice.MouseAndKeyboard:
                // The keyboard gives no steering and the mouse no throttle in this mode.
                horizontal = m_mouse.Steering + m_keyboard.Steering;
                vertical = m_keyboard.Throttle + m_mouse.Throttle;
                break;
            default:
                horizontal = m_keyboard.Steering;
                vertical = m_keyboard.Throttle;
                break;
        }

        horizontal = Mathf.Clamp(horizontal, -1f, 1f);
        vertical = Mathf.Clamp(vertical, -1f, 1f);
    }

    /// <summary>
    /// There is nothing to calibrate, so the callback runs at once.
    /// </summary>
    public override void RegisterCompletionCallback(Action callback)
    {
        callback();
    }

    public override void RumbleDevice(int playerIndex, float intensity, float duration)
    {
        m_gamepad.Rumble(intensity, duration);
    }

    public override void OnDestroy()
    {
        Destroy(gameObject);
    }

    protected override void OnPlayerAssigned(int playerIndex)
    {
        m_player = ReInput.players.GetPlayer(playerIndex);

        m_gamepad = new GamepadInput();
        m_keyboard = new KeyboardInput();
        m_mouse = new MouseInput();

        // The devices take the rider's getter first and the camera's second: MouseInput reads the
        // Camera from the second, GamepadInput turns the first's heading into the second's space.
        m_gamepad.Initialize(m_player, GetPlayerTransform, GetCameraTransform);
        m_keyboard.Initialize(m_player, GetPlayerTransform, GetCameraTransform);
        m_mouse.Initialize(m_player, GetPlayerTransform, GetCameraTransform);

        ApplyConfigurations(true);
    }

    protected override void OnEnabledChanged()
    {
        UpdateMaps();
    }

    protected override void OnModeChanged()
    {
        UpdateMaps();
    }

    protected override void ProcessInput()
    {
        ApplyConfigurations(false);

        m_gamepad.UpdateInput();
        m_keyboard.UpdateInput();
        m_mouse.UpdateInput();

        InputDevice previous = m_device;
        Controller last = m_player.controllers.GetLastActiveController();
        SelectDevice(last);
        // The prompts' glyphs follow the last used controller, in menus too, where the devices'
        // gameplay maps are off.
        ControllerType lastType = last != null ? last.type : ControllerType.Keyboard;
        if (m_device != previous || lastType != m_lastControllerType)
        {
            m_lastControllerType = lastType;
            // The settings screen and the button prompts (ICONS_UPDATED) follow the device.
            EventBus.Trigger(GameEvent.InputDeviceChanged);
        }

        for (int i = 0; i < s_menuActions.Length; i++)
        {
            if (m_player.GetButtonDown(s_menuActions[i]))
            {
                EventBus.Trigger(InputActionMap.ToEventType(s_menuActions[i]));
            }
        }
    }

    /// <summary>
    /// Switches to the device that has input this frame; without input the last device stays.
    /// In menus, where the gameplay maps are off, the controller used last is the device.
    /// </summary>
    private void SelectDevice(Controller last)
    {
        bool isCombined = m_mouseConfiguration == MouseConfigurations.WithKeyboard;
        bool isMenu = IsInMenuMode || !IsInputEnabled;

        // The gamepad reads the player's actions, which the keyboard also drives, and the mouse
        // steers while it rests, so each counts only when its controller was the last one used.
        if (last is Joystick && (isMenu || m_gamepad.IsActive))
        {
            m_device = InputDevice.Gamepad;
        }
        else if (last is Keyboard && m_keyboard.IsActive)
        {
            m_device = isCombined ? InputDevice.MouseAndKeyboard : InputDevice.Keyboard;
        }
        else if (last is Mouse && (isMenu || m_mouse.IsActive))
        {
            m_device = isCombined ? InputDevice.MouseAndKeyboard : InputDevice.Mouse;
        }
        else if (m_device != InputDevice.Gamepad)
        {
            // A configuration change moves a mouse or keyboard user between the combined and the
            // single device.
            if (isCombined)
            {
                m_device = InputDevice.MouseAndKeyboard;
            }
            else if (m_device == InputDevice.MouseAndKeyboard)
            {
                m_device = InputDevice.Keyboard;
            }
        }
    }

    /// <summary>
    /// Takes the device configurations from the input settings; the maps follow when they change
    /// or a pad is assigned.
    /// </summary>
    private void ApplyConfigurations(bool force)
    {
        int joystickCount = m_player.controllers.joystickCount;
        GameOptions.InputSettings settings = SettingsManager.Settings.Data.Input;
        GamepadConfigurations gamepad = settings.AdaptiveGamepad;
        MouseConfigurations mouse = settings.AdaptiveMouse;
        // Mouse steering with keyboard throttle needs the keyboard layout without steering.
        KeyboardConfigurations keyboard = mouse == MouseConfigurations.WithKeyboard ? KeyboardConfigurations.MouseSteering : settings.AdaptiveKeyboard;

        if (!force && gamepad == m_gamepadConfiguration && keyboard == m_keyboardConfiguration && mouse == m_mouseConfiguration && joystickCount == m_joystickCount)
        {
            return;
        }

        m_joystickCount = joystickCount;

        m_gamepadConfiguration = gamepad;
        m_keyboardConfiguration = keyboard;
        m_mouseConfiguration = mouse;

        m_gamepad.Configuration = gamepad;
        m_keyboard.Configuration = keyboard;
        m_mouse.Configuration = mouse;

        UpdateMaps();
    }

    /// <summary>
    /// Menu maps in menu mode and while input is disabled, gameplay maps otherwise.
    /// </summary>
    private void UpdateMaps()
    {
        if (m_player == null)
        {
            return;
        }

        bool menuMaps = IsInMenuMode || !IsInputEnabled;
        m_gamepad.SetMapsEnabled(menuMaps, false);
        m_keyboard.SetMapsEnabled(menuMaps, false);
        m_mouse.SetMapsEnabled(menuMaps, false);
    }
}
