// Stand-in only (no Unity counterpart): the input device. The host or a test sets keys, mouse and joysticks here;
// UnityEngine.Input and Rewired read it. At the start of each frame (EngineLoop.FrameStarted) the held and pressed
// keys become the frame's key state, and down/up edges are the difference from the previous frame. Everything is
// cleared on EngineLoop.OnReset.
using System;

namespace UnityEngine
{
    public static class DeviceState
    {
        /// <summary>Key codes go up to Joystick8Button19.</summary>
        private const int KeyCount = 510;
        public const int MaxJoysticks = 8;
        public const int JoystickButtonCount = 20;
        public const int JoystickAxisCount = 6;
        /// <summary>Axis values beyond this count as joystick activity.</summary>
        private const float ActivityThreshold = 0.1f;

        private sealed class JoystickSlot
        {
            public string name;
            public Guid hardwareTypeGuid;
            public readonly float[] axes = new float[JoystickAxisCount];
        }

        private static readonly bool[] s_hold = new bool[KeyCount];
        private static readonly bool[] s_pending = new bool[KeyCount];
        private static bool[] s_prev = new bool[KeyCount];
        private static bool[] s_cur = new bool[KeyCount];
        private static readonly JoystickSlot[] s_joysticks = new JoystickSlot[MaxJoysticks];
        private static Vector3 s_mousePosition;
        private static Vector3 s_frameMousePosition;
        private static Vector3 s_mouseDelta;
        private static Vector2 s_pendingScroll;
        private static Vector2 s_scroll;

        static DeviceState()
        {
            EngineLoop.FrameStarted += BeginFrame;
            EngineLoop.OnReset += Reset;
        }

        /// <summary>Raised at the end of each frame start, after the key state and edges are computed (Rewired updates here).</summary>
        internal static event Action Updated;

        /// <summary>Number of frames whose input has been computed.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>Unscaled time of the last activity per device; negative infinity when never active.</summary>
        public static float KeyboardLastActiveTime { get; private set; } = float.NegativeInfinity;
        public static float MouseLastActiveTime { get; private set; } = float.NegativeInfinity;
        private static readonly float[] s_joystickLastActive = NewTimes();

        private static float[] NewTimes()
        {
            float[] t = new float[MaxJoysticks];
            for (int i = 0; i < t.Length; i++) t[i] = float.NegativeInfinity;
            return t;
        }

        public static float JoystickLastActiveTime(int joystick) => joystick >= 0 && joystick < MaxJoysticks ? s_joystickLastActive[joystick] : float.NegativeInfinity;

        // ---- keys (keyboard, mouse buttons as Mouse0.., joystick buttons as JoystickJButtonN) ----

        /// <summary>The key is down for the next frame only, then up (unless held).</summary>
        public static void Press(KeyCode key) => s_pending[Index(key)] = true;

        /// <summary>Holds the key down from the next frame on, until released with false.</summary>
        public static void Hold(KeyCode key, bool down) => s_hold[Index(key)] = down;

        public static Vector3 mousePosition
        {
            get => s_mousePosition;
            set => s_mousePosition = value;
        }

        /// <summary>The accelerometer (device tilt) until set again; zero like a desktop without one.</summary>
        public static Vector3 acceleration { get; set; }

        // ---- joysticks (0-based index; Unity's Joystick1 is index 0) ----

        /// <summary>Plugs in a joystick in the first free slot and returns its index, or -1 when all are used.</summary>
        public static int ConnectJoystick(string name, Guid hardwareTypeGuid = default)
        {
            for (int i = 0; i < MaxJoysticks; i++)
            {
                if (s_joysticks[i] == null)
                {
                    s_joysticks[i] = new JoystickSlot { name = name ?? "", hardwareTypeGuid = hardwareTypeGuid };
                    return i;
                }
            }
            return -1;
        }

        public static void DisconnectJoystick(int joystick)
        {
            if (IsJoystickConnected(joystick))
            {
                s_joysticks[joystick] = null;
                for (int b = 0; b < JoystickButtonCount; b++)
                {
                    s_hold[(int)JoystickKey(joystick, b)] = false;
                    s_pending[(int)JoystickKey(joystick, b)] = false;
                }
            }
        }

        public static bool IsJoystickConnected(int joystick) => joystick >= 0 && joystick < MaxJoysticks && s_joysticks[joystick] != null;
        public static string JoystickName(int joystick) => IsJoystickConnected(joystick) ? s_joysticks[joystick].name : "";
        public static Guid JoystickHardwareGuid(int joystick) => IsJoystickConnected(joystick) ? s_joysticks[joystick].hardwareTypeGuid : Guid.Empty;

        public static void SetJoystickAxis(int joystick, int axis, float value)
        {
            if (!IsJoystickConnected(joystick))
            {
                throw new ArgumentException("No joystick connected at index " + joystick);
            }
            s_joysticks[joystick].axes[axis] = Mathf.Clamp(value, -1f, 1f);
        }

        public static float GetJoystickAxis(int joystick, int axis) => IsJoystickConnected(joystick) && axis >= 0 && axis < JoystickAxisCount ? s_joysticks[joystick].axes[axis] : 0f;

        public static KeyCode MouseKey(int button) => KeyCode.Mouse0 + button;
        public static KeyCode JoystickKey(int joystick, int button) => KeyCode.Joystick1Button0 + joystick * JoystickButtonCount + button;

        // ---- the frame's state, as Input and Rewired read it ----

        internal static bool IsDown(KeyCode key) => s_cur[Index(key)];
        internal static bool WentDown(KeyCode key) => s_cur[Index(key)] && !s_prev[Index(key)];
        internal static bool WentUp(KeyCode key) => !s_cur[Index(key)] && s_prev[Index(key)];
        internal static Vector2 ScrollDelta => s_scroll;
        internal static Vector3 MouseDelta => s_mouseDelta;

        private static int Index(KeyCode key)
        {
            int i = (int)key;
            if (i < 0 || i >= KeyCount)
            {
                throw new ArgumentOutOfRangeException(nameof(key), key, "Unknown key code");
            }
            return i;
        }

        private static void BeginFrame()
        {
            bool[] swap = s_prev;
            s_prev = s_cur;
            s_cur = swap;
            for (int i = 0; i < KeyCount; i++)
            {
                s_cur[i] = s_hold[i] || s_pending[i];
                s_pending[i] = false;
            }
            // JoystickButtonN is button N of any joystick.
            for (int b = 0; b < JoystickButtonCount; b++)
            {
                for (int j = 0; j < MaxJoysticks; j++)
                {
                    if (s_cur[(int)JoystickKey(j, b)])
                    {
                        s_cur[(int)KeyCode.JoystickButton0 + b] = true;
                    }
                }
            }
            s_scroll = s_pendingScroll;
            s_pendingScroll = Vector2.zero;
            s_mouseDelta = s_mousePosition - s_frameMousePosition;
            s_frameMousePosition = s_mousePosition;
            FrameCount++;
            RecordActivity();
            Updated?.Invoke();
        }

        private static void RecordActivity()
        {
            float now = Time.unscaledTime;
            for (int i = 1; i < (int)KeyCode.Mouse0; i++)
            {
                if (s_cur[i])
                {
                    KeyboardLastActiveTime = now;
                    break;
                }
            }
            bool mouse = s_mouseDelta.sqrMagnitude > 0f || s_scroll.sqrMagnitude > 0f;
            for (int b = 0; b < 7 && !mouse; b++)
            {
                mouse = s_cur[(int)MouseKey(b)];
            }
            if (mouse)
            {
                MouseLastActiveTime = now;
            }
            for (int j = 0; j < MaxJoysticks; j++)
            {
                if (s_joysticks[j] == null)
                {
                    continue;
                }
                bool active = false;
                for (int b = 0; b < JoystickButtonCount && !active; b++)
                {
                    active = s_cur[(int)JoystickKey(j, b)];
                }
                for (int a = 0; a < JoystickAxisCount && !active; a++)
                {
                    active = Math.Abs(s_joysticks[j].axes[a]) > ActivityThreshold;
                }
                if (active)
                {
                    s_joystickLastActive[j] = now;
                }
            }
        }

        public static void Reset()
        {
            Array.Clear(s_hold, 0, KeyCount);
            Array.Clear(s_pending, 0, KeyCount);
            Array.Clear(s_prev, 0, KeyCount);
            Array.Clear(s_cur, 0, KeyCount);
            Array.Clear(s_joysticks, 0, MaxJoysticks);
            s_mousePosition = s_frameMousePosition = s_mouseDelta = Vector3.zero;
            s_pendingScroll = s_scroll = Vector2.zero;
            acceleration = Vector3.zero;
            FrameCount = 0;
            KeyboardLastActiveTime = MouseLastActiveTime = float.NegativeInfinity;
            for (int j = 0; j < MaxJoysticks; j++) s_joystickLastActive[j] = float.NegativeInfinity;
        }

        /// <summary>
        /// Turns a typed word into a key: a KeyCode name (any case), a single character (the letters, digits and
        /// punctuation that KeyCode holds), "space", "enter"/"return", "esc"/"escape", "up"/"down"/"left"/"right" (arrows).
        /// </summary>
        public static bool KeyFromName(string name, out KeyCode key)
        {
            key = KeyCode.None;
            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }
            string word = name.Trim().ToLowerInvariant();
            switch (word)
            {
                case "space": key = KeyCode.Space; return true;
                case "enter":
                case "return": key = KeyCode.Return; return true;
                case "esc":
                case "escape": key = KeyCode.Escape; return true;
                case "up": key = KeyCode.UpArrow; return true;
                case "down": key = KeyCode.DownArrow; return true;
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
            }
            if (word.Length == 1)
            {
                // Unity's key codes for printable keys are the lower-case characters themselves.
                int c = word[0];
                if (c > 32 && c < 127 && !(c >= 'A' && c <= 'Z') && Enum.IsDefined(typeof(KeyCode), c))
                {
                    key = (KeyCode)c;
                    return true;
                }
                return false;
            }
            if (char.IsLetter(word[0]) && Enum.TryParse(word, true, out KeyCode parsed) && Enum.IsDefined(typeof(KeyCode), parsed))
            {
                key = parsed;
                return true;
            }
            return false;
        }
    }
}
