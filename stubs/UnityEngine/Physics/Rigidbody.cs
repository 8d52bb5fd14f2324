// Stand-in for UnityEngine (physics): Rigidbody and RigidbodyConstraints — a body that keeps its velocities and
// integrates them (gravity, drag, constraints) on each fixed step (EngineLoop.FixedStepped). It does not
// collide: contacts are not simulated.
using System;

namespace UnityEngine
{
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
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyConstraints m_Constraints;

        private Vector3 m_velocity;
        private Vector3 m_angularVelocity;
        private float m_maxAngularVelocity = 7f;
        /// <summary>
        /// The stub never sets this flag to true, so a body only stops moving when its velocity
        /// reaches zero. Unity instead puts a body to sleep on its own once its energy stays below
        /// Rigidbody.sleepThreshold.
        /// </summary>
        private bool m_sleeping;
        private bool m_hasMovePosition, m_hasMoveRotation;
        private Vector3 m_movePosition;
        private Quaternion m_moveRotation;
        // Accumulated since the last step: accelerations (applied over the step) and velocity changes (applied at once).
        private Vector3 m_linearAcceleration, m_linearImpulse, m_angularAcceleration, m_angularImpulse;

        public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        public RigidbodyConstraints constraints { get => m_Constraints; set => m_Constraints = value; }

        public bool freezeRotation
        {
            get => (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => m_Constraints = value ? m_Constraints | RigidbodyConstraints.FreezeRotation : m_Constraints & ~RigidbodyConstraints.FreezeRotation;
        }

        public Vector3 velocity { get => m_velocity; set { m_velocity = value; m_sleeping = false; } }
        public Vector3 angularVelocity { get => m_angularVelocity; set { m_angularVelocity = value; m_sleeping = false; } }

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
