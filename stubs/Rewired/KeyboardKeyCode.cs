// Stand-in for Rewired: KeyboardKeyCode — the keyboard keys that the input maps use, with the same
// values as UnityEngine.KeyCode.
namespace Rewired
{
    /// <summary>Keyboard keys; each value equals the UnityEngine.KeyCode of the same key.</summary>
    public enum KeyboardKeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        C = 99,
        D = 100,
        E = 101,
        Q = 113,
        R = 114,
        S = 115,
        W = 119,
        X = 120,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        PageUp = 280,
        PageDown = 281,
        F3 = 284,
        F10 = 291,
        F12 = 293,
        LeftShift = 304
    }
}
