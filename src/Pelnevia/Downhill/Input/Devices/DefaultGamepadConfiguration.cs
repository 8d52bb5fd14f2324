/*
 * Gamepad steering layouts and their display-key names, matched by value from 0 to 2.
 */
using Rewired;
using UnityEngine;

namespace Pelnevia.Downhill.Input.Devices
{
    public enum GamepadConfigurations
    {
        Absolute            = 0,
        Relative            = 1,
        RelativeInverted    = 2
    }

    /// <summary>
    /// Same values as GamepadConfigurations, so a cast between them pairs each layout with its key.
    /// </summary>
    public enum GamepadConfigurations_LOCA
    {
        OPTIONS_CONTROLS_GAMEPAD_SCREENBASED       = 0,
		OPTIONS_CONTROLS_GAMEPAD_LEFTRIGHT         = 1,
		OPTIONS_CONTROLS_GAMEPAD_LEFTRIGHT_INVERTED= 2
    }
}
