/*
 * Turns touch and mouse input into steering and acceleration values for a player's vehicle. Two
 * tilt modes read the steer field as a signed input. Two swipe modes compare the swipe direction
 * with the vehicle's on-screen heading. ReadInput dispatches by mode and clamps both outputs, and
 * both paths ease toward their targets by m_filterStrength times the frame time.
 */
using System;
using UnityEngine;
using Pelnevia.Downhill.Input;

public class TouchSteeringController : PlayerInputBehaviour
{
    public enum SteerMode
    {
        Tilt,
        TiltInverted,
        TouchScreen,
        TouchWorld
    }

    [SerializeField] SteerMode m_controlMode;
    [SerializeField] SteerInput m_steerInputField;
    [SerializeField] PedalButton m_accelerationButton;
    [SerializeField] PedalButton m_decelerationButton;
    [SerializeField] AnimationCurve m_accelerationMapping;
    [SerializeField] bool m_useBrakeButton = true;
    [SerializeField] bool m_useAccelerateButton = true;
    [SerializeField] float m_steerInputScale = 1f;
    [SerializeField] float m_filterStrength = 1f;

    float steering;
    float acceleration;
    bool mousePrimaryDown;
    Transform m_vehicleRoot;

    ControlCalibrator m_calibrator;
    TouchJoystick m_joystick;
    IVehicleKinematics m_vehicleKinematics;

    const float pi2  = Mathf.PI / 2f;
    /// <summary>
    /// Upper angle bound for EvaluateAcceleration; at or past it the swipe result is -1.
    /// </summary>
    const float pi3 = 2.9670599f;

    public override InputDevice Device
    {
        get
        {
            return InputDevice.Mouse;
        }
    }

    public override string InputDeviceName => "InputMethod_Touch";

    public bool UseAccelerateButton 
    { 
        set
        { 
            m_useAccelerateButton = value; 
            setGameObjectsActive();
        } 
        get 
        { 
            return m_useAccelerateButton;
        } 
    }

    public bool UseBrakeButton
    {
        set 
        { 
            m_useBrakeButton = value; 
            setGameObjectsActive();
        } 
        get 
        { 
            return m_useBrakeButton; 
        }
    }

    public override bool HasActiveInput => mousePrimaryDown;

    public override bool HasAnyInput => IsGivingInput || HasActiveInput;

    public SteerMode ControlMode 
    { 
        set 
        { 
            m_controlMode = value;
            setGameObjectsActive();
            // The new mode is also written into the settings data, which OnPlayerAssigned reads
            // back.
            SettingsManager.Settings.Data.Input.Touch_UIMode = m_controlMode;
        }
        get 
        { 
            return m_controlMode;
        }
    }

    protected override void OnPlayerAssigned(int playerID)
    {
        // Because worldPositionStays is false, the overlay keeps its local layout under the
        // canvas. Sibling index 2 fixes its draw order among the canvas children.
        transform.SetParent(OverlayManager.OverlayCanvas.transform, false);
        transform.SetSiblingIndex(2);

        m_calibrator = m_steerInputField.GetComponent<ControlCalibrator>();

        m_joystick = FindObjectOfType<TouchJoystick>();

        steering = 0f;
        acceleration = 0f;

        m_controlMode = SettingsManager.Settings.Data.Input.Touch_UIMode;
        setGameObjectsActive();
    }

    protected override void OnModeChanged()
    {
        if (!IsInMenuMode)
        {
            m_vehicleKinematics = playerContext.Controller.State as IVehicleKinematics;
        }

        // The held flag is cleared on every mode change and stays false until ProcessInput reads
        // the mouse again.
        mousePrimaryDown = false;
    }

    protected override void OnEnabledChanged()
    {
    }

    public override void OnDestroy()
    {
        Destroy(gameObject);
    }

    public override bool IsGivingInput
    {
        get
        {
            return m_steerInputField.IsActive() || (m_useAccelerateButton && m_accelerationButton.IsPressed()) || (m_useBrakeButton && m_decelerationButton.IsPressed());
        }
    }

    public override void ReadInput(out float output_steering, out float output_acceleration)
    {
        switch(m_controlMode)
        {
            case SteerMode.Tilt:
            case SteerMode.TiltInverted:
                getDefaultInput();
                break;
            case SteerMode.TouchScreen:
                getAbsoluteSwipeInput(true);
                break;
            case SteerMode.TouchWorld:
                getAbsoluteSwipeInput(false);
                break;
        }

        // Only these outputs are clamped. The stored smoothed values can go past ±1, for example
        // when m_steerInputScale is above 1.
        output_steering = Mathf.Clamp(steering, -1f, 1f);
        output_acceleration = Mathf.Clamp(acceleration, -1f, 1f);

        if(m_joystick != null)
        {
            m_joystick.SetTouchVisual(m_steerInputField.IsActive(), m_steerInputField.GetTouchPosition(), !(m_controlMode == SteerMode.TouchWorld), true, (m_controlMode == SteerMode.TouchScreen || m_controlMode == SteerMode.TouchWorld));
        }
    }

    public override void RegisterCompletionCallback(Action action)
    {
        // m_calibrator is set in OnPlayerAssigned, so this must run after a player is assigned.
        m_calibrator.RegisterCallback(action, false, true);
    }

    protected override void ProcessInput()
    {
        // Mouse button 0 (the primary button or touch) counts as held input, and never while in
        // menu mode.
        mousePrimaryDown = !IsInMenuMode && UnityEngine.Input.GetMouseButton(0);

        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            EventBus.Trigger(InputAction2.Pause);
        }

        if(UnityEngine.Input.GetKeyDown(KeyCode.KeypadEnter) || UnityEngine.Input.GetKeyDown(KeyCode.Return))
        {
            EventBus.Trigger(InputAction2.Confirm);
        }

        // O toggles between the two swipe modes through ControlMode, so visibility and settings
        // follow. From either tilt mode it switches to TouchWorld.
        if (UnityEngine.Input.GetKeyDown(KeyCode.O))
        {
            if (m_controlMode == SteerMode.TouchWorld)
            {
                ControlMode = SteerMode.TouchScreen;
            }
            else
            {
                ControlMode = SteerMode.TouchWorld;
            }
        }
    }

    private void setGameObjectsActive()
    {
        switch (m_controlMode)
        {
            // The tilt modes show both pedal buttons regardless of the two flags. The swipe modes
            // show each button only when its flag is set.
            case SteerMode.Tilt:
            case SteerMode.TiltInverted:   
                m_accelerationButton.gameObject.SetActive(true);
                m_decelerationButton.gameObject.SetActive(true);
                m_steerInputField.gameObject.SetActive(true);
                break;
            case SteerMode.TouchScreen:
            case SteerMode.TouchWorld:
                m_accelerationButton.gameObject.SetActive(m_useAccelerateButton);
                m_decelerationButton.gameObject.SetActive(m_useBrakeButton);
                m_steerInputField.gameObject.SetActive(true);
                break;
        }
    }

    private void getDefaultInput()
    {
        // The target is the steer input, negated and scaled, and negated once more in
        // TiltInverted. Mathf.Lerp clamps its factor to [0, 1], so a factor at or above 1 jumps
        // straight to the target.
        steering = Mathf.Lerp(steering, -m_steerInputField.GetInput() * m_steerInputScale * (m_controlMode == SteerMode.TiltInverted ? -1f : 1f), m_filterStrength * Time.deltaTime);

        var acceleration_ = m_accelerationButton.GetInput();
        var deceleration = m_decelerationButton.GetInput();

        var tempAcceleration = acceleration_ - deceleration;

        tempAcceleration += 0.01f;
        // The +0.01 keeps equal accelerate and brake input at 0.01, so no penalty applies.
        // Accelerate 0 and brake 0.5 give -0.49; with steering 0.6 this drops by 0.18 to -0.67.
        if (tempAcceleration <= 0f)
        {
            tempAcceleration -= steering * steering * 0.5f; // Reduce acceleration rapidly when turning.
        }

        acceleration = Mathf.Lerp(acceleration, tempAcceleration, m_filterStrength * Time.deltaTime);
    }

    private void getAbsoluteSwipeInput(bool desktopMode)
    {
        // The root is looked up once and cached. If none exists yet, the frame leaves steering and
        // acceleration unchanged.
        if(m_vehicleRoot == null)
        {
            m_vehicleRoot = playerContext.Controller.ActiveRoot;
            if(m_vehicleRoot == null)
            {
                return;
            }
        }

        // Read from buttons first
        float newAcceleration = 0f;

        if(m_useBrakeButton)
        {
            newAcceleration -= m_decelerationButton.GetInput();
        }

        if(m_useAccelerateButton)
        {
            newAcceleration += m_accelerationButton.GetInput();
        }

        // Now from swipe
        float newSteering = 0f;

        if (m_steerInputField.IsActive())
        {
            Vector2 touchVector;
            // TouchScreen measures the swipe from where the touch began. TouchWorld measures it
            // from the vehicle's position projected into the viewport.
            if(desktopMode)
            {
                touchVector = GetCamera().ScreenToViewportPoint(m_steerInputField.GetTouchStartPosition());
            }
            else
            {
                touchVector = GetCamera().WorldToViewportPoint(m_vehicleRoot.position);
            }
            Vector2 swipeVector = GetCamera().ScreenToViewportPoint(m_steerInputField.GetTouchPosition());
            Vector2 direction = swipeVector - touchVector;

            Vector3 localVectorUnnormalized = GetCameraTransform().InverseTransformDirection(m_vehicleRoot.forward);
            // The heading angle is taken in the camera's x-z plane from its forward axis, and the
            // swipe angle in viewport x-y from the up axis. Their difference is how far the swipe
            // turns away from the heading.
            float dirAngle = Mathf.Atan2(localVectorUnnormalized.x, localVectorUnnormalized.z);
            float swipeAngle = Mathf.Atan2(direction.x, direction.y);
            float angleDelta = AngleMath.DeltaAngle(dirAngle, swipeAngle);
            
            newSteering = getRemappedSteering(angleDelta);
            float swipeAcceleration = EvaluateAcceleration(direction.magnitude, Mathf.Abs(angleDelta));

            // Swipe acceleration counts only when the accelerate button is off. If the brake
            // button is on, only the positive part counts, and with both buttons on the swipe only
            // steers.
            if(!m_useAccelerateButton)
            {
                if(!m_useBrakeButton)
                {
                    newAcceleration += swipeAcceleration;
                }
                else
                {
                    newAcceleration += Mathf.Max(0f, swipeAcceleration);
                }
            }
        }

        steering = Mathf.Lerp(steering, newSteering, m_filterStrength * Time.deltaTime);
        acceleration = Mathf.Lerp(acceleration, newAcceleration, m_filterStrength * Time.deltaTime);
    }

    float getRemappedSteering(float n)
    {
        // Scales the angle so that ±π/2 maps to ∓1. The sign flip makes a negative delta steer
        // positive.
        float shiftedScaledAngle = -n * 0.6366197751f;

        float rectifiedScale = Mathf.Sign(shiftedScaledAngle);
        float offsetFromParabola = shiftedScaledAngle - rectifiedScale;
        offsetFromParabola *= offsetFromParabola;

        // Past π/2 the offset is squared again, so the output falls back. Traced: n = 0 gives 0
        // (Mathf.Sign(0) is 1), n = -π/4 gives about 0.88, n = -π/2 gives 1, and n = -π gives 0.
        if (Mathf.Abs(n) > pi2)
        {
            offsetFromParabola *= offsetFromParabola;
        }

        float triangleWave = 1.0f - offsetFromParabola * offsetFromParabola;
        return triangleWave * triangleWave * rectifiedScale;
    }

    public float EvaluateAcceleration(float normalizedSwipeDistance, float angleInRadians)
    {
        float sample = m_accelerationMapping.Evaluate(normalizedSwipeDistance);
        if (angleInRadians < pi2)
        {
            return sample;
        }
        else if (angleInRadians < pi3)
        {
            // Blends from the sample at π/2 down to -1 at pi3. Halfway, with a sample of 1, the
            // result is 0.5 - 0.5 = 0.
            float slerpLerp = 1f - (angleInRadians - pi2) / (pi3 - pi2);
            return slerpLerp * sample + (slerpLerp - 1f);
        }
        else
        {
            return -1f;
        }
    }
}
