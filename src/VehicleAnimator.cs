using UnityEngine;

/// <summary>
/// Feeds vehicle state into the rider's Animator, smoothing input so the poses do not snap.
/// </summary>
class VehicleAnimator : MonoBehaviour, IVehicleLifecycle {
    private float cachedThrottle;
    private float cachedRearGroundDistance;
    private int steeringHash;
    private int accelerationHash;
    private int velocityHash;
    private int groundedHash;
    private int heightAboveGroundHash;
    private int verticalSpeedHash;
    [SerializeField] private float m_animAccelResponsivenss = 15f;
    [SerializeField] private float m_animSteerResponsivenss = 3f;
    private float cachedSteering;
    private float cachedVelocity;
    private float cachedFrontContact;
    private float cachedFrontGroundDistance;
    private float cachedRearContact;
    private Vector3 cachedLocalVelocity;
    private float velocityScale;
    private Animator anim;
    private bool isGrounded = true;
    private IVehicleKinematics kinematics;
    private PlayerState playerState;
    private IVehicleInfo vehicleInfo;
    private IVehicleTelemetry telemetry;

    private void Awake() {
        anim = GetComponentInChildren<Animator>();
        steeringHash = Animator.StringToHash("Steering");
        accelerationHash = Animator.StringToHash("Acceleration");
        velocityHash = Animator.StringToHash("Velocity");
        groundedHash = Animator.StringToHash("Grounded");
        heightAboveGroundHash = Animator.StringToHash("HeightAboveGround");
        verticalSpeedHash = Animator.StringToHash("VerticalSpeed");
        kinematics = GetComponent<IVehicleKinematics>();
        playerState = GetComponent<PlayerState>();
        vehicleInfo = GetComponent<IVehicleInfo>();
        telemetry = GetComponent<IVehicleTelemetry>();
    }

    public void Refresh() {
        // Initializing class' input variables.
        InitVariables();

        // Update animator variables;
        UpdateAnimatorVariables();
    }

    private void InitVariables() {
        // Initializing input variables;
        cachedFrontContact = telemetry.FrontContact;
        cachedRearContact = telemetry.RearContact;
        cachedFrontGroundDistance = telemetry.FrontGroundDistance;
        cachedRearGroundDistance = telemetry.RearGroundDistance;
        cachedLocalVelocity = new Vector3(kinematics.Velocity2D.x, kinematics.VerticalVelocity,
            kinematics.Velocity2D.z);
        // velocityScale is set only in Resume, so before that runs it stays 0 and this value is
        // 0.
        cachedVelocity = kinematics.Speed2D * velocityScale;

        SetAccel(vehicleInfo.AccelerationInput, vehicleInfo.SteerInput, vehicleInfo.BoostInput, false);
    }

    public void Reset() {
        cachedVelocity = 0;
        cachedLocalVelocity = CameraConstants.Zero;
        cachedFrontContact = 1f;
        cachedRearContact = 1f;

        isGrounded = true;

        // Reseting input variables to zero.
        SetAccel(0, 0, 0, true);

        UpdateAnimatorVariables();

        anim.speed = 1;

        // Stepping the animator a full second right away lets the reset pose take effect before
        // the next frame.
        anim.Update(1);
    }

    void IVehicleLifecycle.Pause() {
        // Freezes the animation; Resume and Reset set the speed back to 1.
        anim.speed = 0;
    }

    public void Resume() {
        velocityScale = 1f / kinematics.MaxSpeed;
        anim.speed = 1;
    }

    void SetAccel(float throttle, float steer, float boost, bool isInstant) {
        // The steer value is scaled by up to 2.5, scaled down when the two wheel contacts sum below
        // 1.
        steer *= Mathf.Min(1f, cachedFrontContact + cachedRearContact) * 2.5f;
        throttle = Mathf.Min(1f, throttle) + boost;

        if (isInstant) {
            cachedThrottle = throttle;
            cachedSteering = steer;
        }
        else {
            float clampedSteer = Mathf.Clamp(steer, -1f, 1f);
            // Cubing keeps the sign and flattens small input: 0.5 becomes 0.125 while 1 stays 1.
            clampedSteer = clampedSteer * clampedSteer * clampedSteer; // much more control on the bike!
            // Lerping by delta time times responsiveness reaches the target in about 1/15 s for
            // throttle and 1/3 s for steering.
            cachedSteering = Mathf.Lerp(cachedSteering, clampedSteer,
                GameTime.GetDeltaTime() * m_animSteerResponsivenss);
            cachedThrottle = Mathf.Lerp(cachedThrottle, throttle, GameTime.GetDeltaTime() * m_animAccelResponsivenss);
        }

        // Grounded when either cached value clears its threshold, 0.85 or 0.75.
        isGrounded = cachedFrontContact > 0.85f || cachedRearContact > 0.75f;
    }

    void UpdateAnimatorVariables() {
        // send input and other state variables to the animator
        anim.SetFloat(steeringHash, cachedSteering);
        anim.SetFloat(accelerationHash, cachedThrottle);
        anim.SetFloat(velocityHash, cachedVelocity);
        anim.SetFloat(verticalSpeedHash, cachedLocalVelocity.y);
        anim.SetBool(groundedHash, isGrounded);
        if (!isGrounded) {
            // check current velocity to work out whether we're jumping or falling
            if (cachedLocalVelocity.y < 0) {
                // Only evaluated with a negative vertical value, so the divisor is never zero; the
                // ratio is negative whenever the sum is positive.
                float inAirRatio = (cachedFrontGroundDistance + cachedRearGroundDistance) * 0.5f / cachedLocalVelocity.y;

                // we're in the air - check how high off the ground we are, towards switching to the landing pose.
                if (inAirRatio > -0.1f) {
                    // Grounded is forced true close to landing so the landing pose starts before
                    // contact.
                    anim.SetBool(groundedHash, true);
                }
            }

            // set the ground height so we can use it to blend the landing pose
            anim.SetFloat(heightAboveGroundHash, Mathf.Min(cachedFrontGroundDistance, cachedRearGroundDistance));
        }
    }
}
