// Stand-in for Rewired: the enums of controllers, elements and actions.
namespace Rewired
{
    public enum ControllerType
    {
        Keyboard = 0,
        Mouse = 1,
        Joystick = 2
    }

    /// <summary>Which part of an axis an element map uses.</summary>
    public enum AxisRange
    {
        Full = 0,
        Positive = 1,
        Negative = 2
    }

    /// <summary>The direction an element moves an axis action.</summary>
    public enum Pole
    {
        Positive = 0,
        Negative = 1
    }

    public enum ControllerElementType
    {
        Axis = 0,
        Button = 1
    }

    public enum InputActionType
    {
        Axis = 0,
        Button = 1
    }
}
