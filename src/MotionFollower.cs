/*
 * Feeds a camera target that trails a vehicle. Bind stores the vehicle's kinematics and info and a
 * 40-sample damped buffer. FixedUpdate then pushes a velocity-scaled offset into that buffer each
 * physics step, and Update eases m_offset toward the buffer average each frame. Both loops do
 * nothing until Bind has set m_isBound. SetRegistered adds this object to the play camera's
 * targets or removes it, and disabling the component removes it.
 */
using UnityEngine;

public class MotionFollower : MonoBehaviour, IVehicleBodyState, ICameraShot
{
    // Fields
    private const float FreeFriction = 150f;
    private const float FreeDrag = 50f;
    private bool m_isBound;
    private IVehicleKinematics m_kinematics;
    private IVehicleInfo m_vehicleInfo;
    private DampedValue<Vector3> m_offsetBuffer;
    private Vector3 m_offset;

    [SerializeField] private float m_speed2Distance = 0.22f;
    private bool m_isLocked = true;


    public bool IsDestroyed => this == null;
    /// <summary>
    /// While locked, Friction and Drag report float.MaxValue; unlocked, they fall back to the free
    /// constants 150 and 50.
    /// </summary>
    public float Friction => m_isLocked ? float.MaxValue : FreeFriction;
    public float Drag => m_isLocked ? float.MaxValue : FreeDrag;
    public CameraMotion Material => m_isLocked ? CameraMotion.Locked : CameraMotion.Free;


    public Vector3 Position => m_kinematics.LastControlledPosition;
    public Vector3 Velocity => m_kinematics.LastControlledPosition + m_offset;
    public Vector3 AngularVelocity => m_kinematics.LastControlledPosition;
    public Vector3 Normal => m_kinematics.Forward;
    public float Mass => m_kinematics.Speed2D;


    public void Bind(IVehicleKinematics kinematics, IVehicleInfo vehicleInfo, bool isLocked)
    {
        m_kinematics = kinematics;
        m_vehicleInfo = vehicleInfo;
        m_isLocked = isLocked;

        int bufferSize = 40;

        // A rebind reuses the existing buffer when its capacity already matches, so only the first
        // bind or a size change allocates a new one.
        if (m_offsetBuffer == null || m_offsetBuffer.GetCapacity() != bufferSize)
        {
            m_offsetBuffer = new DampedVector3();
            m_offsetBuffer.Initialize(bufferSize);
        }

        m_isBound = true;
    }

    private void FixedUpdate()
    {
        if (m_isBound)
        {
            // BoostInput 0.5 gives factor 1.5, so a slope x of 2 with m_speed2Distance 0.22 pushes
            // 0.66.
            var heightFactor = 1f + m_vehicleInfo.BoostInput;
            // Vertical speed gets an extra 0.125 scale, so a vertical velocity of 8 with the
            // default factor 0.22 and no boost adds 8 × 0.22 × 0.125 = 0.22 to y.
            m_offsetBuffer.Push(new Vector3(m_kinematics.Velocity2D.x * m_speed2Distance * heightFactor, m_kinematics.VerticalVelocity * m_speed2Distance * 0.125f * heightFactor, m_kinematics.Velocity2D.z * m_speed2Distance * heightFactor));
        }
    }

    private void Update()
    {
        if (m_isBound)
        {
            // Smoothing rate is capped at 10 per second; speed 4 gives a rate of 5 times delta
            // time.
            m_offset = Vector3.Lerp(m_offset, m_offsetBuffer.GetAverage(), GameTime.GetDeltaTime() * Mathf.Min(10f, m_kinematics.Speed2D + 1f));
        }
    }

    public void SetRegistered(bool registered)
    {
        // With no play camera present, registering and unregistering both do nothing.
        if (ScreenManager2.PlayCamera != null)
        {
            if (registered)
            {
                ScreenManager2.PlayCamera.AddTarget(this);
            }
            else
            {
                ScreenManager2.PlayCamera.RemoveTarget(this);
            }
        }
    }

    private void OnDisable()
    {
        SetRegistered(false);
    }
}
