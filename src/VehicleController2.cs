/*
 * Simulates a two-wheeled downhill vehicle with its own kinematic model and copies the result onto
 * a detached Unity Rigidbody. Attach wires up components and event listeners. Activate resets all
 * state and starts the simulation one frame later, and TearDown undoes both. Update turns player
 * input or the current DriveState into accelerate, brake and steer values. FixedUpdate raycasts
 * each wheel, sums the wheel forces into momentum, integrates yaw, pitch, height and speed, and
 * checks the slide, backward, slope, fall, water and bounds rules. Those rules call LoseControl,
 * which switches to Falling and arms a timed crash, or Crash, which swaps the bike for a ragdoll
 * and stops the race session.
 */
using Pelnevia.Downhill.Vehicle;
using Pelnevia.Framework;
using UnityEngine;

/// <summary>
/// Position, yaw and pitch are kept in fields and written to the transform at the end of each
/// physics step. The Rigidbody under m_collisionRigidbody is only moved to that computed pose. Its
/// velocity is read back solely in OnCollisionImpact.
/// </summary>
public class VehicleController2 : MonoBehaviour, IVehicleController, ICrashInfo, IVehicleKinematics, IVehicleInfo, PlayerState, VehicleHealth, IVehicleTelemetry, ResultData, IParticleHost, IVehicleComponent
{
    /// <summary>
    /// Every ground raycast uses this mask: the per-wheel rays, the body ray in FixedUpdate and the
    /// suspension rays in UpdateSuspension.
    /// </summary>
    [SerializeField] [Header("Layer, Components & Dimensions")]
    private LayerMask m_groundLayerMask = default;
    
    /// <summary>
    /// Used only by CheckWaterContact, so water surfaces need not be on the ground layers.
    /// </summary>
    [SerializeField]
    private LayerMask m_waterLayerMask = default;
    
    /// <summary>
    /// Shared by both wheels in the ground distance, water depth, suspension travel and ImpactPoint
    /// calculations.
    /// </summary>
    [SerializeField]
    private float m_wheelRadius = 0.5f;
    
    [SerializeField]
    private Transform m_wheelCenterTransformFront = default;
    [SerializeField]
    private Transform m_wheelCenterTransformRear = default;
    
    [SerializeField]
    private Transform m_wheelSuspensionJointFront = default;
    [SerializeField]
    private Transform m_wheelSuspensionJointRear = default;
    
    /// <summary>
    /// Attach unparents this transform, so it moves in world space on its own. Reset copies the
    /// vehicle pose onto it, and TearDown destroys it separately.
    /// </summary>
    [SerializeField]
    private Transform m_collisionRigidbody = default;
    /// <summary>
    /// Offset along local forward used by UpdateCenterOfGravity. Wheel torques are measured as
    /// levers from that shifted point.
    /// </summary>
    [SerializeField, Range(-0.2f, 0.2f)]
    private float m_centerOfGravityShift = 0;
    /// <summary>
    /// The front wheel force is scaled by 1 + balance and the rear by 1 - balance. For example, 0.2
    /// gives 1.2 and 0.8.
    /// </summary>
    [SerializeField, Range(-0.5f, 0.5f)]
    private float m_forceBalance = 0;

    /// <summary>
    /// Its position relative to the vehicle origin sets the up direction passed to
    /// Rigidbody.MoveRotation.
    /// </summary>
    [SerializeField]
    private Transform m_headJoint = default;

    /// <summary>
    /// Evaluated at the absolute steer input to scale the turn force in FixedUpdate.
    /// </summary>
    [SerializeField] [Header("Input & Animation")]
    private AnimationCurve m_accelerationByTurn = default;
    /// <summary>
    /// Evaluated at the absolute wheel side speed in ComputeWheelForce, and multiplies the drive
    /// force.
    /// </summary>
    [SerializeField]
    private AnimationCurve m_slideSpeedReduceAcceleration = default;
    /// <summary>
    /// Evaluated at m_speed2D. Its value times the steer input (negated) is the target steering
    /// angle.
    /// </summary>
    [SerializeField]
    private AnimationCurve m_steerAngleBySpeed = default;

    private Transform m_transform;
    /// <summary>
    /// Replaced by RefreshInputHandler on Activate and whenever QualityFlagChanged fires.
    /// </summary>
    private PlayerInputBehaviour m_input;

    private Collider[] m_colliders;
    private Rigidbody m_rigidbody;
    private GroundSampler m_ground;
    private IVehicleLifecycle m_lifecycle;
    private IVehicleMotor m_motor;
    
    private ImpactRelay m_impactRelay;
    private Transform m_ragdoll;
    private RagdollLimb[] m_ragdollLimbs;
    private Renderer[] m_renderers;

    /// <summary>
    /// Gates Update, LateUpdate and FixedUpdate. StartSimulation sets it, while StopSimulation and
    /// Reset clear it.
    /// </summary>
    private bool m_isSimulating;
    /// <summary>
    /// Set on the first UpdateFreeFall call of a fall and cleared once either wheel has contact of
    /// 0.25 or more. While set, it blocks boosting in Update.
    /// </summary>
    private bool m_isFreeFalling;
    /// <summary>
    /// Set by both LoseControl and Crash, and cleared only by Reset. IsOperational reports its
    /// negation.
    /// </summary>
    private bool m_lostControl;
    private int m_playerId;

    /// <summary>
    /// Read by Update to choose where inputs come from. See DriveState for who sets each value.
    /// </summary>
    private DriveState m_state;

    private float m_steerInput;
    private float m_accelerateInput;
    private float m_brakeInput;
    /// <summary>
    /// Written by UpdateLean at the end of each physics step and added to the steer input in the
    /// Driving and Falling states.
    /// </summary>
    private float m_leanSteer;
    private LocomotionParameter m_parameters;
    
    private Vector3 m_position;
    private float m_yaw;
    private float m_pitch;

    /// <summary>
    /// Captured by LoseControl. LastControlledPosition returns it until Reset sets m_inControl
    /// again.
    /// </summary>
    private Vector3 m_lostControlPosition;
    private Vector2D m_forward2D;
    private Vector3 m_centerOfGravity;
    /// <summary>
    /// Horizontal velocity only. The vertical part lives in m_verticalVelocity and is integrated
    /// separately against the ground height.
    /// </summary>
    private Vector2D m_velocity2D;
    
    private float m_verticalVelocity;
    private float m_speed2D;
    private float m_speed3D;
    private float m_yawVelocity;
    private float m_pitchVelocity;
    /// <summary>
    /// Set once in Attach from MaxSpeed of 20, giving 0.05. It is used to turn speed into the ratio
    /// for the water crash threshold.
    /// </summary>
    private float m_inverseMaxSpeed;

    /// <summary>
    /// Velocity snapshot taken before drag and forces each step. It feeds the velocity-change
    /// spring and the FallImpact ragdoll launch.
    /// </summary>
    private Vector3 m_previousVelocity;
    /// <summary>
    /// Accumulator: ApplyWheelMomentum adds wheel forces into it, and FixedUpdate consumes it once
    /// and zeroes it every step.
    /// </summary>
    private Vector2D m_momentum;
    /// <summary>
    /// Accumulated torque from ApplyWheelMomentum. It is converted into yaw velocity once per step
    /// and then zeroed.
    /// </summary>
    private float m_angularMomentum;
    /// <summary>
    /// Real-time deadline set by LoseControl. After it, CheckLandingImpact turns lost control into
    /// a crash on the next grounded step.
    /// </summary>
    private float m_lostControlCrashTime;
    private float m_freeFallEndTime;
    private float m_freeFallStartHeight;
    /// <summary>
    /// Rebuilt each step as the contact-weighted signed side speed of both wheels. Its absolute
    /// value drives the hard-slide rule.
    /// </summary>
    private float m_slideDrag;
    private float m_steeringAngle;

    private RaycastHit m_groundHit,
                       m_frontHit,
                       m_rearHit;
    
    /// <summary>
    /// 1 when the wheel sits on the ground and 0 at 0.5 or more above it. It goes above 1 when the
    /// wheel is below the surface.
    /// </summary>
    private float m_frontContact;
    private float m_rearContact;
    private float m_frontGroundDistance;
    private float m_rearGroundDistance;
    
    /// <summary>
    /// Each step these receive only increases in wheel contact. CheckLandingImpact and the
    /// hard-slide rule read the spring value.
    /// </summary>
    private FloatSpring m_frontImpact;
    private FloatSpring m_rearImpact;
    /// <summary>
    /// Fed the magnitude of the per-step velocity change. Its total times 0.05 is the landing
    /// impact compared with ImpactTolerance.
    /// </summary>
    private FloatSpring m_velocityChange;
    
    /// <summary>
    /// Blend of tyre and ground grip, recomputed at the start of each physics step by BlendGrip.
    /// </summary>
    private float m_combinedGrip;

    [SerializeField]
    private bool m_rearSuspension = false;
    [SerializeField] [Header("Suspension")]
    private bool m_frontSuspension = true;
    
    /// <summary>
    /// Rest local position of the front suspension joint. Its length is the nominal suspension
    /// length used to scale compression.
    /// </summary>
    private Vector3 m_frontSuspensionRest;
    private Vector3 m_frontSuspensionExtended;
    
    /// <summary>
    /// Rest length plus 1.1 wheel radii. A ray of this length can reach the ground slightly beyond
    /// the rest position.
    /// </summary>
    private float m_frontSuspensionRayLength;
    private float m_inverseSuspensionLength;

    /// <summary>
    /// Rest rotation of the rear joint. UpdateSuspension restores it before each rotation so angles
    /// never accumulate.
    /// </summary>
    private Quaternion m_rearSuspensionRotation;

    [SerializeField]
    [Header("Analytics & Debug")]
    private bool m_showColliderMesh = false;

    /// <summary>
    /// Tracks the last applied state so Update toggles the collider renderers only when the
    /// serialized flag changes.
    /// </summary>
    private bool m_colliderMeshShown;

    private Vector3 m_crashPosition;
    /// <summary>
    /// Kept so that a later Crash(LostControl) reports the reason that caused the loss of control.
    /// </summary>
    private CrashReason m_lostControlReason;
    private CrashReason m_crashReason;
    /// <summary>
    /// The accumulated statistics below are cleared together by ResetStatistics, on both Reset and
    /// Deactivate.
    /// </summary>
    private float m_totalDistance;
    private float m_totalFallHeight;
    private float m_lastFallHeight;
    private float m_boostTime;
    private float m_noBoostTime;
    private bool m_wheelToggle;

    [SerializeField]
    [Header("Phycis")]
    private float m_velocityDrag = 1;
    [SerializeField]
    private float m_airDrag = 0.025f;
    /// <summary>
    /// The water drag is the sum of front and rear immersion (each 0..1) times this value, so full
    /// immersion of both wheels gives twice it.
    /// </summary>
    [SerializeField]
    private float m_maxWaterDrag = 1.5f;
    /// <summary>
    /// Damping rate for pitch while the vehicle is within 2 units of the ground.
    /// </summary>
    [SerializeField]
    private float m_angularDragBase = 0.3f;
    /// <summary>
    /// Pitch damping rate toward m_freeFallAngle when far above ground. It is scaled by the
    /// absolute vertical speed, so faster falls turn the nose quicker.
    /// </summary>
    [SerializeField]
    private float m_angularDragFinal = 0.3f;
    /// <summary>
    /// Negative forward-speed limit for going backward. It shrinks with pitch, and twice the shrunk
    /// limit crashes.
    /// </summary>
    [SerializeField]
    private float m_maxBackwardSpeed = -5;
    /// <summary>
    /// Threshold for the slide force. Exceeding it loses control, and exceeding 1.2 times it
    /// crashes (30 at the default 25).
    /// </summary>
    [SerializeField]
    private float m_maxSlideSpeed = 25;
    /// <summary>
    /// Scales accumulated angular momentum into yaw velocity, together with the fixed time step.
    /// </summary>
    [SerializeField]
    private float m_rotationMomentumScale = 1000;
    [SerializeField]
    private float m_leanTowardsSlope = 0.05f;
    /// <summary>
    /// Negative is downward. It is integrated into m_verticalVelocity and also drives the downhill
    /// force in ComputeWheelForce.
    /// </summary>
    [SerializeField]
    private float m_gravity = -12;
    [SerializeField]
    private float m_downhillForceScale = 0.1f;
    [SerializeField]
    private float m_inheritGroundPenetrationVelocity = 0.1f;
    [SerializeField]
    private float m_steerResponsiveness = 20;
    /// <summary>
    /// Multiplies the accelerate input while boosting. At 2, full throttle becomes 2, and
    /// BoostInput reports the part above 1.
    /// </summary>
    [SerializeField]
    private float m_boostFactor = 2;
    /// <summary>
    /// While boosting, the acceleration curve is sampled at speed times this factor. At 0.75, a
    /// bike at 20 gets the acceleration of 15.
    /// </summary>
    [SerializeField]
    private float m_boostInverseSpeedFactor = 0.75f;
    [SerializeField]
    private float m_jumpPower = 1;
    /// <summary>
    /// Cleared by LoseControl and set by Reset. It chooses which position LastControlledPosition
    /// returns.
    /// </summary>
    private bool m_inControl = true;

    [SerializeField, Range(0f, 1f)]
    [Header("Free fall & Crash")]
    private float m_rotateInAir = 0.25f;
    [SerializeField]
    private float m_freeFallAngle = -10;
    [SerializeField]
    private float m_maxFreeFallTime = 2.5f;
    [SerializeField]
    private float m_maxFreeFallHeight = 20;

    [SerializeField]
    private float m_lostControl2CrashImpact = 0.25f;
    [SerializeField]
    private float m_obstacleImpact2Crash = 10;
    [SerializeField]
    private float m_waterImmersionCrashSlow = 0.6f;
    [SerializeField]
    private float m_waterImmersionCrashFast = 0.4f;

    [SerializeField] [Header("Ragdoll")]
    private float m_ragdollSpeedMultiplicator = 1.2f;

    /// <summary>
    /// Ground rays start 1 unit above their origin, so ground further than 249 below is treated as
    /// missing.
    /// </summary>
    private const float GroundRayLength = 250f;
    
    public Vector3 Position
    {
        get => m_position;
        // Writes both the cached field and the transform. It leaves velocities untouched, unlike
        // Reset.
        set
        {
            m_transform.position = value;
            m_position = value;
        }
    }

    public Vector3 LastControlledPosition
    {
        // While control is lost, this returns the position recorded when LoseControl ran rather
        // than the current one.
        get => m_inControl ? m_position : m_lostControlPosition;
    }

    /// <summary>
    /// Adds an offset without touching velocity or yaw. It also tells the input handler to skip its
    /// next update.
    /// </summary>
    public void Move(Vector3 offset)
    {
        m_position += offset;
        m_transform.position = m_position;

        m_input.SkipNextUpdate();
    }

    public Vector3 Forward => m_transform.forward;

    public float Speed2D => m_speed2D;
    public float Speed3D => m_speed3D;
    public Vector2D Velocity2D => m_velocity2D;
    public float VerticalVelocity => m_verticalVelocity;

    public float Yaw => m_yaw;
    
    public float RearSkid { get; private set; }
    public float FrontSkid { get; private set; }
    public float MaxSpeed { get; private set; }

    public float SteerInput => m_steerInput;
    /// <summary>
    /// Computed after Update splits the signed input, so the range is -1 for full brake up to the
    /// boost factor for boosted throttle.
    /// </summary>
    public float AccelerationInput => m_accelerateInput - m_brakeInput;
    /// <summary>
    /// Nonzero only when the boost multiplier has pushed the accelerate input above 1. For example,
    /// 2 gives 1.
    /// </summary>
    public float BoostInput => Mathf.Clamp01(m_accelerateInput - 1);

    public string DisplayName => m_input.InputDeviceName;

    /// <summary>
    /// Must be set before the first simulated step, because FixedUpdate and ComputeWheelForce read
    /// its Grip and Drag. OnCountdownCompleted only logs when it is null.
    /// </summary>
    public GroundSampler GroundSurface
    {
        set => m_ground = value;
    }

    public float FrontContact => m_frontContact;
    public float RearContact => m_rearContact;
    public float FrontGroundDistance => m_frontGroundDistance;
    public float RearGroundDistance => m_rearGroundDistance;

    public float RearImpact => m_rearImpact.GetValue();
    public float FrontImpact => m_frontImpact.GetValue();

    public GroundSampler Surface => m_ground;
    public bool IsOperational => !m_lostControl;

    public bool IsRagdoll { get; private set; }
    public CrashReason Reason => m_crashReason;
    /// <summary>
    /// Raised by twice the wheel radius above the recorded crash position, roughly to body height.
    /// </summary>
    public Vector3 ImpactPoint => m_crashPosition + CameraConstants.Up * (2f * m_wheelRadius);
    /// <summary>
    /// The player id doubles as the priority value.
    /// </summary>
    public int Priority => m_playerId;

    /// <summary>
    /// Must be called before Reset or Crash, which loop over these renderers to show or hide the
    /// bike.
    /// </summary>
    public void CacheRenderers(Renderer[] renderers)
    {
        m_renderers = renderers;
    }

    /// <summary>
    /// Must run before Activate. Reset needs m_transform and the springs, and Activate needs
    /// m_colliders, m_rigidbody and m_impactRelay, all created here. MaxSpeed is fixed at 20
    /// regardless of the parameters.
    /// </summary>
    public void Attach(IVehicleMotor motor, LocomotionParameter parameters, int playerId)
    {
        m_playerId = playerId;
        m_transform = transform;
        m_motor = motor;
        m_parameters = parameters;
        MaxSpeed = 20;
        m_inverseMaxSpeed = 1 / MaxSpeed;

        m_colliders = m_collisionRigidbody.GetComponentsInChildren<Collider>();
        m_rigidbody = m_collisionRigidbody.GetComponent<Rigidbody>();
        m_lifecycle = GetComponent<IVehicleLifecycle>();
        // Hands this controller to the PlayerController on the collision body.
        m_collisionRigidbody.GetComponent<PlayerController>().Initialize(this);

        // Detaching the collision body lets it be driven by MovePosition in world space,
        // independent of this transform's hierarchy.
        m_collisionRigidbody.parent = null;

        m_frontSuspensionRest = m_wheelSuspensionJointFront.localPosition;
        // For example, a rest length of 0.6 and a radius of 0.5 give a ray length of 1.15, an
        // inverse length of about 1.667, and an extended pose of rest times 0.65 / 0.6, about
        // 1.083 times rest.
        m_frontSuspensionRayLength = m_frontSuspensionRest.magnitude + m_wheelRadius * 1.1f;
        m_inverseSuspensionLength = 1 / m_frontSuspensionRest.magnitude;
        m_frontSuspensionExtended = m_frontSuspensionRest * (m_frontSuspensionRayLength - m_wheelRadius) * m_inverseSuspensionLength;
        m_rearSuspensionRotation = m_wheelSuspensionJointRear.localRotation;

        m_frontImpact = new FloatSpring();
        m_rearImpact = new FloatSpring();

        m_frontImpact.Initialize(4, 0f);
        m_rearImpact.Initialize(4, 0f);

        m_velocityChange = new FloatSpring();

        m_velocityChange.Initialize(4, 0f);
        
        m_isSimulating = false;
        
        m_inControl = true;

        // FrameRateDowngrade starts the simulation, FrameRateRestore stops it, QualityFlagChanged
        // reloads the input handler and SpeedCheatDetected forces braking. TearDown removes all
        // four.
        EventBus.AddListener(GameEvent.FrameRateDowngrade, StartSimulation);
        EventBus.AddListener(GameEvent.FrameRateRestore, StopSimulation);
        EventBus.AddListener(GameEvent.QualityFlagChanged, RefreshInputHandler);
        EventBus.AddListener(GameEvent.SpeedCheatDetected, OnBrakeRequested);

        // Created after the listeners. Its Receiver is filled by RefreshInputHandler, which
        // Activate calls first.
        m_impactRelay = new ImpactRelay(this, m_playerId);
    }

    /// <summary>
    /// The order matters. Input is refreshed first so the relay has a receiver. Colliders and
    /// constraints undo what Crash disabled. Reset then reads the pose from the transform, and the
    /// vehicle stays in Braking until the countdown ends.
    /// </summary>
    public void Activate()
    {
        RefreshInputHandler();
        
        for (int a = 0; a < m_colliders.Length; a++)
        {
            m_colliders[a].enabled = true;
        }
        m_rigidbody.constraints = RigidbodyConstraints.None;

        Reset();
        m_motor.Reset();
        m_state = DriveState.Braking;

        SetupRagdoll();
        
        // Reset just cleared m_isSimulating, so nothing runs until StartSimulation fires one frame
        // later.
        GameTime.InvokeAfterFrames(StartSimulation, 1);

        // The handler removes itself on its first call, so each Activate needs to add it again.
        EventBus.AddListener(GameEvent.RaceStartCountdownCompleted, OnCountdownCompleted);
    }

    public void Deactivate()
    {
        ResetStatistics();
    }

    public void Reset()
    {
        // Simulation stays off until StartSimulation runs again. Activate schedules that one frame
        // later.
        m_isSimulating = false;

        // The pose is taken from the transform, so the caller places the transform before calling
        // Reset.
        m_position = m_transform.position;
        m_velocity2D = new Vector2D(0f, 0f);
        m_yaw = m_transform.rotation.eulerAngles.y;
        m_pitch = 0f;
        
        m_verticalVelocity = 0f;
        m_speed2D = 0f;
        m_yawVelocity = 0f;
        m_pitchVelocity = 0f;
        m_slideDrag = 0f;
        
        // Contacts start at 1, so the first step pushes no false landing into the impact springs.
        // They receive max(0, new - 1), which is 0 for any contact of 1 or less.
        m_frontContact = 1f;
        m_rearContact = 1.0f;
        m_frontGroundDistance = 0f;
        m_rearGroundDistance = 0f;

        m_frontImpact.SetAll(0.0f);
        m_rearImpact.SetAll(0.0f);
        m_velocityChange.SetAll(0.0f);
        // Neutral grip until the first physics step recomputes it from the tyre and the ground.
        m_combinedGrip = 0.5f;

        HideRagdoll();

        m_rigidbody.velocity = CameraConstants.Zero;
        m_rigidbody.angularVelocity = CameraConstants.Zero;
        
        // The detached collision body is snapped to the vehicle pose so it does not carry over its
        // old position.
        m_collisionRigidbody.position = m_transform.position;
        m_collisionRigidbody.rotation = m_transform.rotation;

        m_lostControl = false;
        m_isFreeFalling = false;
        IsRagdoll = false;
        m_inControl = true;

        m_crashReason = CrashReason.NoCrash;

        m_crashPosition = CameraConstants.Zero;
        
        // Restores both suspension joints to their rest poses, since UpdateSuspension only runs
        // while simulating.
        m_wheelSuspensionJointRear.localRotation = m_rearSuspensionRotation;
        m_wheelSuspensionJointFront.localPosition = m_frontSuspensionRest;
        
        m_lifecycle.Reset();

        ResetStatistics();
    }

    private void ResetStatistics()
    {
        m_totalDistance = 0f;
        m_totalFallHeight = 0f;
        m_boostTime = 0f;
        m_noBoostTime = 0f;
    }

    public void TearDown()
    {
        // This tears down the controller: it unsubscribes events and destroys the ragdoll, the
        // detached collision body and itself.
        EventBus.RemoveListener(GameEvent.FrameRateDowngrade, StartSimulation);
        EventBus.RemoveListener(GameEvent.FrameRateRestore, StopSimulation);
        EventBus.RemoveListener(GameEvent.QualityFlagChanged, RefreshInputHandler);
        EventBus.RemoveListener(GameEvent.SpeedCheatDetected, OnBrakeRequested);
        
        if (m_ragdoll != null)
        {
            Destroy(m_ragdoll.gameObject);
        }

        if (m_collisionRigidbody != null)
        {
            Destroy(m_collisionRigidbody.gameObject);
        }
        Destroy(gameObject);
    }

    public float TotalDistance => m_totalDistance;
    public float TotalFallHeight => m_totalFallHeight;
    /// <summary>
    /// Share of pedaling time spent boosting. For example, 3 s boosting and 1 s not gives 0.75.
    /// </summary>
    public float BoostContactRatio => m_boostTime / (m_boostTime + m_noBoostTime);

    void RefreshInputHandler()
    {
        m_input = InputManager.GetHandler(m_playerId);
        // The impact relay forwards camera-shake impacts to the current input handler, so it must
        // follow every handler change.
        m_impactRelay.Receiver = m_input;
    }

    void StopSimulation()
    {
        m_isSimulating = false;
        
        m_lifecycle.Pause();
        
        // The Rigidbody velocity is zeroed so the detached collision body does not keep drifting
        // while simulation is stopped.
        m_rigidbody.velocity = CameraConstants.Zero;
        m_rigidbody.angularVelocity = CameraConstants.Zero;
    }

    void StartSimulation()
    {
        m_isSimulating = true;
        
        m_lifecycle.Resume();
    }

    void OnCountdownCompleted()
    {
        EventBus.RemoveListener(GameEvent.RaceStartCountdownCompleted, OnCountdownCompleted);
        
        // Update reads player input only in Driving. Before this the state is Braking, which
        // forces a full brake.
        m_state = DriveState.Driving;

        if (m_ground == null)
        {
            Logger.LogWarning(LogLevel.Debug, "Running without groundInfo applied! This should have been done by TrackRegionChecker and it's collider...");
        }
    }

    public void OnBrakeRequested()
    {
        // Update then overrides input with an accelerate value of -1, which becomes a brake input
        // of 1.
        m_state = DriveState.Braking;
    }

    void TriggerCrash()
    {
        // Skipped once the ragdoll is active, so a second external kill does not re-run the crash.
        if(!IsRagdoll)
        Crash(CrashReason.ExternalTrigger);
    }

    void VehicleHealth.Kill() => TriggerCrash();
    
    public void TriggerLoseControl()
    {
        // ExternalTrigger gives the short 0.5 s deadline and the 0.05 impact threshold in
        // LoseControl.
        LoseControl(CrashReason.ExternalTrigger);
    }

    /// <summary>
    /// Strength above 1 is relayed as camera shake. For example, 5 gives an amplitude of (5 - 1) *
    /// 0.04 = 0.16 and a duration of min(0.25, 0.125) = 0.125. Above the obstacle threshold it
    /// crashes; otherwise the horizontal velocity is redirected.
    /// </summary>
    public void OnCollisionImpact(AudioEventData impact)
    {
        if (impact.Strength > 1.0f)
        {
            m_impactRelay.Relay((impact.Strength - 1.0f) * 0.04f, Mathf.Min(0.25f, impact.Strength * 0.025f));
        }

        if (!IsRagdoll && impact.Strength > m_obstacleImpact2Crash)
        {
            Crash(CrashReason.ObstacleHit);
        }
        else
        {
            Vector2D velocity = Vector2D.FromVector3(m_rigidbody.velocity);
            float speed = velocity.magnitude;

            if (speed > 0.001f)
            {
                // The velocity takes the Rigidbody's direction with speed min(rigidbody speed,
                // m_speed2D), so a collision can only slow the vehicle. For example, 6 against 10
                // gives 6, and 12 against 10 gives 10.
                m_velocity2D = Vector2D.Scale(Vector2D.Scale(velocity.normalized, Mathf.Min(speed / m_speed2D, 1f)), m_speed2D);
            }
        }
    }
    
    void Update()
    {
        // Nothing here runs while the simulation is off, including the ragdoll limb updates.
        if (!m_isSimulating)
            return;

        switch (m_state)
        {
            case DriveState.Crashed:
                m_steerInput = 0;
                m_accelerateInput = 0f;

                break;
            case DriveState.Braking:
                m_steerInput = 0;
                m_accelerateInput = -1f;

                break;

            case DriveState.Falling:
                // While falling, the steering wobbles by ±0.5 with a period of about 1.26 s, plus
                // any lean steer.
                m_steerInput = Mathf.Cos(GameTime.GetTime() * 5f) * 0.5f;
                m_steerInput += m_leanSteer;
                m_accelerateInput = 0;
                break;

            case DriveState.Driving:
                m_input.ReadInput(out m_steerInput, out m_accelerateInput);
                m_steerInput += m_leanSteer;

                // Boost logic only runs for throttle above 0.1 and not in free fall.
                if (m_accelerateInput > 0.1f && !m_isFreeFalling)
                {
                    if (m_input.HasActiveInput)
                    {
                        m_motor.StartBoost();
                    }

                    // Without pedaling capacity the throttle is dropped. Otherwise boosting
                    // multiplies it, so the input can exceed 1.
                    if (!m_motor.CanPedal)
                    {
                        m_accelerateInput = 0;
                    }
                    else if (m_motor.IsBoosting)
                    {
                        m_accelerateInput *= m_boostFactor;
                    }

                    // Boost time and non-boost time are only counted while pedaling, so
                    // BoostContactRatio ignores coasting.
                    if (m_motor.IsBoosting)
                    {
                        m_boostTime += GameTime.GetDeltaTime();
                    }
                    else
                    {
                        m_noBoostTime += GameTime.GetDeltaTime();
                    }
                }

                if (!m_input.IsGivingInput)
                {
                    // Without input the throttle is replaced by a light brake that fades with
                    // speed (0 at about 1.41) and with extreme pitch.
                    float speedDamping = Mathf.Max(0f, 1f - 0.5f * m_speed3D * m_speed3D);
                    // Pitch damping falls off fast. Pitch 10 gives 1 - 0.12 = 0.88, while pitch 20
                    // gives 1 - 1.92, clamped to 0.
                    float pitchDamping = Mathf.Max(0, 1 - m_pitch * m_pitch * m_pitch * m_pitch * 0.000012f);
                    m_accelerateInput = -0.3f * speedDamping * speedDamping * pitchDamping;
                }

                // Stamina and position tracking run only in Driving.
                m_motor.UpdateStamina(GameTime.GetDeltaTime());
                AnalyticsManager.TrackPlayerPosition(m_position, m_yaw, m_speed3D, m_motor.IsBoosting);

                break;
        }

        // Flipping the serialized flag at runtime shows or hides the renderers under the collision
        // Rigidbody.
        if (m_showColliderMesh != m_colliderMeshShown)
        {
            Renderer[] colliderRenderers = m_rigidbody.GetComponentsInChildren<Renderer>();
            for (int a = 0; a < colliderRenderers.Length; a++)
                colliderRenderers[a].enabled = m_showColliderMesh;

            m_colliderMeshShown = m_showColliderMesh;
        }

        DebuggingOutput.AddOutput("loco_input", "Input:\n\t Accelerate: " + m_accelerateInput.ToString("0.0") + ",\n\t Steer: " + m_steerInput.ToString("0.0"));
        m_lifecycle.Refresh();

        // FixedUpdate expects separate non-negative accelerate and brake values, so a negative
        // input is moved into the brake.
        if (m_accelerateInput < 0)
        {
            m_brakeInput = -m_accelerateInput;
            m_accelerateInput = 0;
        }
        else
        {
            m_brakeInput = 0;
        }

        if (Time.frameCount % 60 == 0) { DebuggingOutput.AddOutput("playerPos", "Player Position: " + m_position.ToString("0.0")); }

        if (IsRagdoll)
        {
            for (int a = 0; a < m_ragdollLimbs.Length; a++)
            {
                // Limbs are stepped with frame time, not the fixed step.
                m_ragdollLimbs[a].UpdateLimb(GameTime.GetDeltaTime());
            }
        }
    }

    void LateUpdate()
    {
        if (!m_isSimulating)
            return;

        // Only moves the suspension joints for display. It has no effect on the simulated motion.
        UpdateSuspension();
    }

    private void FixedUpdate()
    {
        // No physics step while the game time stands (GetFixedDeltaTime is 0: the pitch step
        // divides by it), as Unity takes none while its time is paused.
        if(!m_isSimulating || !GameTime.IsRunning())
            return;

        // Once the ragdoll is active the vehicle model stops, and speeds, skids and impacts read
        // as zero.
        if (IsRagdoll)
        {
            RearSkid = 0;
            FrontSkid = 0;
            m_frontImpact.SetAll(0.0f);
            m_rearImpact.SetAll(0.0f);
            m_speed3D = 0;
            m_speed2D = 0;
            return;
        }


        // Uses the transform pose from the previous step, since the new pose is written at the end
        // of this one.
        UpdateCenterOfGravity();
        // Velocity before drag and force alignment
        m_previousVelocity.x = m_velocity2D.x;
        m_previousVelocity.y = m_verticalVelocity;
        m_previousVelocity.z = m_velocity2D.z;

        /*
        =========================================================================================
        ||      PHYSICS
        =========================================================================================
        */
        float dt = GameTime.GetFixedDeltaTime();

        // Blend tyre grip with ground grip
        m_combinedGrip = BlendGrip(m_parameters.Grip, m_ground.Grip);

        //
        // Calculate client side prediction for steering
        //
        // Forward direction
        m_forward2D = new Vector2D(m_transform.forward).normalized;
        // Right direction
        Vector2D right = new Vector2D(m_transform.right).normalized;
        //
        m_steeringAngle = AngleMath.Damp(m_steeringAngle, m_steerInput * -m_steerAngleBySpeed.Evaluate(m_speed2D), m_steerResponsiveness, dt);
        if (m_steeringAngle > -0.1 && m_steeringAngle < 0.1)
        {
            m_steeringAngle = 0.0f;
        }

        // Only the front wheel uses the steered direction. The rear wheel keeps the body's
        // forward.
        Vector2D steeredForward = AngleMath.Rotate(m_forward2D, m_steeringAngle);

        float previousFrontContact = m_frontContact;
        float previousRearContact = m_rearContact;

        // If a wheel ray misses, that wheel keeps a contact of 0 and its ground distance keeps the
        // previous value.
        m_frontContact = 0f;
        m_rearContact = 0f;
        m_slideDrag = 0f;

        Vector3 wheelFront = m_wheelCenterTransformFront.position;
        Vector3 wheelRear = m_wheelCenterTransformRear.position;

        // The ray starts 1 unit above the wheel center, which is why 1 is subtracted from the hit
        // distance below.
        if (Physics.Raycast(wheelFront + CameraConstants.Up, CameraConstants.Down, out m_frontHit, GroundRayLength, m_groundLayerMask))
        {
            // How tilted we are, where 0 means wheels pointing down and 1 means being aligned with movement direction
            float tilt = Vector2D.Dot(Vector2D.FromVector3(m_frontHit.normal), steeredForward);
            tilt = Mathf.Clamp(tilt, -0.7f, 0.2f);
            // This equals sqrt(1 - tilt²). A tilt of 0 gives 1, and a tilt of -0.7 gives about
            // 0.714, so the radius counts as 1.4 times larger on steep faces.
            float tiltFactor = Mathf.Sin(Mathf.Acos(tilt)); // 1 - how tilted we are

            m_frontGroundDistance = m_frontHit.distance - (m_wheelRadius / tiltFactor) - 1f;
            // For example, a distance of 0 gives contact 1, 0.25 gives 0.5, and 0.5 or more gives
            // 0. A negative distance gives contact above 1.
            m_frontContact = Mathf.Max(0f, 1 - m_frontGroundDistance * 2f);

            // Fall detection
            float penetration = m_frontGroundDistance / m_wheelRadius;
            // With a radius of 0.5, this triggers when the wheel sits more than 0.6 below the
            // surface. The impact strength is -penetration * 0.8, so above 0.96.
            if (penetration < -1.2f)
            {
                AudioEventData impact = new AudioEventData(wheelFront, m_velocity2D, -penetration * 0.8f);
                // A deep hit also kicks pitch velocity in proportion to horizontal speed.
                m_pitchVelocity += m_speed2D * 10;
                OnCollisionImpact(impact);
                // The rider's hit and groan (BikeSoundController).
                EventBus.Trigger(GameEvent.WheelCollisionThresholdExceeded);
            }
        }
        if (Physics.Raycast(wheelRear + CameraConstants.Up, CameraConstants.Down, out m_rearHit, GroundRayLength, m_groundLayerMask))
        {
            float rearTilt = Vector2D.Dot(Vector2D.FromVector3(m_rearHit.normal), m_forward2D);
            rearTilt = Mathf.Clamp(rearTilt, -0.7f, 0.2f);
            float tiltFactor = Mathf.Sin(Mathf.Acos(rearTilt)); // 1 - how tilted we are

            m_rearGroundDistance = m_rearHit.distance - m_wheelRadius / tiltFactor - 1f;
            m_rearContact = Mathf.Max(0f, 1 - m_rearGroundDistance * 2f);
        }

        // Only rising contact counts. The rear push is also capped by the downward speed, so
        // rising or level motion adds nothing at the rear.
        m_frontImpact.Push(Mathf.Max(0f, m_frontContact - previousFrontContact));
        m_rearImpact.Push(Mathf.Max(0f, Mathf.Min(-m_verticalVelocity, m_rearContact - previousRearContact)));

        float steerSign = Mathf.Sign(m_steerInput);
        // Opposite side forces at the two wheels form a yaw couple. The turn rate comes from the
        // parameters at the current speed, shaped by the curve at |steer|.
        float turnForce = m_parameters.GetTurnRate(m_speed2D) * m_accelerationByTurn.Evaluate(steerSign * m_steerInput) * steerSign;

        // The front factor is 0.25 in the air at the default and reaches 1 with full contact.
        ApplyWheelMomentum(Vector2D.FromVector3(wheelFront), Vector2D.Scale(right, turnForce), m_rotateInAir + m_frontContact * (1 - m_rotateInAir));
        // The rear factor turns negative once front contact exceeds m_rotateInAir, and
        // ApplyWheelMomentum then ignores the force.
        ApplyWheelMomentum(Vector2D.FromVector3(wheelRear), Vector2D.Scale(right, -turnForce), m_rotateInAir - m_frontContact);

        // Only the rear wheel receives acceleration. Braking is split 0.4 to the front and 0.6 to
        // the rear.
        float acceleration = m_parameters.GetAcceleration(m_speed2D * (m_motor.IsBoosting ? m_boostInverseSpeedFactor : 1f)) * m_accelerateInput;
        float braking = m_parameters.GetBraking(m_speed2D) * m_brakeInput;

        float slideSpeed = 0f;
        Vector2D frontForce = Vector2D.Scale((1.0f + m_forceBalance),
        ComputeWheelForce(steeredForward, m_frontHit.normal, wheelFront, 0f, braking * 0.4f, out slideSpeed));
        
        // The out side speed is weighted by that wheel's contact, so an airborne wheel adds no
        // slide drag.
        m_slideDrag += slideSpeed * m_frontContact;

        Vector2D rearForce = Vector2D.Scale((1.0f - m_forceBalance),
        ComputeWheelForce(m_forward2D, m_rearHit.normal, wheelRear, acceleration, braking * 0.6f, out slideSpeed));
        m_slideDrag += slideSpeed * m_rearContact;

        // Cubing contact makes partial contact weak. For example, 0.5 transmits 0.125 of the
        // force.
        ApplyWheelMomentum(Vector2D.FromVector3(wheelFront), frontForce, m_frontContact * m_frontContact * m_frontContact);
        ApplyWheelMomentum(Vector2D.FromVector3(wheelRear), rearForce, m_rearContact * m_rearContact * m_rearContact);
        DebugGraph.MultiLog("SlideDrag", Color.green, m_slideDrag, "SlideDrag");
        DebugGraph.MultiLog("SlideDrag", Color.cyan, m_slideDrag * (m_frontImpact.GetValue() + m_rearImpact.GetValue()), "Impact * SlideDrag");
        DebugGraph.Log("SlideDragRatio", m_slideDrag * 0.5f / m_speed2D, Color.yellow);
        DebugGraph.MultiLog("Impact", Color.green, m_frontImpact.GetValue(), "Front");
        DebugGraph.MultiLog("Impact", Color.red, m_rearImpact.GetValue(), "Rear");

        // Water
        float waterFront;
        float waterRear;

        float angularDrag = 0.32f;
        float waterDrag = 0;
        if (CheckWaterContact(wheelFront, wheelRear, out waterFront, out waterRear))
        {
            // Front immersion scales angular drag between full (dry) and 0.05 (fully immersed).
            angularDrag *= (1.0f - waterFront) * 0.95f + 0.05f;
            waterDrag = (waterFront + waterRear) * m_maxWaterDrag;
        }
        // Drag
        m_yawVelocity = -AngleMath.Damp(m_yawVelocity, angularDrag, dt) + m_angularMomentum * dt * m_rotationMomentumScale;
        
        float averageContact = (m_frontContact + m_rearContact) * 0.5f;
        float totalDrag = m_velocityDrag * (waterDrag + m_airDrag + m_ground.Drag * averageContact);
        // For example, an air drag of 0.025 plus a ground drag of 0.1 at full contact with
        // velocity drag 1 gives 0.125, so a factor of 0.875. The factor is capped at 0.999.
        float dragFactor = Mathf.Min(1 - totalDrag, 0.999f);

        // Apply
        m_velocity2D = Vector2D.Add(
            AngleMath.Damp(m_velocity2D, dragFactor, dt), 
            Vector2D.Scale(m_momentum, dt)
        );

        m_speed2D = m_velocity2D.magnitude;

        // Client side sliding prediction
        if (Mathf.Abs(m_steeringAngle) < 5f && m_speed2D > 0.1f)
        {
            // Limit prediction length
            if (Vector2D.Dot(m_velocity2D, m_forward2D) > 0.1)
            {
                // While nearly straight and moving forward, the velocity is turned toward the
                // heading at 2 times the frame delta, which removes slow lateral drift.
                m_velocity2D.RotateTowards(m_forward2D, GameTime.GetDeltaTime() * 2);
            }
        }

        DebuggingOutput.AddOutput("drag", "Total Drag: " + totalDrag.ToString("0.000"));

        // The accumulators must be zeroed here, or forces from earlier steps would be applied
        // again next step.
        m_momentum = Vector2D.FromVector3(Vector2.zero);
        m_angularMomentum = 0f;

        // Only horizontal motion is applied here. Height is resolved against the ground ray below.
        Vector3 movement = new Vector3(m_velocity2D.x * dt, 0f, m_velocity2D.z * dt);
        m_position += movement;

        // The wheel positions are moved too, so the bottom-out check compares against where the
        // wheels now are.
        wheelFront += movement;
        wheelRear += movement;

        m_yaw += m_yawVelocity * dt;

        float forwardSpeed = Vector2D.Dot(m_velocity2D, m_forward2D);

        if (!IsRagdoll)
        {
            // The slide, backward and side-slope rules only run while at least one wheel is firmly
            // on the ground.
            if (m_frontContact > 0.9f || m_rearContact > 0.9f)
            {
                // Too much centrifugal force (product of sliding speed and resistance)
                float slideForce = Mathf.Abs(m_slideDrag) * (m_frontImpact.GetValue() + m_rearImpact.GetValue());
                // The first crossing only loses control. The same check then crashes once the
                // force exceeds 1.2 times the limit.
                if (slideForce > m_maxSlideSpeed)
                {
                    if (!m_lostControl)
                    {
                        LoseControl(CrashReason.HardSlide);
                    }

                    if (slideForce > m_maxSlideSpeed * 1.2f)
                    {
                        Crash(CrashReason.HardSlide);
                    }
                }

                if (forwardSpeed < 2.0f)
                {
                    // Moving backwards
                    if (forwardSpeed < -0.05f)
                    {
                        // Backward drift
                        m_yawVelocity += Mathf.Sin(GameTime.GetRealTime() * 1f * forwardSpeed) * 100 * forwardSpeed;

                        // The backward limit shrinks with pitch. Pitch 20 gives -5 * 0.8 = -4, so
                        // control is lost below -4 and the vehicle crashes below -8.
                        float maxBackwardSpeed = m_maxBackwardSpeed * Mathf.Max(0, 1 - m_pitch * m_pitch * 0.0005f);
                        if (forwardSpeed < maxBackwardSpeed)
                        {
                            // Inform at first, allow turning
                            if (!m_lostControl)
                            {
                                LoseControl(CrashReason.BackwardMovement);
                            }

                            // Eventually crash
                            if (forwardSpeed < maxBackwardSpeed * 2.0f)
                            {
                                Crash(CrashReason.BackwardMovement);
                            }
                        }
                    }

                    // Crash when standing on a slope at an extreme sideways angle
                    Vector3 averageNormal = (m_frontHit.normal + m_rearHit.normal) * 0.5f;
                    float sideSlope = Vector3.Dot(averageNormal, m_transform.right);

                    // The averaged ground normal pointing more than 0.75 along the body's right
                    // means the bike stands across a steep slope.
                    if (Mathf.Abs(sideSlope) > 0.75f)
                    {
                        Crash(CrashReason.ExtremSlope);
                    }
                }
            }
        }

        bool hitGround = false;

        // Ground
        if (Physics.Raycast(m_position + CameraConstants.Up, CameraConstants.Down, out m_groundHit, GroundRayLength, m_groundLayerMask))
        {
            float groundHeight = m_groundHit.point.y;
            // The bottom-out test fires when the ground rises above the average wheel center
            // height.
            float wheelBaseHeight = (wheelFront.y + wheelRear.y) * 0.5f - m_wheelRadius;

            if (groundHeight > wheelBaseHeight + m_wheelRadius)
            {
                Crash(CrashReason.BottomOut);
            }

            float gravity = dt * m_gravity;
            if (waterRear > 0 || waterFront > 0)
            {
                // Gravity is scaled by 1 minus the average immersion, so with both wheels fully
                // immersed the vehicle floats.
                gravity *= 1 - (waterFront + waterRear) * 0.5f;
            }

            m_verticalVelocity += gravity;

            // Falling or ascending?
            if (groundHeight <= m_position.y)
            {
                m_position.y += m_verticalVelocity * dt;
            }

            // Captured after gravity but before the slope correction, so the straighten factor
            // sees how much the snap changed vertical speed.
            float previousVerticalVelocity = m_verticalVelocity;

            if (groundHeight > m_position.y)
            {
                // The horizontal velocity is tilted onto the ground plane. Its y component is the
                // climb speed the slope demands.
                Vector3 slopeVelocity = Quaternion.FromToRotation(Vector3.up, m_groundHit.normal) * new Vector3(m_velocity2D.x, 0, m_velocity2D.z);

                // velocity = slope impact + flight impact...
                float slopeVerticalVelocity = slopeVelocity.y;
                if (m_verticalVelocity < slopeVerticalVelocity)
                {
                    m_verticalVelocity = slopeVerticalVelocity;
                }

                // slope contact detected!
                m_position.y = groundHeight + 0.001f;

                // Limit downward velocity with falling ray hit
                m_verticalVelocity = Mathf.Min(m_verticalVelocity, m_speed2D);

                // move direction + velocity straightens with y...
                float straighten = Mathf.Sqrt(1 - (m_verticalVelocity * m_verticalVelocity - previousVerticalVelocity * previousVerticalVelocity) / ((m_speed2D) * (m_speed2D) + 0.01f));
                straighten = Mathf.Min(1, straighten);

                m_velocity2D = Vector2D.Scale(m_velocity2D, straighten);
                m_speed2D *= straighten;

                hitGround = true;
            }

            DebugGraph.MultiLog("Velocity", Color.green, m_verticalVelocity, "Y");
            DebugGraph.MultiLog("Velocity", Color.white, Mathf.Sqrt(m_speed2D * m_speed2D + m_verticalVelocity * m_verticalVelocity), "Total");

            // Landing at a too steep angle
            if (!m_lostControl && hitGround && m_pitch > 60)
            {
                LoseControl(CrashReason.ExtremSlope);
            }
        }
        else if (!IsRagdoll)
        {
            // Too far away from track!
            Crash(CrashReason.OutOfBounds);
        }
        
        if(!m_lostControl)
        {
            // For example, at speed 10 the speed ratio is 0.5, so the threshold is 0.5. Average
            // immersion above it crashes.
            float waterImmersion = (waterFront + waterRear) * 0.5f;
            float speedRatio = m_speed2D * m_inverseMaxSpeed;
            // The immersion threshold moves from 0.6 when standing to 0.4 at the speed set by
            // MaxSpeed (20); speedRatio is not clamped, since Mathf.Lerp clamps it.
            if (waterImmersion > Mathf.Lerp(m_waterImmersionCrashSlow, m_waterImmersionCrashFast, speedRatio))
            {
                Crash(CrashReason.Water);
            }
        }

        DebuggingOutput.AddOutput("wheelContact", string.Format("Wheel Contact:\n\t Front: {0}\n\t Rear: {1}", m_frontContact.ToString("0.0000"), m_rearContact.ToString("0.0000")));

        // The velocity change since the start of the step is pushed every step. CheckLandingImpact
        // reads its total.
        float velocityChange = new Vector3(m_previousVelocity.x - m_velocity2D.x, m_previousVelocity.y - m_verticalVelocity, m_previousVelocity.z - m_velocity2D.z).magnitude;
        m_velocityChange.Push(velocityChange);

        // Within 2 units of ground the pitch follows the slope. Further up, the else branch pulls
        // it toward the free-fall angle.
        if (m_frontGroundDistance < 2f || m_rearGroundDistance < 2f)
        {
            // The slope pitch is the angle of the line from the front ground hit to the rear one.
            Vector3 wheelDelta = m_rearHit.point - m_frontHit.point;
            float horizontalDistance = Mathf.Sqrt(wheelDelta.x * wheelDelta.x + wheelDelta.z * wheelDelta.z);
            float slopeAngle = Mathf.Atan2(wheelDelta.y, horizontalDistance) * Mathf.Rad2Deg;

            // Blends toward the free-fall angle. Both distances at 2 give 1 (fully free fall), and
            // both at 1 give 0.25.
            float airborne = m_frontGroundDistance * m_rearGroundDistance * 0.25f;
            slopeAngle = Mathf.Lerp(slopeAngle, m_freeFallAngle, airborne);

            bool pitchAbove = m_pitch > slopeAngle;
            bool pitchBelow = m_pitch < slopeAngle;
            bool frontGrounded = m_frontContact > 0.999f;
            bool rearGrounded = m_rearContact > 0.999f;

            float angleDelta = slopeAngle - m_pitch;
            float angleOffset = 10f;
            float angleScale = 0.8f;
            // Ranges from about 1.04 for large negative deltas down to near 0 for large positive
            // ones, and is 0.52 at a delta of 10.
            float alignment = (1.56f - Mathf.Atan((angleDelta - angleOffset) * angleScale)) * 0.3325f;


            // Pitch velocity chases a target of a quarter of the angle gap per step.
            m_pitchVelocity = AngleMath.Damp(m_pitchVelocity, angleDelta * 0.25f / dt, 0.5f, dt);
            m_pitch = AngleMath.Damp(m_pitch, m_pitch + m_pitchVelocity * dt, m_angularDragBase, dt);

            float angularAcceleration = 0; // angular acceleration
            // Nose above the slope: if only the front wheel is down, the pull grows as the rear
            // lifts; otherwise it is a flat 0.4.
            if (pitchAbove)
            {
                if (frontGrounded && !rearGrounded)
                {
                    angularAcceleration += (1f - m_rearContact);
                }
                else
                {
                    angularAcceleration += 0.4f;
                }
            }
            // Nose below the slope with only the rear grounded: the pull needs rear contact above
            // 1 (rear wheel sunk in) to be positive.
            if (pitchBelow && rearGrounded && !frontGrounded)
            {
                angularAcceleration += (1f - m_frontContact) * Mathf.Min(1, alignment * (m_rearContact - 1) * 50);
            }

            // At dt 0.02 and a pull of 0.4, the lerp factor is 0.8, so pitch closes 80% of the gap
            // in one step.
            m_pitch = Mathf.Lerp(m_pitch, slopeAngle, dt * angularAcceleration * 100);

            // Both wheels below 0.25 contact count as free fall. Otherwise the landing checks run
            // and the free-fall flag clears.
            if (m_frontContact < 0.25f && m_rearContact < 0.25f)
            {
                // FREE FALL
                UpdateFreeFall();
            }
            else
            {
                if(!IsRagdoll)
                {
                    // Runs before the flag clears, so the landing still sees m_isFreeFalling and
                    // can use the fall start height.
                    CheckLandingImpact();
                }
                m_isFreeFalling = false;
            }
        }
        else
        {
            m_pitch = AngleMath.Damp(m_pitch, m_freeFallAngle, Mathf.Abs(m_angularDragFinal * m_verticalVelocity), dt);
            UpdateFreeFall();
        }

        /*
        =========================================================================================
        ||      TORQUE
        =========================================================================================
        */
        Vector2D side = new Vector2D(-m_forward2D.z, m_forward2D.x);
        // 0 when moving straight ahead and about 1 when moving purely sideways. The 0.01 keeps a
        // standing bike finite.
        float sideSlip = Mathf.Abs(Vector2D.Dot(side, m_velocity2D)) / (m_speed2D + 0.01f);

        float brakeSlip = m_brakeInput * m_speed2D;

        // Skid combines brake slip and side slip. It reaches full strength once contact is 0.2 or
        // more. The rear weighs braking twice as much as the front.
        FrontSkid = (brakeSlip * 0.05f + sideSlip)
                             * Mathf.Min(1f, m_frontContact * 5f);

        RearSkid = (brakeSlip * 0.1f + sideSlip)
                                                                 * Mathf.Min(1f, m_rearContact * 5f);

        /*
        =========================================================================================
        ||      FINALIZE
        =========================================================================================
        */

        // Analytics: compute driven distance
        m_totalDistance += Vector3.Magnitude(m_transform.position - m_position);
        m_transform.position = m_position;

        // Yaw is applied first and pitch second, so the vehicle pitches about its own right axis.
        m_transform.rotation = Quaternion.Euler(0, m_yaw, 0) * Quaternion.Euler(m_pitch, 0, 0);
        
        /*
        =========================================================================================
        ||      CAR PHYSICS
        =========================================================================================
        */
        m_rigidbody.MovePosition(m_transform.position);
        // The collision body looks along the vehicle's forward, with up pointing toward the head
        // joint.
        m_rigidbody.MoveRotation(Quaternion.LookRotation(m_transform.forward, m_headJoint.position - m_transform.position));
        // The Rigidbody velocity is set along with the pose, so collisions and OnCollisionImpact
        // see the simulated velocity.
        m_rigidbody.velocity = new Vector3(m_velocity2D.x, m_verticalVelocity, m_velocity2D.z);

        // Uses this step's body ground normal. The lean steer takes effect in the next Update.
        UpdateLean(dt);

        DebuggingOutput.AddOutput("loco3d_velo", "Velocity:\n\t " + m_speed2D.ToString("0.00") + " (2D),\n\t " + m_speed3D.ToString("0.00") + ", (3D)");

        // Computed last, so Update and the next step's steering and drag read the final speed of
        // this step.
        m_speed3D = Mathf.Sqrt(m_speed2D * m_speed2D + m_verticalVelocity * m_verticalVelocity);
    }

    private void UpdateFreeFall()
    {
        // Once control is lost, the fall timer and the start height are frozen.
        if (m_lostControl)
            return;

        if (!m_isFreeFalling)
        {
            // The deadline and the start height are set only on the first free-fall step and
            // cleared by FixedUpdate when a wheel lands.
            m_freeFallEndTime = GameTime.GetTime() + m_maxFreeFallTime;
            m_freeFallStartHeight = m_position.y;
            m_isFreeFalling = true;
        }
        if (m_freeFallEndTime < GameTime.GetTime())
        {
            LoseControl(CrashReason.FallTime);
        }
        float fallHeight = m_freeFallStartHeight - m_position.y;
        if (fallHeight > m_maxFreeFallHeight)
        {
            LoseControl(CrashReason.FallHeight);
        }
    }

    /// <summary>
    /// Runs each grounded step outside the ragdoll. It turns the impact springs into camera shake,
    /// a fall statistic, and possibly a crash.
    /// </summary>
    private void CheckLandingImpact()
    {
        float frontImpact = m_frontImpact.GetValue();
        float rearImpact = m_rearImpact.GetValue();

        // weighted
        float energy = frontImpact * 1.92f + rearImpact * 1.76f;
        // For example, a front impact of 0.1 and a rear of 0.05 give 0.28, squared 0.0784. That is
        // above 0.05, so shake is relayed.
        energy *= energy;

        float impact = m_velocityChange.GetTotal() * 0.05f;

        DebugGraph.MultiLog("Impact", Color.blue, energy, "Energy");

        if (energy > 0.05f)
        {
            // Camshake...
            m_impactRelay.Relay(0.15f + energy * 0.8f, Mathf.Min(0.3f, 0.1f * (0.1f + energy)));
        }

        // Analytics: accumulated fall height
        if (m_isFreeFalling)
        {
            // Counted once per landing, because FixedUpdate clears m_isFreeFalling right after
            // this call.
            m_totalFallHeight += m_freeFallStartHeight - m_position.y;
        }

        //
        // Fall impact
        //
        if (impact > m_parameters.ImpactTolerance)
        {

            if (m_isFreeFalling)
            {
                m_lastFallHeight = m_freeFallStartHeight - m_position.y;
            }

            Crash(CrashReason.FallImpact);
        }

        //
        // Too much control lost
        //
        if (m_lostControl && !IsRagdoll)
        {
            // While out of control, a small landing impact or the real-time deadline from
            // LoseControl ends in a crash. The crash reports the original loss reason.
            if (impact > m_lostControl2CrashImpact || GameTime.GetRealTime() > m_lostControlCrashTime)
            {
                if (m_isFreeFalling)
                {
                    m_lastFallHeight = m_freeFallStartHeight - m_position.y;
                }

                Crash(CrashReason.LostControl);
            }
        }
    }

    private void HideRagdoll()
    {
        // The ragdoll may not exist yet if Reset runs before SetupRagdoll. Renderers are restored
        // either way.
        if(m_ragdoll != null)
        {
            m_ragdoll.gameObject.SetActive(false);
            for(int i = 0; i < m_ragdollLimbs.Length; i++)
            {
                m_ragdollLimbs[i].ResetLimb();
            }
        }

        // Restore motorbike renderer state
        for (int a = 0; a < m_renderers.Length; a++)
        {
            m_renderers[a].enabled = true;
        }
    }

    private void FollowRagdoll()
    {
        Vector3 ragdollCenter = 0.5f * (m_ragdoll.GetChild(0).GetChild(0).position + m_ragdoll.GetChild(1).GetChild(0).position);

        m_transform.position = AngleMath.Damp(m_transform.position, ragdollCenter, 0.9f, GameTime.GetDeltaTime());
        m_position = m_transform.position;
    }

    private void LoseControl(CrashReason reason)
    {
        // Puts the vehicle in the Falling state, where Update replaces player input with a wobble.
        // It also arms the deadline and the impact threshold that CheckLandingImpact turns into a
        // crash.
        Logger.Log(LogLevel.Debug, "Losing control because {0}.", reason);
        m_lostControl = true;
        m_state = DriveState.Falling;

        // ExternalTrigger and ExtremSlope crash within 0.5 s or on a 0.05 impact. The other
        // reasons allow 4 s and crash on a 0.01 impact.
        if (reason == CrashReason.ExternalTrigger || reason == CrashReason.ExtremSlope)
        {
            m_lostControlCrashTime = GameTime.GetRealTime() + 0.5f;
            m_lostControl2CrashImpact = 0.05f;
        }
        else
        {
            m_lostControlCrashTime = GameTime.GetRealTime() + 4.0f;
            m_lostControl2CrashImpact = 0.01f;
        }
        
        // Recorded for ImpactPoint. A later crash overwrites it unless the crash reason is
        // LostControl.
        m_crashPosition = m_transform.position;

        m_lostControlReason = reason;
        m_inControl = false;
        m_lostControlPosition = m_position;
    }

    /// <summary>
    /// Freezes and hides the bike, shows the ragdoll at its pose, launches the limbs, zeroes
    /// vehicle speed and stops the race session. If several rules fire in one step, later calls
    /// overwrite the reason and position.
    /// </summary>
    private void Crash(CrashReason reason)
    {
        switch (reason)
        {
            case CrashReason.LostControl:
                // Keep the reason that caused the loss of control
                m_crashReason = m_lostControlReason;
                break;
            case CrashReason.NoCrash:
                Logger.LogWarning(LogLevel.Debug, "Crashed without specifing a reason!");
                break;
            default:
                m_crashPosition = m_transform.position;
                m_crashReason = reason;
                break;
        }

        Logger.Log(LogLevel.Debug, "Crash because {0}.", reason);
        m_lostControl = true;
        m_state = DriveState.Crashed;

        // The collision body is frozen and its colliders disabled, so the hidden bike no longer
        // collides.
        m_rigidbody.constraints = RigidbodyConstraints.FreezeAll;

        for (int a = 0; a < m_colliders.Length; a++)
        {
            m_colliders[a].enabled = false;
        }

        for (int a = 0; a < m_renderers.Length; a++)
        {
            m_renderers[a].enabled = false;
        }

        // Builds the ragdoll on demand if Activate has not set it up.
        if (m_ragdoll == null || m_ragdollLimbs == null)
        {
            SetupRagdoll();
        }

        m_ragdoll.gameObject.SetActive(true);
        m_ragdoll.transform.position = m_transform.position;
        m_ragdoll.transform.rotation = m_transform.rotation;
        
        // A recorded FallImpact launches the ragdoll with the pre-step velocity times the
        // multiplier squared (1.44 at 1.2), keeping the speed from before the landing. Any other
        // reason uses the current velocity times the multiplier.
        Vector3 ragdollVelocity = m_previousVelocity * m_ragdollSpeedMultiplicator;
        if (m_crashReason == CrashReason.FallImpact)
        {
            ragdollVelocity *= m_ragdollSpeedMultiplicator;
        }
        else
        {
            ragdollVelocity = new Vector3(m_velocity2D.x, m_verticalVelocity, m_velocity2D.z) * m_ragdollSpeedMultiplicator;
        }

        // Limbs are always immersed, except for Water crashes, where Random.Range(0, 100) < 20
        // immerses them on 20 of its 100 values.
        bool immerseBody = reason != CrashReason.Water || UnityEngine.Random.Range(0, 100) < 20;

        for (int i = 0; i < m_ragdollLimbs.Length; i++)
        {
            m_ragdollLimbs[i].EnablePhysics();

            m_ragdollLimbs[i].SetVelocity(ragdollVelocity, CameraConstants.Zero);
            if (immerseBody)
            {
                m_ragdollLimbs[i].Immerse();
            }
        }

        Collider[] ragdollColliders = m_ragdoll.GetComponentsInChildren<Collider>();
        for (int a = 0; a < ragdollColliders.Length; a++)
        {
            for (int b = a + 1; b < ragdollColliders.Length; b++)
            {
                // Every collider pair where one is nested under the other ignores collisions. Each
                // pair is visited once.
                if (ragdollColliders[a].transform.IsChildOf(ragdollColliders[b].transform) || ragdollColliders[b].transform.IsChildOf(ragdollColliders[a].transform))
                {
                    Physics.IgnoreCollision(ragdollColliders[a], ragdollColliders[b], true);
                }
            }
        }
        
        m_velocity2D = Vector2D.FromVector3(CameraConstants.Zero);
        m_speed2D = 0f;
        m_verticalVelocity = 0;

        IsRagdoll = true;

        // Speeds are zeroed before this, so listeners read a stopped vehicle.
        EventBus.Trigger(GameEvent.StopRaceSession);
    }

    private void SetupRagdoll()
    {
        // The ragdoll root is taken from the player's controller via the player id, not created
        // here.
        m_ragdoll = PlayerManager.GetPlayerById(m_playerId).Controller.InactiveRoot;
        m_ragdollLimbs = m_ragdoll.GetComponentsInChildren<RagdollLimb>();

        // Apply controller to ragdoll
        ImpactCollisionListener[] listeners = m_ragdoll.GetComponentsInChildren<ImpactCollisionListener>();

        for (int i = 0; i < listeners.Length; i++)
        {
            // Ragdoll collisions report through the same relay as the bike, so they also reach the
            // input handler's camera shake.
            listeners[i].Bind(m_impactRelay);
        }
    }

    private void UpdateCenterOfGravity()
    {
        // Transformed with the current pose, so callers must run after the transform is
        // positioned.
        m_centerOfGravity = m_transform.TransformPoint(CameraConstants.Forward * m_centerOfGravityShift);
    }

    //==============================================
    Vector2D ComputeWheelForce(Vector2D forward, Vector3 normal, Vector3 wheelPosition, float acceleration, float braking, out float slideSpeed)
    {
        // Up vector: also to remove extrem bad alignment
        normal.y = Mathf.Min(0.99999f, normal.y);

        // Slope removal
        Vector2D slope = Vector2D.FromVector3(normal);
        float slopeMagnitude = slope.magnitude;

        Vector2D side = new Vector2D(-forward.z, forward.x);
        float sideSpeed = -(side.x * m_velocity2D.x + side.z * m_velocity2D.z);
        // The side force opposes lateral velocity, scaled by grip at the current slide speed plus
        // the ground drag.
        Vector2D sideForce = Vector2D.Scale(Vector2D.Scale(sideSpeed, side), GetTyreGrip(m_combinedGrip, Mathf.Abs(sideSpeed)) + m_ground.Drag);

        // Align tire orthogonal to forward direction
        float forwardSlope = Vector2D.Dot(slope, forward);
        Vector2D alignedSlope = Vector2D.Scale(forwardSlope, forward);

        // Downhill (gravity) 
        float steepness = Mathf.Max(0, slopeMagnitude - 0.25f);
        // Cubes the steepness above 0.25. For example, a slope length of 0.5 gives 0.25³, about
        // 0.0156, so gentle slopes add no downhill pull.
        Vector2D downhill = Vector2D.Scale(
            Vector2D.Scale(
                Vector2D.Scale(slope, steepness), (steepness)), (steepness));

        // With the default gravity of -12 and scale 0.1, the slope force is scaled by 1.2.
        Vector2D gravityForce = Vector2D.Scale(
            Vector2D.Scale(
                Vector2D.Add(alignedSlope, downhill),
                    -m_gravity),
                        m_downhillForceScale
        );

        float flatness = Mathf.Asin(normal.y) / (Mathf.PI * 0.5f);
        // Acceleration fades on steep ground. A 30° slope (normal.y 0.866) gives 0.667^2.8, about
        // 0.32 of the flat-ground value.
        flatness = Mathf.Pow(flatness, 2.8f);

        float forwardSpeed = Vector2D.Dot(m_velocity2D, forward);
        // Braking opposes forward speed at full strength from 0.1 upward. At 0.05 it gives half,
        // and at zero speed it does nothing.
        float brakeDirection = Mathf.Clamp(forwardSpeed * -10f, -1, 1f);

        float accelerationForce = acceleration * flatness;
        float brakingForce = braking * brakeDirection;

        float slideReduction = m_slideSpeedReduceAcceleration.Evaluate(Mathf.Abs(sideSpeed));

        // Drive force uses grip at the signed forward speed and is cut by the slide curve at the
        // current side speed.
        Vector2D driveForce = Vector2D.Scale(
            Vector2D.Scale(
                Vector2D.Scale(forward, GetTyreGrip(m_combinedGrip, forwardSpeed)),
                accelerationForce + brakingForce),
            slideReduction
            );
        //============== THE RELEASE!
        if (m_speed2D < 1.5f && braking > 0.1f)
        {
            gravityForce = Vector2D.Scale(gravityForce, 0.1f);
            sideForce = Vector2D.Scale(sideForce, 10f);
        }

        // Returned signed, so FixedUpdate takes the absolute value only after summing both wheels.
        slideSpeed = sideSpeed;

        return Vector2D.Add(Vector2D.Add(sideForce, gravityForce), driveForce);
    }

    /// <summary>
    /// This is the 2D cross product of lever and force divided by the force magnitude.
    /// ApplyWheelMomentum multiplies the magnitude back in.
    /// </summary>
    private float ComputeTorque(Vector2D wheel, Vector2D force, float forceMagnitude, Vector2D center)
    {
        Vector2D direction = force;
        Vector2D lever = Vector2D.Subtract(wheel, center);
        
        return ((direction.x * lever.z - direction.z * lever.x) / forceMagnitude);
    }

    /// <summary>
    /// Check for water contact
    /// </summary>
    /// <param name="wheelFront"></param>
    /// <param name="wheelRear"></param>
    /// <param name="waterFront"></param>
    /// <param name="waterRear"></param>
    /// <returns></returns>
    private bool CheckWaterContact(Vector3 wheelFront, Vector3 wheelRear, out float waterFront, out float waterRear)
    {
        RaycastHit frontHit, rearHit;
        rearHit = new RaycastHit();
        
        float rayHeight = 2;
        Vector3 rayOffset = new Vector3(0f, rayHeight, 0f);
        float rayLength = rayHeight + m_wheelRadius;

        bool hasWater = false;
        waterFront = 0f;
        waterRear = 0f;

        // Front wheel
        if (Physics.Raycast(wheelFront + rayOffset, CameraConstants.Down, out frontHit, rayLength, m_waterLayerMask))
        {
            waterFront = Mathf.Clamp01((rayLength - frontHit.distance) / (m_wheelRadius * 4));
            hasWater = true;
        }

        // Rear wheel
        if (Physics.Raycast(wheelRear + rayOffset, CameraConstants.Down, out rearHit, rayLength, m_waterLayerMask))
        {
            waterRear = Mathf.Clamp01((rayLength - rearHit.distance) / (m_wheelRadius * 4));
            hasWater = true;
        }

        if (waterRear > 0)
        {
            Debug.DrawLine(wheelRear + rayOffset, rearHit.point, Color.red);
        }
        else
        {
            Debug.DrawLine(wheelRear + rayOffset, wheelRear + rayOffset + rayLength * Vector3.down, Color.blue);
        }

        if (waterFront > 0)
        {
            Debug.DrawLine(wheelFront + rayOffset, frontHit.point, Color.red);
        }
        else
        {
            Debug.DrawLine(wheelFront + rayOffset, wheelFront + rayOffset + rayLength * Vector3.down, Color.blue);
        }

        DebuggingOutput.AddOutput("waterHit", "Water:" + "\n\tRear: " + waterRear + "\n\tFront: " + waterFront);

        return hasWater;
    }

    /// <summary>
    /// Applies a wheel force to the linear and angular momentum
    /// </summary>
    /// <param name="wheel"></param>
    /// <param name="force"></param>
    /// <param name="factor"></param>
    private void ApplyWheelMomentum(Vector2D wheel, Vector2D force, float factor)
    {
        m_wheelToggle = !m_wheelToggle;

        if (factor < 0.000001f)
            return;

        float forceMagnitude = force.magnitude;
        if (forceMagnitude > -0.000001f && forceMagnitude < 0.000001f)
            return;

        float torque = ComputeTorque(wheel, force, forceMagnitude, Vector2D.FromVector3(m_centerOfGravity));

        // Apply momentum
        m_momentum = Vector2D.Add(
                                                    m_momentum,
                                                    Vector2D.Scale(force, factor)
                                        );
        
        
        // Torque times magnitude restores the full cross product, weighted by the same factor as
        // the linear force.
        m_angularMomentum += torque * forceMagnitude * factor;
    }

    private float GetTyreGrip(float grip, float slide)
    {
        // Combined grip times the parameters' grip curve at the given slide or forward speed.
        return grip * m_parameters.GetTyreGrip(slide);
    }

    private float BlendGrip(float tyreGrip, float otherGrip)
    {
        // Lower grip weighs more. For example, tyre grip 1 (weight 1) against ground grip 0.5
        // (weight about 1.707) blends to about 0.685.
        float tyreWeight = GripWeight(tyreGrip);
        float otherWeight = GripWeight(otherGrip);
        float result = (otherGrip * otherWeight + tyreGrip * tyreWeight) / (otherWeight + tyreWeight);
        return result;
    }

    private float GripWeight(float grip)
    {
        // Grip 1 weighs 1, and grip 0 weighs about 2.414.
        return (1f - grip) * Mathf.Sqrt(2f) + 1f;
    }

    /// <summary>
    /// Lean into the turn at slopes
    /// </summary>
    /// <param name="dt"></param>
    private void UpdateLean(float dt)
    {
        // A lean factor below 0.001 disables leaning, and m_leanSteer then keeps its last value.
        if (m_leanTowardsSlope < 0.001f)
        {
            return;
        }

        Vector2D groundNormal = new Vector2D(m_groundHit.normal);
        Vector2D side = new Vector2D(-m_velocity2D.z, m_velocity2D.x);

        float lean = Vector2D.Dot(groundNormal, side) * -m_leanTowardsSlope;
        // Only the upper end is capped, at 0.028. The lean scales with contact, so it fades in the
        // air and reaches 1.2 times the raw lean with both wheels fully down.
        lean = Mathf.Min(0.028f, lean * (m_frontContact + m_rearContact) * 0.6f);
        m_leanSteer = AngleMath.Damp(m_leanSteer, lean, 0.7f, dt);
    }

    private void UpdateSuspension()
    {
        // Suspension
        if (m_frontSuspension)
        {
            // The ray runs along the parent's negative right axis, which is taken as the fork
            // direction.
            if (Physics.Raycast(m_wheelSuspensionJointFront.parent.position, -m_wheelSuspensionJointFront.parent.right, out RaycastHit hit, m_frontSuspensionRayLength, m_groundLayerMask))
            {
                // A hit at rest length plus radius gives the rest pose, and a closer hit
                // compresses proportionally. With no hit, the joint goes to the slightly extended
                // pose.
                m_wheelSuspensionJointFront.localPosition = m_frontSuspensionRest * ((hit.distance - m_wheelRadius) * m_inverseSuspensionLength);
            }
            else
            {
                m_wheelSuspensionJointFront.localPosition = m_frontSuspensionExtended;
            }
        }

        if (m_rearSuspension)
        {
            // The rear joint only rotates when the ground is within one radius. A distance of 0
            // gives -40°, and half a radius gives -20°.
            if (Physics.Raycast(m_wheelCenterTransformRear.position, -m_wheelCenterTransformRear.up, out RaycastHit hit, 2, m_groundLayerMask) && hit.distance < m_wheelRadius)
            {
                m_wheelSuspensionJointRear.localRotation = m_rearSuspensionRotation;

                m_wheelSuspensionJointRear.Rotate(0f, 0f, -40 * (1f - (hit.distance / m_wheelRadius)));
            }
            else
            {
                // Restore
                m_wheelSuspensionJointRear.localRotation = m_rearSuspensionRotation;
            }
        }
    }

    /// <summary>
    /// Runs in the editor too, so m_transform is filled in when Attach has not run.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (m_transform == null)
        {
            m_transform = transform;
        }

        DrawWheelGizmo(m_wheelCenterTransformFront.position, m_frontContact);
        DrawWheelGizmo(m_wheelCenterTransformRear.position, m_rearContact);

        Gizmos.color = Color.blue;
        // Recomputes and overwrites m_centerOfGravity from the current pose.
        UpdateCenterOfGravity();
        Gizmos.DrawSphere(m_centerOfGravity, 0.05f);
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(m_transform.position, 0.08f);

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(m_groundHit.point, 0.1f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(m_frontHit.point, 0.08f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(m_rearHit.point, 0.08f);

        Gizmos.color = Color.white;
    }

    readonly static Color s_wheelGizmoColor = new Color(0.2f, 1, 0.4f);
    void DrawWheelGizmo(Vector3 wheelPosition, float contact)
    {
        Gizmos.color = s_wheelGizmoColor;
        Gizmos.DrawLine(wheelPosition, wheelPosition + CameraConstants.Down * m_wheelRadius);
        Gizmos.DrawWireSphere(wheelPosition, m_wheelRadius * 0.1f);

        // The contact sphere shifts from blue at no contact to red at full contact.
        Gizmos.color = new Color(contact, 0f, 1f - contact);
        Gizmos.DrawWireSphere(wheelPosition + CameraConstants.Down * m_wheelRadius, m_wheelRadius * 0.75f);
    }

    /// <summary>
    /// Braking is set by Activate and OnBrakeRequested, Driving by the countdown, Falling by
    /// LoseControl and Crashed by Crash. Only Driving reads player input.
    /// </summary>
    private enum DriveState
    {
        Driving = 0,
        Braking = 1,
        Falling = 2,
        Crashed = 3
    }
}
