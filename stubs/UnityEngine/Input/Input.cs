// Stand-in for UnityEngine (input): Input — keys, mouse, named axes, touches and joystick names of the current
// frame, read from the device stand-in (DeviceState).
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) => DeviceState.IsDown(key);
        public static bool GetKeyDown(KeyCode key) => DeviceState.WentDown(key);
        public static bool GetKeyUp(KeyCode key) => DeviceState.WentUp(key);

        public static bool GetMouseButton(int button) => DeviceState.IsDown(DeviceState.MouseKey(button));
        public static bool GetMouseButtonDown(int button) => DeviceState.WentDown(DeviceState.MouseKey(button));
        public static bool GetMouseButtonUp(int button) => DeviceState.WentUp(DeviceState.MouseKey(button));

        public static Vector3 mousePosition => DeviceState.mousePosition;
        public static Vector2 mouseScrollDelta => DeviceState.ScrollDelta;
        public static Vector3 acceleration => DeviceState.acceleration;

        public static bool anyKey => DeviceState.AnyDown(false);
        public static bool anyKeyDown => DeviceState.AnyDown(true);

        /// <summary>
        /// A named axis: the value set with DeviceState.SetAxis, else Unity's default axes ("Horizontal" and
        /// "Vertical" from arrows/WASD, "Mouse X"/"Mouse Y" from the mouse movement, "Mouse ScrollWheel"), else 0.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            if (DeviceState.TryGetAxis(axisName, out float value))
            {
                return value;
            }
            switch (axisName)
            {
                case "Horizontal":
                    return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
                case "Mouse X":
                    return DeviceState.MouseDelta.x * 0.1f;
                case "Mouse Y":
                    return DeviceState.MouseDelta.y * 0.1f;
                case "Mouse ScrollWheel":
                    return DeviceState.ScrollDelta.y * 0.1f;
                default:
                    return 0f;
            }
        }

        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        private static float KeyAxis(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        public static int touchCount => DeviceState.Touches.Count;
        public static Touch GetTouch(int index) => DeviceState.Touches[index];

        public static Touch[] touches
        {
            get
            {
                Touch[] result = new Touch[DeviceState.Touches.Count];
                DeviceState.Touches.CopyTo(result, 0);
                return result;
            }
        }

        public static string[] GetJoystickNames()
        {
            int last = -1;
            for (int i = 0; i < DeviceState.MaxJoysticks; i++)
            {
                if (DeviceState.IsJoystickConnected(i))
                {
                    last = i;
                }
            }
            string[] names = new string[last + 1];
            for (int i = 0; i <= last; i++)
            {
                names[i] = DeviceState.JoystickName(i);
            }
            return names;
        }
    }
}
