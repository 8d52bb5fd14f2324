// Stand-in for UnityEngine (math): LayerMask — a 32-bit layer mask, with layer names from a fixed table: Unity's
// built-in layers plus the game's user layers (the names in src/LayerNames.cs, from layer 8 on).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        /// <summary>Layer index -> name, as the project's Tags and Layers settings would hold them.</summary>
        private static readonly string[] s_layerNames = BuildLayerNames();

        private static string[] BuildLayerNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Bike";
            names[9] = "Ground";
            names[10] = "Obstacle";
            names[11] = "EnvironmentOther";
            names[12] = "TrackRegion";
            names[13] = "TrackRegionChecker";
            names[14] = "CameraModifier";
            names[15] = "PostProcessing";
            return names;
        }

        /// <summary>The mask bits.</summary>
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (s_layerNames[i] != null && s_layerNames[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
            {
                throw new ArgumentNullException(nameof(layerNames));
            }
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
