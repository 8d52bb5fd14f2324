/*
 * Bit flags for input devices, one bit each, so values can be combined.
 */
using Rewired;
using UnityEngine;

namespace Pelnevia.Downhill.Input
{
    [System.Flags]
    public enum InputDevice
    {
        Gamepad         = 1 << 0,
        Keyboard        = 1 << 1,
        Mouse           = 1 << 2,

        /// <summary>
        /// Equals 6: Mouse (4) plus Keyboard (2).
        /// </summary>
        MouseAndKeyboard    = Mouse | Keyboard,
    }
}
