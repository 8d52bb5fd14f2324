/*
 * Mouse layouts and their display-key names, matched by value from 0 to 2.
 */
using Rewired;
using UnityEngine;

namespace Pelnevia.Downhill.Input.Devices
{
    public enum MouseConfigurations
    {
        DistanceBased     = 0,
        ButtonBased       = 1,
        WithKeyboard      = 2
    }

    /// <summary>
    /// Matched by value, WithKeyboard (2) pairs with the DIRECTION_ONLY key.
    /// </summary>
    public enum MouseConfigurations_LOCA
    {
        OPTIONS_CONTROLS_MOUSE_DISTANCE    = 0,
		OPTIONS_CONTROLS_MOUSE_BUTTONBASED = 1,
		OPTIONS_CONTROLS_MOUSE_DIRECTION_ONLY = 2
    }
}
