// Stand-in for Rewired: Controller, Keyboard, Mouse and Joystick — the devices of the device stand-in
// (UnityEngine.DeviceState) as Rewired presents them, with element values by element identifier id.
using System;
using UnityEngine;

namespace Rewired
{
    public abstract class Controller
    {
        internal Controller(int id, string name, ControllerType type)
        {
            this.id = id;
            this.name = name;
            hardwareName = name;
            this.type = type;
        }

        public int id { get; }
        public string name { get; }
        public string hardwareName { get; protected set; }
        public ControllerType type { get; }
        public bool enabled { get; set; } = true;

        /// <summary>Unscaled time of the last input on this controller (negative infinity when none yet).</summary>
        public abstract float GetLastTimeActive();

        public bool GetButtonDownById(int elementIdentifierId) => ButtonState(elementIdentifierId, 1);

        /// <summary>0 = held, 1 = went down this frame, 2 = went up this frame.</summary>
        internal virtual bool ButtonState(int elementIdentifierId, int query)
        {
            KeyCode key = ButtonKey(elementIdentifierId);
            if (key == KeyCode.None)
            {
                return false;
            }
            switch (query)
            {
                case 1: return DeviceState.WentDown(key);
                case 2: return DeviceState.WentUp(key);
                default: return DeviceState.IsDown(key);
            }
        }

        /// <summary>The engine key of a button element, or None when the id is not a button.</summary>
        internal abstract KeyCode ButtonKey(int elementIdentifierId);

        internal virtual float AxisValue(int elementIdentifierId) => 0f;

        internal abstract bool IsAxis(int elementIdentifierId);

        public override string ToString() => name;
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard)
        {
        }

        public override float GetLastTimeActive() => DeviceState.KeyboardLastActiveTime;

        internal override KeyCode ButtonKey(int elementIdentifierId)
            => elementIdentifierId > 0 && elementIdentifierId < (int)KeyCode.Mouse0 ? (KeyCode)elementIdentifierId : KeyCode.None;

        internal override bool IsAxis(int elementIdentifierId) => false;
    }

    public sealed class Mouse : Controller
    {
        /// <summary>Element ids: 0 X movement, 1 Y movement, 2 wheel, 3 + n button n.</summary>
        public const int ButtonElementOffset = 3;
        private const float AxisScale = 0.1f;

        internal Mouse() : base(0, "Mouse", ControllerType.Mouse)
        {
        }

        public Vector2 screenPosition => DeviceState.mousePosition;

        public override float GetLastTimeActive() => DeviceState.MouseLastActiveTime;

        internal override KeyCode ButtonKey(int elementIdentifierId)
        {
            int button = elementIdentifierId - ButtonElementOffset;
            return button >= 0 && button < 7 ? DeviceState.MouseKey(button) : KeyCode.None;
        }

        internal override bool IsAxis(int elementIdentifierId) => elementIdentifierId >= 0 && elementIdentifierId < ButtonElementOffset;

        internal override float AxisValue(int elementIdentifierId)
        {
            switch (elementIdentifierId)
            {
                case 0: return DeviceState.MouseDelta.x * AxisScale;
                case 1: return DeviceState.MouseDelta.y * AxisScale;
                case 2: return DeviceState.ScrollDelta.y;
                default: return 0f;
            }
        }
    }

    public sealed class Joystick : Controller
    {
        /// <summary>Element ids: 0..5 axes (left X, left Y, right X, right Y, left trigger, right trigger), 6 + n button n.</summary>
        public const int ButtonElementOffset = DeviceState.JoystickAxisCount;
        /// <summary>Axis values closer to zero than this read as zero.</summary>
        public const float DeadZone = 0.1f;

        private readonly float[] m_vibration = new float[2];

        internal Joystick(int id, int deviceIndex, string name, Guid hardwareTypeGuid) : base(id, name, ControllerType.Joystick)
        {
            this.deviceIndex = deviceIndex;
            this.hardwareTypeGuid = hardwareTypeGuid;
        }

        /// <summary>Stand-in only: the slot of this joystick in DeviceState.</summary>
        public int deviceIndex { get; }
        public Guid hardwareTypeGuid { get; }

        public bool supportsVibration => true;
        public int vibrationMotorCount => m_vibration.Length;

        public void SetVibration(float leftMotorLevel, float rightMotorLevel)
        {
            m_vibration[0] = Mathf.Clamp01(leftMotorLevel);
            m_vibration[1] = Mathf.Clamp01(rightMotorLevel);
        }

        public void StopVibration() => Array.Clear(m_vibration, 0, m_vibration.Length);

        public override float GetLastTimeActive() => DeviceState.JoystickLastActiveTime(deviceIndex);

        internal override KeyCode ButtonKey(int elementIdentifierId)
        {
            int button = elementIdentifierId - ButtonElementOffset;
            return button >= 0 && button < DeviceState.JoystickButtonCount ? DeviceState.JoystickKey(deviceIndex, button) : KeyCode.None;
        }

        internal override bool IsAxis(int elementIdentifierId) => elementIdentifierId >= 0 && elementIdentifierId < ButtonElementOffset;

        internal override float AxisValue(int elementIdentifierId)
        {
            float v = DeviceState.GetJoystickAxis(deviceIndex, elementIdentifierId);
            return Math.Abs(v) < DeadZone ? 0f : v;
        }
    }
}
