using Pelnevia.Downhill.Input.Devices;
using Pelnevia.Framework;
using Rewired;
using UnityEngine;

/// <summary>
/// Gamepad steering source. Absolute mode turns the left stick direction into steering relative to
/// the camera; Relative modes pass one axis straight through.
/// </summary>
public class GamepadInput : SteeringInputBase
{
    #region Members

    private Player _player;

    private System.Func<Transform> _GetCharacter;
    private System.Func<Transform> _GetCamera;

    /// <summary>
    /// Local forward direction of the character.
    /// </summary>
    private Transform _characterForward;
    /// <summary>
    /// Local forward direction of the camera.
    /// </summary>
    private Transform _cameraForward;

    /// <summary>
    /// Rotation angle of the relative actions. Equals Steering if GamePad configuration is set to Relative.
    /// </summary>
    private float _rotationAngle;

    private Vector2D _localForward;

    private Vector2D _leftStick = VectorDefaults.Zero;

    private GamepadConfigurations _gamepadConfiguration;

    /// <summary>
    /// Number of vibrations started and not yet stopped.
    /// </summary>
    private int numOfVibrationsStarted;

    #endregion Members

    #region Properties

    /// <summary>
    /// The configuration system to be used.
    /// </summary>
    public Pelnevia.Downhill.Input.Devices.GamepadConfigurations Configuration { get { return _gamepadConfiguration; } set { if (_gamepadConfiguration != value) { _gamepadConfiguration = value; } } }

    #endregion Properties

    #region SteeringInputBase Implementation

    public bool GetButton(int actionId)
    {
        return _player.GetButton(actionId);
    }

    /// <summary>
    /// Normalized movement value of the input device in X-axis.
    /// </summary>
    public float Steering { get; private set; }

    /// <summary>
    /// Normalized movement value of the input device in Y-axis.
    /// </summary>
    public float Throttle { get; private set; }

    /// <summary>
    /// Whether player is currently controlling with this input method.
    /// </summary>
    public bool IsActive
    {
        // Squared values are compared against 0.01, so either axis must exceed 0.1 in magnitude
        // before the gamepad counts as active.
        get { return Throttle * Throttle > /*EPSILON*/0.01f || Steering * Steering > /*EPSILON*/0.01f; }
    }

    /// <summary>
    /// Do the initial setup for the input device.
    /// </summary>
    /// <param name="player">The rewired.Player to read the input from.</param>
    /// <param name="characterTransformGetter">Function for retrieving the character being controlled using this device.</param>
    /// <param name="cameraTransformGetter">Function for retrieving the character camera transform.</param>
    public void Initialize(Rewired.Player player, System.Func<UnityEngine.Transform> characterTransformGetter, System.Func<UnityEngine.Transform> cameraTransformGetter)
    {
        _leftStick = default(Pelnevia.Framework.Vector2D);

        _GetCamera = cameraTransformGetter;
        _GetCharacter = characterTransformGetter;
        _player = player;
    }

    /// <summary>
    /// Acquire the forward transforms from the getters.
    /// </summary>
    /// <returns>Has the transforms been acquired succesfully.</returns>
    private bool AcquireTransforms()
    {
        // Both transforms are cached after the first success; the getters are only called again
        // while either is still null.
        if (_characterForward != null && _cameraForward != null)
        {
            return true;
        }

        _characterForward = _GetCharacter();
        _cameraForward = _GetCamera();

        return _characterForward != null && _cameraForward != null;
    }

    /// <summary>
    /// Read the current input values.
    /// </summary>
    public void UpdateInput()
    {
        // Throttle is read the same way in every configuration; only Steering depends on the
        // configuration.
        Throttle = _player.GetAxis(RewiredConsts.Action.ACCELERATION_AXIS);

        // A configuration not listed here leaves Steering at its previous value.
        switch (_gamepadConfiguration)
        {
            case Pelnevia.Downhill.Input.Devices.GamepadConfigurations.Absolute:

                _leftStick.x = _player.GetAxis(RewiredConsts.Action.STEER_ABSOLUTE_HORIZONTAL_AXIS);
                _leftStick.z = _player.GetAxis(RewiredConsts.Action.STEER_ABSOLUTE_VERTICAL_AXIS);
                Steering = ComputeAbsoluteSteering(_leftStick);
                break;
            case Pelnevia.Downhill.Input.Devices.GamepadConfigurations.Relative:
            case Pelnevia.Downhill.Input.Devices.GamepadConfigurations.RelativeInverted:

                _rotationAngle = _player.GetAxis(RewiredConsts.Action.STEER_RELATIVE_AXIS);
                Steering = ComputeRelativeSteering(_rotationAngle);
                break;
        }
    }

    /// <summary>
    /// Update the values for XMovement based on the absolute method.
    /// </summary>
    /// <param name="inputVector"> Input vector that indicates the direction of the control. </param>
    /// <returns> XMovement value for the input. </returns>
    private float ComputeAbsoluteSteering(Pelnevia.Framework.Vector2D inputVector)
    {
        // Without both transforms, steering is zero rather than using a stale camera direction.
        if (!AcquireTransforms())
        {
            return /*Zero*/0f;
        }

        float result = /*Zero*/0f;

        float magSqr = inputVector.sqrMagnitude;

        // Sticks resting near the centre (length under 0.1) give zero steering, so drift does not
        // steer.
        if (/*EPSILON*/magSqr > 0.01f)
        {
            // Character forward rotation relative to camera forward.
            UnityEngine.Vector3 characterForward = _characterForward.forward;
            // The vertical part of the character forward is dropped so that its pitch does not
            // affect steering.
            characterForward.y = /*Zero*/0f;

            UnityEngine.Vector3 localForward = _cameraForward.InverseTransformDirection(characterForward);

            /*Cache*/_localForward.x = localForward.x;
            float angle =
                (localForward.y == /*Zero*/0f)
                ? /*Zero*/0f
                : UnityEngine.Mathf.Atan(localForward.y / localForward.z);
            /*Cache*/_localForward.z = localForward.z / UnityEngine.Mathf.Cos(angle);

            // Normalize to avoid exaggerating small input differences.
            inputVector.Normalize();
            // Both vectors are normalized so that the dot product below measures only the angle
            // between them; stick strength comes back in later through magSqr.
            _localForward.Normalize();

            result = Pelnevia.Framework.Vector2D.Dot(inputVector, _localForward);

            Pelnevia.Framework.Vector2D rightDirection = new Pelnevia.Framework.Vector2D(-inputVector.z, inputVector.x);
            // The result is +1 or -1 and decides which way to turn. Mathf.Sign returns 1 for zero,
            // so an exact alignment counts as the positive side.
            float rightness = UnityEngine.Mathf.Sign(Pelnevia.Framework.Vector2D.Dot(_localForward, rightDirection));

            if (result < /*Zero*/0f)
            {
                // An even power makes a negative dot product positive and pushes it toward 0
                // unless it is near -1, so a stick held behind the camera still steers hard. For
                // example, -0.9 becomes about 0.35.
                result = UnityEngine.Mathf.Pow(result, /*Ten*/10f);
            }

            // 1 - dot² is largest when the stick is perpendicular to the camera and zero when it
            // points along it. For example, a dot of 0.6 with magSqr 0.5 gives 0.64 × 0.5 = 0.32
            // before the sign is applied.
            result = (/*One*/1f - result * result) * magSqr * rightness;
        }

        return result;
    }

    /// <summary>
    /// Update the values for XMovement based on the relative method.
    /// </summary>
    /// <param name="rotationAngle"> The steering controls, (normalized) input along the x-axis. </param>
    /// <returns> XMovement between [-1, 1]. </returns>
    private float ComputeRelativeSteering(float rotationAngle)
    {
        return rotationAngle;
    }

    /// <summary>
    /// Enable or disable the maps based their nature and the configuration.
    /// This method is to be used when redefining the control methods using menus.
    /// </summary>
    /// <param name="areMapsEnabled"> Should the pad be used or should it be disabled? </param>
    /// <param name="isOverrideActive"> Not used by the gamepad. </param>
    public void SetMapsEnabled(bool areMapsEnabled, bool isOverrideActive)
    {
        // Category 0 holds the gameplay maps; they are switched as a whole for every joystick.
        foreach (ControllerMap map in _player.controllers.maps.GetAllMapsInCategory(0, ControllerType.Joystick))
        {
            map.enabled = areMapsEnabled;
        }

        // Category 2 holds the label maps. Only one of them, the layout matching the current
        // configuration, is enabled, and only while gameplay maps are off.
        foreach (ControllerMap labelMap in _player.controllers.maps.GetAllMapsInCategory(2, ControllerType.Joystick))
        {
            bool isEnabled = !areMapsEnabled && SelectControllerMapLayout(_gamepadConfiguration) == labelMap.layoutId;
            labelMap.enabled = isEnabled;
        }
    }

    /// <summary>
    /// Maps a configuration to a label map layoutId. An unknown configuration gives -1, which
    /// matches no layout, so no label map is enabled.
    /// </summary>
    private int SelectControllerMapLayout(Pelnevia.Downhill.Input.Devices.GamepadConfigurations configuration)
    {
        switch (configuration)
        {
            case Pelnevia.Downhill.Input.Devices.GamepadConfigurations.Absolute:
                return RewiredConsts.Layout.Joystick.STEERINGABSOLUTE;
            case Pelnevia.Downhill.Input.Devices.GamepadConfigurations.Relative:
                return RewiredConsts.Layout.Joystick.STEERINGRELATIVE;
            case Pelnevia.Downhill.Input.Devices.GamepadConfigurations.RelativeInverted:
                return RewiredConsts.Layout.Joystick.STEERINGRELATIVEINVERTED;
            default:
                break;
        }

        return -1;
    }

    /// <summary>
    /// Start vibrating the input device.
    /// </summary>
    /// <param name="intensity"> Vibration speed of both motors, between [0, 1]. </param>
    /// <param name="duration"> Amount of time in seconds the vibration is in effect. </param>
    public void Rumble(float intensity, float duration)
    {
        foreach (Rewired.Joystick element in _player.controllers.Joysticks)
        {
            if (element.supportsVibration && element.vibrationMotorCount > 0)
            {
                element.SetVibration(intensity, intensity);
            }
        }

        // Each Rumble schedules its own StopRumble, so the count tracks overlapping vibrations.
        ++numOfVibrationsStarted;

        // The scheduled StopRumble runs after duration whether or not a later Rumble changed the
        // intensity.
        GameTime.Delay(StopRumble, duration);
    }

    public void StopRumble()
    {
        // Motors are stopped only when this call ends the last outstanding vibration, so a shorter
        // rumble cannot cut off a longer one that is still running.
        if (numOfVibrationsStarted < 2)
        {
            foreach (Rewired.Joystick element in _player.controllers.Joysticks)
            {
                if (element.supportsVibration && element.vibrationMotorCount > 0)
                {
                    element.StopVibration();
                }
            }
        }

        --numOfVibrationsStarted;
    }

    #endregion SteeringInputBase Implementation
}
