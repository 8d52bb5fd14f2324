using System;
using UnityEngine;

namespace Pelnevia.Downhill.Vehicle.Configuration
{
    /// <summary>
    /// One selectable bike: its id (stored in the profile and with scores), name, UI stats, the
    /// mesh part merged into the bike model, and its physics tuning.
    /// </summary>
    [Serializable]
    public class VehicleConfiguration
    {
        public int ID;

        public string nameLocaKey;

        public VehicleDisplayProperties displayProperties;

        /// <summary>
        /// Its name selects the part that MeshMerger2 merges into the bike.
        /// </summary>
        public Mesh mesh;

        public LocomotionParameter locomotionParameter;
    }
}
