// Stand-in for UnityEngine (physics): Collider, BoxCollider, SphereCollider and MeshCollider — shapes placed by
// their transform. Box and sphere answer ray casts and closest points; a mesh collider only has bounds.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        /// <summary>The Rigidbody on this object or the nearest parent, or null.</summary>
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>World-space axis-aligned bounds.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        /// <summary>The point of the collider nearest to position (position itself when inside).</summary>
        public virtual Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);

        /// <summary>Ray (normalized direction) against the shape, from outside only, as Unity's queries.</summary>
        internal virtual bool CastRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        /// <summary>World bounds of a local box, through the transform.</summary>
        internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Vector3 first = transform.TransformPoint(center - half);
            Bounds b = new Bounds(first, Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z);
                b.Encapsulate(transform.TransformPoint(center + corner));
            }
            return b;
        }

        /// <summary>World normal of a local plane normal (inverse transpose of the transform).</summary>
        internal Vector3 LocalNormalToWorld(Vector3 localNormal)
        {
            Vector3 t1 = Vector3.Cross(localNormal, Math.Abs(localNormal.x) < 0.9f ? Vector3.right : Vector3.up);
            Vector3 t2 = Vector3.Cross(localNormal, t1);
            Vector3 o = transform.TransformPoint(Vector3.zero);
            Vector3 w1 = transform.TransformPoint(t1) - o;
            Vector3 w2 = transform.TransformPoint(t2) - o;
            Vector3 n = Vector3.Cross(w1, w2).normalized;
            Vector3 along = transform.TransformPoint(localNormal) - o;
            return Vector3.Dot(n, along) < 0f ? -n : n;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 size { get => m_Size; set => m_Size = value; }

        public override Bounds bounds => LocalBoxToWorld(m_Center, m_Size);

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Vector3 half = m_Size * 0.5f;
            Vector3 lo = m_Center - half, hi = m_Center + half;
            Vector3 clamped = new Vector3(Mathf.Clamp(local.x, lo.x, hi.x), Mathf.Clamp(local.y, lo.y, hi.y), Mathf.Clamp(local.z, lo.z, hi.z));
            return clamped == local ? position : transform.TransformPoint(clamped);
        }

        internal override bool CastRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 localOrigin = transform.InverseTransformPoint(origin);
            Vector3 localDir = transform.InverseTransformPoint(origin + direction) - localOrigin;
            Vector3 half = m_Size * 0.5f;
            if (!Bounds.IntersectSlabs(localOrigin, localDir, m_Center - half, m_Center + half, out float tEnter, out _, out int axis) || tEnter < 0f || axis < 0)
            {
                return false;
            }
            Vector3 localNormal = Vector3.zero;
            localNormal[axis] = localDir[axis] > 0f ? -1f : 1f;
            distance = tEnter;
            normal = LocalNormalToWorld(localNormal);
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get => m_Radius; set => m_Radius = value; }

        private Vector3 WorldCenter => transform.TransformPoint(m_Center);

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius;
                return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
            }
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            Vector3 d = position - c;
            return d.sqrMagnitude <= r * r ? position : c + d.normalized * r;
        }

        internal override bool CastRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            Vector3 m = origin - c;
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f)
            {
                return false;
            }
            float b = Vector3.Dot(m, direction);
            float disc = b * b - cc;
            if (b > 0f || disc < 0f)
            {
                return false;
            }
            distance = -b - (float)Math.Sqrt(disc);
            normal = (origin + direction * distance - c).normalized;
            return true;
        }
    }

    /// <summary>
    /// Ray casts never hit this collider, because it keeps the base CastRay, which reports no hit.
    /// ClosestPoint answers from the world bounds box. In Unity, ray casts against a mesh collider
    /// test the mesh's triangles.
    /// </summary>
    public class MeshCollider : Collider
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }

        public override Bounds bounds
        {
            get
            {
                if (m_Mesh == null)
                {
                    return base.bounds;
                }
                Bounds local = m_Mesh.bounds;
                return LocalBoxToWorld(local.center, local.size);
            }
        }
    }
}
