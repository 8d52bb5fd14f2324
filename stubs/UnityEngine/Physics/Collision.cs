// Stand-in for UnityEngine (physics): Collision and ContactPoint — the data of an OnCollision* message. Contacts
// are not simulated, so whoever sends the message builds it with the stand-in-only constructors.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; }
    }

    public class Collision
    {
        private readonly ContactPoint[] m_contacts;

        /// <summary>Stand-in only: a collision with collider (the other object), their relative velocity and contacts.</summary>
        public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            m_contacts = contacts ?? new ContactPoint[0];
        }

        /// <summary>The other collider.</summary>
        public Collider collider { get; }
        /// <summary>The other collider's Rigidbody, or null.</summary>
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : (collider != null ? collider.transform : null);
        public Vector3 relativeVelocity { get; }
        public int contactCount => m_contacts.Length;
        public ContactPoint GetContact(int index) => m_contacts[index];
    }
}
