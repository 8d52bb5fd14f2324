/*
 * Turns keyboard input from a Rewired player into throttle and steering values, and switches the
 * keyboard's controller maps on or off for play, menus or an override. Initialize must run first,
 * because every other member reads the stored player.
 */
using Pelnevia.Downhill.Input.Devices;
using Rewired;
using UnityEngine;

public class KeyboardInput : SteeringInputBase
{
    #region Members

    private Player _player;

    private KeyboardConfigurations _keyboardConfiguration;

    #endregion Members

    #region Properties

    public KeyboardConfigurations Configuration { get { return _keyboardConfiguration; } set { if (_keyboardConfiguration != value) { _keyboardConfiguration = value; } } }

    #endregion Properties


    #region SteeringInputBase Implementation

    public float Steering { get; private set; }
    public float Throttle { get; private set; }

    public bool IsActive
    {
        get
        {
            // Active only if the keyboard was used less than 0.1 s before the current unscaled
            // time.
            return ReInput.time.unscaledTime - _player.controllers.Keyboard.GetLastTimeActive() < /*Touch Threshold*/0.1f;
        }
    }

    public bool GetButton(int actionId)
    {
        return _player.GetButton(actionId);
    }

    /// <summary>
    /// Only the player is kept; the keyboard does not use the character or camera getters.
    /// </summary>
    public void Initialize(Player player, System.Func<Transform> characterTransformGetter, System.Func<Transform> cameraTransformGetter)
    {
        _player = player;
    }

    public void UpdateInput()
    {
        Throttle = _player.GetAxis(RewiredConsts.Action.ACCELERATION_AXIS);
        // With MouseSteering the keyboard only gives throttle, so steering is held at zero.
        if (_keyboardConfiguration != Pelnevia.Downhill.Input.Devices.KeyboardConfigurations.MouseSteering)
        {
            Steering = _player.GetAxis(RewiredConsts.Action.STEER_RELATIVE_AXIS);
        }
        else
        {
            Steering = /*Zero*/0f;
        }
    }

    public void SetMapsEnabled(bool areMapsEnabled, bool isOverrideActive)
    {
        // With the override on, only layout 3 main maps are enabled and all label maps are off.
        bool enableMainMaps = areMapsEnabled && !isOverrideActive;
        // With areMapsEnabled false and no override, main maps are off and only the label map for
        // the current configuration is on.
        bool enableLabelMaps = !areMapsEnabled && !isOverrideActive;
        bool enableMouseSteeringMap = isOverrideActive;

        foreach (ControllerMap map in _player.controllers.maps.GetAllMapsInCategory(0, ControllerType.Keyboard))
        {
            // Example: areMapsEnabled true with no override enables every main map except layout
            // 3.
            bool isEnabled = (enableMainMaps && map.layoutId != 3)
                || (enableMouseSteeringMap && 3 == map.layoutId);

            map.enabled = isEnabled;
        }

        foreach (ControllerMap labelMap in _player.controllers.maps.GetAllMapsInCategory(2, ControllerType.Keyboard))
        {
            // A label map is enabled only if its layout matches the one SelectControllerMapLayout
            // picks for the current configuration.
            bool isEnabled = enableLabelMaps && SelectControllerMapLayout(_keyboardConfiguration) == labelMap.layoutId;
            labelMap.enabled = isEnabled;
        }
    }

    private int SelectControllerMapLayout(Pelnevia.Downhill.Input.Devices.KeyboardConfigurations configuration)
    {
        switch (configuration)
        {
            case Pelnevia.Downhill.Input.Devices.KeyboardConfigurations.Default:
                return RewiredConsts.Layout.Keyboard.DEFAULT;
            case Pelnevia.Downhill.Input.Devices.KeyboardConfigurations.Inverted:
                return RewiredConsts.Layout.Keyboard.DEFAULTINVERTED;
            case Pelnevia.Downhill.Input.Devices.KeyboardConfigurations.MouseSteering:
                return RewiredConsts.Layout.Keyboard.DEFAULTWITHOUTSTEERING;
            default:
                break;
        }

        return -1;
    }

    #endregion  SteeringInputBase Implementation

}
