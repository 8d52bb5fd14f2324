// Stand-in for Rewired: Rewired.Data.Mapping.HardwareJoystickMap — the asset that describes one joystick model,
// identified by its hardware type GUID (the value DeviceState.ConnectJoystick gives a joystick).
using System;
using UnityEngine;

namespace Rewired.Data.Mapping
{
    public class HardwareJoystickMap : ScriptableObject
    {
        [SerializeField] private string controllerName;
        [SerializeField] private string guid;

        public Guid Guid => Guid.TryParse(guid, out Guid g) ? g : Guid.Empty;
    }
}
