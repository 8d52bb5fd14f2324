using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnevia.Downhill.Vehicle.Configuration
{
    /// <summary>
    /// All bikes of the game, in display order.
    /// </summary>
    public class VehicleConfigurationDatabase : ScriptableObject
    {
        [SerializeField]
        private List<VehicleConfiguration> m_vehicles = new List<VehicleConfiguration>();

        /// <summary>
        /// The bike with the given id, or the first bike when no bike has that id.
        /// </summary>
        public VehicleConfiguration GetVehicleConfigOrFirst(int id)
        {
            VehicleConfiguration vehicle = GetVehicleConfigFromStreamable(id);
            return vehicle ?? m_vehicles[0];
        }

        /// <summary>
        /// The bike with the given id (as stored with a score), or null.
        /// </summary>
        public VehicleConfiguration GetVehicleConfigFromStreamable(int id)
        {
            return m_vehicles.Find(vehicle => vehicle.ID == id);
        }

        /// <summary>
        /// The bikes whose id passes the filter, in display order.
        /// </summary>
        public List<VehicleConfiguration> GetVehicles(Func<int, bool> filter)
        {
            return m_vehicles.FindAll(vehicle => filter(vehicle.ID));
        }
    }
}
