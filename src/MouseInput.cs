using Pelnevia.Downhill.Input.Devices;
using Rewired;
using UnityEngine;

/// <summary>
/// A concrete implementation of a Mouse. Supports different configurations of mouse inputs:
/// distance based, button based and mouse together with the keyboard.
/// </summary>
public class MouseInput : SteeringInputBase
{
    #region Members

    private Player _player;
    private Mouse _mouse;
    private System.Func<UnityEngine.Transform> _GetCharacter;
    private System.Func<UnityEngine.Transform> _GetCamera;

    /// <summary>
    /// Cached transform returned by the character getter.
    /// </summary>
    private Transform _character;
    /// <summary>
    /// Cached transform returned by the camera getter.
    /// </summary>
    private Transform _camera;
    /// <summary>
    /// Cached camera component of the _camera.
    /// </summary>
    private Camera _cameraComponent;

    /// <summary>
    /// Screen position of the mouse when a shortcut button was first pressed.
    /// </summary>
    private Vector2 _initialScreenPosition;

    /// <summary>
    /// Whether the mouse buttons ask for the boost action.
    /// </summary>
    private bool _boostPressed;

    /// <summary>
    /// Is the character making input this frame using any of the shortcut buttons.
    /// </summary>
    private bool _isInputMadeWithButtons;

    /// <summary>
    /// The main mouse configuration to use.
    /// </summary>
    private Pelnevia.Downhill.Input.Devices.MouseConfigurations _mouseConfiguration;

    /// <summary>
    /// 90° is where the steering curve switches to its steeper falloff and where distance throttle
    /// begins to fade.
    /// </summary>
    private const float IdealSteeringAngle = /*Half_PI*/1.5707964f;
    /// <summary>
    /// 170°. From 90° to this angle the distance throttle fades from its full value down to -1;
    /// above it the throttle is fixed at -1. The span is 80° = 1.3962635 rad.
    /// </summary>
    private const float StopSteeringAngle = 2.9670599f;

    #endregion Members

    #region Properties

    /// <summary>
    /// Get or set the mouse configuration.
    /// </summary>
    public Pelnevia.Downhill.Input.Devices.MouseConfigurations Configuration { get { return _mouseConfiguration; } set { if (_mouseConfiguration != value) { _mouseConfiguration = value; } } }

    #endregion Properties

    #region SteeringInputBase Implementation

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
        get
        {
            // Each configuration has its own test for activity. DistanceBased counts as active
            // only while a throttle button is held.
            switch (_mouseConfiguration)
            {
                case Pelnevia.Downhill.Input.Devices.MouseConfigurations.ButtonBased:
                    return Steering * Steering > /*epsilon*/0.01f;
                case Pelnevia.Downhill.Input.Devices.MouseConfigurations.WithKeyboard:
                    return ReInput.time.unscaledTime - _mouse.GetLastTimeActive() < /*Touch Threshold*/0.1f;
                case Pelnevia.Downhill.Input.Devices.MouseConfigurations.DistanceBased:
                    return _isInputMadeWithButtons;
                default:
                    break;
            }

            return true;
        }
    }

    /// <summary>
    /// Check if a button is pressed. Notice that we need to force the shortcuts to be always
    /// off due to mouse configurations.
    /// </summary>
    /// <param name="actionId"> Button's unique identifier. </param>
    /// <returns></returns>
    public bool GetButton(int actionId)
    {
        // Outside WithKeyboard, action 15 comes from the mouse-button logic in UpdateValues rather
        // than from the bound input.
        if (actionId == RewiredConsts.Action.BOOST && _mouseConfiguration != Pelnevia.Downhill.Input.Devices.MouseConfigurations.WithKeyboard)
        {
            return _boostPressed;
        }
        return _player.GetButton(actionId);
    }

    /// <summary>
    /// Initialize this input device.
    /// </summary>
    /// <param name="player"></param>
    /// <param name="characterGetter"></param>
    /// <param name="cameraGetter"></param>
    public void Initialize(Player player, System.Func<UnityEngine.Transform> characterGetter, System.Func<UnityEngine.Transform> cameraGetter)
    {
        _GetCamera = cameraGetter;
        _GetCharacter = characterGetter;
        _player = player;
        _mouse = player.controllers.Mouse;

        Logger.Log(LogLevel.Info, "Initialized MouseDevice for player {0}.", new object[] { _player.id });
    }

    /// <summary>
    /// Acquire the transforms from the getters.
    /// </summary>
    /// <returns> Has the transforms been acquired succesfully. </returns>
    private bool AcquireTransforms()
    {
        // The camera component is read from the transform returned by the camera getter, so
        // that transform must carry a Camera.
        if (_character != null && _cameraComponent != null && _camera != null)
        {
            return true;
        }

        _character = _GetCharacter();
        _camera = _GetCamera();

        if (_camera != null)
        {
            _cameraComponent = _camera.GetComponent<Camera>();
        }

        return _character != null && _cameraComponent != null && _camera != null;
    }

    /// <summary>
    /// Update method, update inputs and axes of the device.
    /// </summary>
    public void UpdateInput()
    {
        // The mouse is fetched again each frame in case controller assignment has changed since
        // Initialize.
        _mouse = _player.controllers.Mouse;
        UpdateValues(false);
    }

    /// <summary>
    /// Update implementation.
    /// </summary>
    /// <param name="isViewportPositionStored"> Should the ScreenPoint be known from the cached ScreenPosition? </param>
    private void UpdateValues(bool isViewportPositionStored)
    {
        // Reset first so that the early return below also reports no button input.
        _isInputMadeWithButtons = false;
        _boostPressed = false;

        float yValue = /*Zero*/0f;
        float xValue = /*Zero*/0f;

        if (!AcquireTransforms())
        {
            Steering = xValue;
            Throttle = yValue;

            return;
        }

        bool isForwardHeld = _player.GetButton(RewiredConsts.Action.MOUSE_ACCELERATE);
        bool isBackwardHeld = _player.GetButton(RewiredConsts.Action.MOUSE_BRAKE);

        bool isForwardDown = _mouse.GetButtonDownById(29);
        bool isBackwardDown = _mouse.GetButtonDownById(30);

        if (isViewportPositionStored)
        {
            // The anchor is captured only on the frame a button goes down while the other is not
            // held, so holding both keeps the first anchor.
            if (isForwardDown && !isBackwardHeld || isBackwardDown && !isForwardHeld)
                _initialScreenPosition = _mouse.screenPosition;
        }

        // In DistanceBased mode the mouse steers only while a button is held; the other modes
        // steer all the time.
        if (_mouseConfiguration != Pelnevia.Downhill.Input.Devices.MouseConfigurations.DistanceBased || isForwardHeld || isBackwardHeld)
        {    //  Acquire the values for forward and backwards acceleration.       
            UnityEngine.Vector2 cameraScreenPosition = CameraConstants.Zero;
            if (isViewportPositionStored)
            {
                cameraScreenPosition = _cameraComponent.ScreenToViewportPoint(_initialScreenPosition);
            }
            else
            {
                cameraScreenPosition = _cameraComponent.WorldToViewportPoint(_character.position);
            }

            UnityEngine.Vector2 mouseViewportPosition = _cameraComponent.ScreenToViewportPoint(_mouse.screenPosition);

            // Calculate the inputs from prior camera position.
            UnityEngine.Vector2 drivingForces = mouseViewportPosition - cameraScreenPosition;

            UnityEngine.Vector3 cameraDirection = _camera.InverseTransformDirection(_character.forward);
            // Atan2(x, z) gives the camera yaw in radians relative to the reference transform,
            // with 0 meaning straight ahead.
            float cameraAngle = UnityEngine.Mathf.Atan2(cameraDirection.x, cameraDirection.z);

            // Atan2(x, y) is measured from screen-up, so a cursor directly above the anchor gives
            // angle 0.
            float controlAngle = UnityEngine.Mathf.Atan2(drivingForces.x, drivingForces.y);

            float deltaAngle = AngleMath.DeltaAngle(controlAngle, cameraAngle);

            //
            //  return the input
            //
            xValue = SteeringCurve(deltaAngle);

            if (_mouseConfiguration == Pelnevia.Downhill.Input.Devices.MouseConfigurations.DistanceBased)
            {
                float targetForce = ComputeThrottleFromDistance(drivingForces.magnitude, UnityEngine.Mathf.Abs(deltaAngle));
                yValue += targetForce;
                _boostPressed = isBackwardHeld;
            }          
            else if (_mouseConfiguration == Pelnevia.Downhill.Input.Devices.MouseConfigurations.ButtonBased)
            {
                // Throttle moves toward +1, -1 or 0 by a frame-time-scaled step, so button presses
                // ramp instead of jumping.
                yValue = UnityEngine.Mathf.Lerp(Throttle, (isForwardHeld ? /*One*/1f : (isBackwardHeld ? /*Minus_One*/-1f : /*Zero*/0)), GameTime.GetDeltaTime() * /*Ten*/10);

                // Pressing both buttons together in ButtonBased mode triggers action 15.
                _boostPressed = isForwardHeld && isBackwardHeld;
            }           
        }

        _isInputMadeWithButtons = isForwardHeld || isBackwardHeld;

        Throttle = yValue;
        Steering = xValue;
    }

    /// <summary>
    /// Maps an angle in radians to a steering value in [-1, 1]. Zero gives 0 and ±90° gives full
    /// lock. For example, 45° gives x = -0.5, then 0.25, and (1 - 0.0625)² ≈ 0.88, with the sign
    /// flipped.
    /// </summary>
    private float SteeringCurve(float deltaAngle)
    {
            float x = -deltaAngle * /*Two_Over_PI*/0.63661975f;

            float xSign = UnityEngine.Mathf.Sign(x);

            x -= xSign;

            x *= x;

            // Past 90° the curve drops faster, so steering falls away as the target moves behind.
            if (UnityEngine.Mathf.Abs(deltaAngle) > IdealSteeringAngle)
            {
                x *= x; // 2-power the value in the case of angle being larger than straight left or straight right.
            }

            float val = /*One*/1f - x * x;

            return val * val * xSign;
    }
    /// <summary>
    /// Is based on the distance between the steering point and the current mouse point.
    /// </summary>
    /// <param name="distance"> Distance between the steering point and the mouse point in viewport space. </param>
    /// <param name="angle"> Absolute angle between the camera direction and the control direction. </param>
    /// <returns> The throttle value for the given distance and angle. </returns>
    public float ComputeThrottleFromDistance(float distance, float angle)
    {
        // A cubic in viewport distance. It is about -4.1 at distance 0 and about 0.49 at 0.5, so a
        // cursor near the anchor brakes and a far one accelerates.
        float difficutyMultiplierFunction = /*109.755f*/109.755f * distance * distance * distance -/*113.869f*/113.869f * distance * distance + /*40.9715f*/40.9715f * distance - /*4.1135f*/4.1135f;

        if (angle < IdealSteeringAngle)
        {
            return difficutyMultiplierFunction;
        }

        if (angle < StopSteeringAngle)
        {
            float speedAdjustment = /*One*/1f - (angle - IdealSteeringAngle) / 1.3962635f;
            // At 90° this gives the full cubic value; as the angle nears 170° it moves toward -1,
            // so targets behind the player brake.
            return speedAdjustment * difficutyMultiplierFunction + (speedAdjustment - /*One*/1f);
        }

        return /*Minus_One*/-1f;
    }

    /// <summary>
    /// Enable or disable the maps based their nature and the configuration.
    /// This method is to be used when redefining the control methods using menus.
    /// </summary>
    /// <param name="areMapsEnabled"> Should the main control maps be used?</param>
    /// <param name="isOverrideActive"> Not used by the mouse. </param>
    public void SetMapsEnabled(bool areMapsEnabled, bool isOverrideActive)
    {
        _isInputMadeWithButtons = false;
        foreach (ControllerMap map in _player.controllers.maps.GetAllMapsInCategory(0, ControllerType.Mouse))
        {
            map.enabled = areMapsEnabled;
        }

        foreach (ControllerMap labelMap in _player.controllers.maps.GetAllMapsInCategory(2, ControllerType.Mouse))
        {
            bool isEnabled = !areMapsEnabled && SelectControllerMapLayout(_mouseConfiguration) == labelMap.layoutId;
            labelMap.enabled = isEnabled;
        }
    }

    private int SelectControllerMapLayout(Pelnevia.Downhill.Input.Devices.MouseConfigurations configuration)
    {
        // Every configuration maps to layout 0, so the same mouse label map is always shown.
        return 0;
    }

    #endregion SteeringInputBase Implementation
}
