// Stand-in for UnityEngine (physics): Physics, RaycastHit and QueryTriggerInteraction — ray casts against the
// enabled box and sphere colliders of active objects, honouring layer masks and triggers; gravity; ignored pairs.
// Trigger and collision messages are not detected here: whoever moves things sends them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct RaycastHit
    {
        private Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
        public Rigidbody rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static readonly Vector3 s_defaultGravity = new Vector3(0f, -9.81f, 0f);
        private static readonly HashSet<(Collider, Collider)> s_ignored = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = s_defaultGravity;
        public static bool queriesHitTriggers { get; set; } = true;

        /// <summary>Hooks the fixed step and reset when the stand-in assembly loads.</summary>
#pragma warning disable CA2255
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook()
        {
            EngineLoop.FixedStepped += Rigidbody.StepAll;
            EngineLoop.OnReset += ResetState;
        }

        private static void ResetState()
        {
            gravity = s_defaultGravity;
            queriesHitTriggers = true;
            s_ignored.Clear();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2) => IgnoreCollision(collider1, collider2, true);

        /// <summary>Records that the two colliders do not collide (ray casts are not affected, as in Unity).</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (ignore)
            {
                s_ignored.Add((collider1, collider2));
                s_ignored.Add((collider2, collider1));
            }
            else
            {
                s_ignored.Remove((collider1, collider2));
                s_ignored.Remove((collider2, collider1));
            }
        }

        public static bool GetIgnoreCollision(Collider collider1, Collider collider2) => s_ignored.Contains((collider1, collider2));

        // ---- Raycast ----

        public static bool Raycast(Vector3 origin, Vector3 direction)
            => Raycast(origin, direction, out _, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
            => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
            => Raycast(origin, direction, out _, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
            => Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
            => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
            => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
            => Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);

        /// <summary>The nearest hit along the ray within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            bool found = false;
            foreach (RaycastHit hit in CastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray)
            => Raycast(ray.origin, ray.direction, out _, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Ray ray, float maxDistance)
            => Raycast(ray.origin, ray.direction, out _, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
            => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
            => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        private static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction qti)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f || maxDistance < 0f)
            {
                return hits;
            }
            foreach (Collider c in Candidates(layerMask, qti))
            {
                if (c.CastRay(origin, dir, out float distance, out Vector3 normal) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit(c, origin + dir * distance, normal, distance));
                }
            }
            return hits;
        }

        /// <summary>Enabled colliders on active objects whose layer is in the mask, triggers as the query asks.</summary>
        private static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction qti)
        {
            bool hitTriggers = qti == QueryTriggerInteraction.Collide || (qti == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (c.isTrigger && !hitTriggers)
                {
                    continue;
                }
                yield return c;
            }
        }
    }
}
