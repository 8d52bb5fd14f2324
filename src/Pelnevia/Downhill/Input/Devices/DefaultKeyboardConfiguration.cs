/*
 * Keyboard layouts and their display-key names, matched by value from 0 to 2.
 */
using Rewired;
using UnityEngine;

namespace Pelnevia.Downhill.Input.Devices
{
    public enum KeyboardConfigurations
    {
        Default             = 0,
        Inverted            = 1,
        MouseSteering        = 2
    }

    /// <summary>
    /// Matched by value, MouseSteering (2) pairs with the SPEED_ONLY key.
    /// </summary>
    public enum KeyboardConfigurations_LOCA
    {
        OPTIONS_CONTROLS_KEYBOARD_DEFAULT     = 0,
		OPTIONS_CONTROLS_KEYBOARD_INVERTED    = 1,
		OPTIONS_CONTROLS_KEYBOARD_SPEED_ONLY  = 2
    }
}
