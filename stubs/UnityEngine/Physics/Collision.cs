// Stand-in for UnityEngine (physics): Collision and ContactPoint — the data of an OnCollision* message. Contacts
// are not simulated, so whoever sends the message builds it with the stand-in-only constructors.
namespace UnityEngine
{
    public struct ContactPoint
    {
        /// <summary>Stand-in only: a contact at point with the given normal between two colliders.</summary>
        public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation = 0f)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
            this.separation = separation;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }
        public float separation { get; }
    }

    public class Collision
    {
        private readonly ContactPoint[] m_contacts;

        /// <summary>Stand-in only: a collision with collider (the other object), their relative velocity and contacts.</summary>
        public Collision(Collider collider, Vector3 relativeVelocity, Vector3 impulse = default, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.impulse = impulse;
            m_contacts = contacts ?? new ContactPoint[0];
        }

        /// <summary>The other collider.</summary>
        public Collider collider { get; }
        /// <summary>The other collider's Rigidbody, or null.</summary>
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : (collider != null ? collider.transform : null);
        public GameObject gameObject => transform != null ? transform.gameObject : null;
        public Vector3 relativeVelocity { get; }
        public Vector3 impulse { get; }
        public ContactPoint[] contacts => (ContactPoint[])m_contacts.Clone();
        public int contactCount => m_contacts.Length;
        public ContactPoint GetContact(int index) => m_contacts[index];
    }
}
