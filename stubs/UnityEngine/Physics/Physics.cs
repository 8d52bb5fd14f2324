// Stand-in for UnityEngine (physics): Physics, RaycastHit and QueryTriggerInteraction — ray casts against the
// enabled box and sphere colliders of active objects, honouring layer masks and triggers; gravity; ignored pairs.
// Trigger and collision messages are not detected here: whoever moves things sends them.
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
        internal RaycastHit(Vector3 point, Vector3 normal, float distance)
        {
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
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

        // ---- Raycast ----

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
                    hits.Add(new RaycastHit(origin + dir * distance, normal, distance));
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
