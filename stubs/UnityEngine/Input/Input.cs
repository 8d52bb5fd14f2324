// Stand-in for UnityEngine (input): Input — keys, mouse and accelerometer of the current frame, read from the
// device stand-in (DeviceState).
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) => DeviceState.IsDown(key);
        public static bool GetKeyDown(KeyCode key) => DeviceState.WentDown(key);

        public static bool GetMouseButton(int button) => DeviceState.IsDown(DeviceState.MouseKey(button));
        public static bool GetMouseButtonDown(int button) => DeviceState.WentDown(DeviceState.MouseKey(button));

        public static Vector3 mousePosition => DeviceState.mousePosition;
        public static Vector3 acceleration => DeviceState.acceleration;

    }
}
