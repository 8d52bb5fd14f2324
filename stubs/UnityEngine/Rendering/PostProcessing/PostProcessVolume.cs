// Stand-in for UnityEngine.Rendering.PostProcessing (Post Processing Stack v2): PostProcessVolume,
// PostProcessLayer, PostProcessManager. A volume keeps its profile, weight, priority, global flag
// and blend distance; a layer keeps its anti-aliasing mode, volume trigger and volume layer mask;
// the manager finds the volumes that act on a layer.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;

        public bool isGlobal;

        public float blendDistance;

        [Range(0f, 1f)]
        public float weight = 1f;

        public float priority;
    }

    public sealed class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing
        {
            None = 0,
            FastApproximateAntialiasing = 1,
            SubpixelMorphologicalAntialiasing = 2,
            TemporalAntialiasing = 3
        }

        /// <summary>The transform whose position decides which local volumes act (none = only global ones).</summary>
        public Transform volumeTrigger;

        /// <summary>Layers whose volumes act on this layer.</summary>
        public LayerMask volumeLayer = ~0;

        public Antialiasing antialiasingMode = Antialiasing.None;
    }

    public sealed class PostProcessManager
    {
        private static PostProcessManager s_instance;

        private PostProcessManager()
        {
        }

        public static PostProcessManager instance => s_instance ??= new PostProcessManager();

        /// <summary>
        /// Adds to <paramref name="results"/>, lowest priority first, the volumes on the layer's
        /// volume layers that act on it: global ones, and local ones whose colliders lie within
        /// blend distance of the layer's volume trigger. Volumes without a profile never act.
        /// </summary>
        public void GetActiveVolumes(PostProcessLayer layer, List<PostProcessVolume> results,
            bool skipDisabled = true, bool skipZeroWeight = true)
        {
            int mask = layer.volumeLayer;
            Transform trigger = layer.volumeTrigger;
            var found = new List<PostProcessVolume>();
            foreach (PostProcessVolume volume in Object.FindObjectsOfType<PostProcessVolume>())
            {
                if ((mask & (1 << volume.gameObject.layer)) == 0 || volume.sharedProfile == null)
                {
                    continue;
                }
                if ((skipDisabled && !volume.isActiveAndEnabled) || (skipZeroWeight && volume.weight <= 0f))
                {
                    continue;
                }
                if (volume.isGlobal || (trigger != null && IsWithinBlendDistance(volume, trigger.position)))
                {
                    found.Add(volume);
                }
            }
            var ordered = new List<PostProcessVolume>(found);
            ordered.Sort((a, b) =>
            {
                int byPriority = a.priority.CompareTo(b.priority);
                return byPriority != 0 ? byPriority : found.IndexOf(a).CompareTo(found.IndexOf(b));
            });
            results.AddRange(ordered);
        }

        private static bool IsWithinBlendDistance(PostProcessVolume volume, Vector3 position)
        {
            float blendSqr = volume.blendDistance * volume.blendDistance;
            foreach (Collider collider in volume.GetComponents<Collider>())
            {
                if (collider != null && collider.enabled &&
                    (collider.ClosestPoint(position) - position).sqrMagnitude <= blendSqr)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
