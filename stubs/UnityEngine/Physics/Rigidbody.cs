// Stand-in for UnityEngine (physics): Rigidbody, ForceMode, RigidbodyConstraints, RigidbodyInterpolation and
// CollisionDetectionMode — a body that keeps its velocities and integrates them (gravity, forces, drag,
// constraints) on each fixed step (EngineLoop.FixedStepped). It does not collide: contacts are not simulated.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2,
        ContinuousSpeculative = 3
    }

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyInterpolation m_Interpolate;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        [SerializeField] private CollisionDetectionMode m_CollisionDetection;

        private Vector3 m_velocity;
        private Vector3 m_angularVelocity;
        private Vector3 m_centerOfMass;
        private Vector3 m_inertiaTensor;
        private bool m_inertiaTensorSet;
        private float m_maxAngularVelocity = 7f;
        private bool m_sleeping;
        private bool m_hasMovePosition, m_hasMoveRotation;
        private Vector3 m_movePosition;
        private Quaternion m_moveRotation;
        // Accumulated since the last step: accelerations (applied over the step) and velocity changes (applied at once).
        private Vector3 m_linearAcceleration, m_linearImpulse, m_angularAcceleration, m_angularImpulse;

        public float mass { get => m_Mass; set => m_Mass = Math.Max(1E-07f, value); }
        public float drag { get => m_Drag; set => m_Drag = value; }
        public float angularDrag { get => m_AngularDrag; set => m_AngularDrag = value; }
        public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        public RigidbodyInterpolation interpolation { get => m_Interpolate; set => m_Interpolate = value; }
        public RigidbodyConstraints constraints { get => m_Constraints; set => m_Constraints = value; }
        public CollisionDetectionMode collisionDetectionMode { get => m_CollisionDetection; set => m_CollisionDetection = value; }
        public bool detectCollisions { get; set; } = true;

        public bool freezeRotation
        {
            get => (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => m_Constraints = value ? m_Constraints | RigidbodyConstraints.FreezeRotation : m_Constraints & ~RigidbodyConstraints.FreezeRotation;
        }

        public Vector3 velocity { get => m_velocity; set { m_velocity = value; m_sleeping = false; } }
        public Vector3 angularVelocity { get => m_angularVelocity; set { m_angularVelocity = value; m_sleeping = false; } }
        public float maxAngularVelocity { get => m_maxAngularVelocity; set => m_maxAngularVelocity = value; }

        /// <summary>Local centre of mass (the transform origin unless set).</summary>
        public Vector3 centerOfMass { get => m_centerOfMass; set => m_centerOfMass = value; }
        public Vector3 worldCenterOfMass => transform.TransformPoint(m_centerOfMass);
        /// <summary>Principal moments of inertia along the body's local axes; unless set, a solid ball of radius 0.5.</summary>
        public Vector3 inertiaTensor
        {
            get => m_inertiaTensorSet ? m_inertiaTensor : Vector3.one * (0.1f * m_Mass);
            set { m_inertiaTensor = value; m_inertiaTensorSet = true; }
        }

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>Moves the body to position on the next fixed step.</summary>
        public void MovePosition(Vector3 position)
        {
            m_movePosition = position;
            m_hasMovePosition = true;
        }

        /// <summary>Turns the body to rotation on the next fixed step.</summary>
        public void MoveRotation(Quaternion rot)
        {
            m_moveRotation = rot;
            m_hasMoveRotation = true;
        }

        public void Sleep()
        {
            m_sleeping = true;
            m_velocity = Vector3.zero;
            m_angularVelocity = Vector3.zero;
        }

        public void WakeUp() => m_sleeping = false;
        public bool IsSleeping() => m_sleeping;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: m_linearAcceleration += force / m_Mass; break;
                case ForceMode.Acceleration: m_linearAcceleration += force; break;
                case ForceMode.Impulse: m_linearImpulse += force / m_Mass; break;
                case ForceMode.VelocityChange: m_linearImpulse += force; break;
            }
            m_sleeping = false;
        }

        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force, ForceMode.Force);
        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.rotation * force, mode);

        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
        public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z), ForceMode.Force);

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            // Torque to angular acceleration through the inertia along the body's local axes.
            Quaternion rot = transform.rotation;
            Vector3 local = Quaternion.Inverse(rot) * torque;
            Vector3 inertia = inertiaTensor;
            Vector3 byInertia = rot * new Vector3(SafeDiv(local.x, inertia.x), SafeDiv(local.y, inertia.y), SafeDiv(local.z, inertia.z));
            switch (mode)
            {
                case ForceMode.Force: m_angularAcceleration += byInertia; break;
                case ForceMode.Acceleration: m_angularAcceleration += torque; break;
                case ForceMode.Impulse: m_angularImpulse += byInertia; break;
                case ForceMode.VelocityChange: m_angularImpulse += torque; break;
            }
            m_sleeping = false;
        }

        public void AddRelativeTorque(Vector3 torque) => AddTorque(transform.rotation * torque, ForceMode.Force);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => AddTorque(transform.rotation * torque, mode);

        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForceAtPosition(force, position, ForceMode.Force);

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        public Vector3 GetPointVelocity(Vector3 worldPoint) => m_velocity + Vector3.Cross(m_angularVelocity, worldPoint - worldCenterOfMass);

        private static float SafeDiv(float a, float b) => Math.Abs(b) < 1E-12f ? 0f : a / b;

        /// <summary>Integrates every body of the active objects by one fixed step.</summary>
        internal static void StepAll()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body != null && body.gameObject.activeInHierarchy)
                {
                    body.Step(dt);
                }
            }
        }

        internal void Step(float dt)
        {
            if (m_hasMovePosition)
            {
                transform.position = m_movePosition;
                m_hasMovePosition = false;
            }
            if (m_hasMoveRotation)
            {
                transform.rotation = m_moveRotation;
                m_hasMoveRotation = false;
            }
            if (m_IsKinematic || m_sleeping)
            {
                ClearAccumulators();
                return;
            }

            Vector3 v = m_velocity + m_linearImpulse + m_linearAcceleration * dt;
            if (m_UseGravity)
            {
                v += Physics.gravity * dt;
            }
            v *= Math.Max(0f, 1f - m_Drag * dt);
            Vector3 w = m_angularVelocity + m_angularImpulse + m_angularAcceleration * dt;
            w *= Math.Max(0f, 1f - m_AngularDrag * dt);
            if (w.magnitude > m_maxAngularVelocity)
            {
                w = w.normalized * m_maxAngularVelocity;
            }
            ClearAccumulators();

            if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            m_velocity = v;
            m_angularVelocity = w;

            if (v.sqrMagnitude > 0f)
            {
                transform.position = transform.position + v * dt;
            }
            float angularSpeed = w.magnitude;
            if (angularSpeed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(angularSpeed * dt * Mathf.Rad2Deg, w) * transform.rotation;
            }
        }

        private void ClearAccumulators()
        {
            m_linearAcceleration = m_linearImpulse = m_angularAcceleration = m_angularImpulse = Vector3.zero;
        }
    }
}
