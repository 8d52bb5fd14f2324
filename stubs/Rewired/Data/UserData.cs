// Stand-in for Rewired: Rewired.Data.UserData — the input manager asset's data (actions, players, controller
// maps) as [Serializable] classes with public fields, so a Resources JSON asset can hold it.
using System;
using System.Collections.Generic;

namespace Rewired.Data
{
    [Serializable]
    public class InputActionData
    {
        public int id;
        public string name;
        public InputActionType type;
        public int categoryId;
    }

    [Serializable]
    public class PlayerData
    {
        public int id;
        public string name;
        public bool assignKeyboardOnStart;
        public bool assignMouseOnStart;
    }

    /// <summary>
    /// One binding. Keyboard: keyboardKeyCode. Mouse: elementIdentifierId 0 = X, 1 = Y, 2 = wheel (axes), 3 + n =
    /// button n. Joystick: 0..5 = axes (left stick X/Y, right stick X/Y, left/right trigger), 6 + n = button n
    /// (A, B, X, Y, LB, RB, Back, Start, LS, RS, D-pad up, down, left, right). axisRange picks the part of an axis
    /// element; axisContribution is the way a button (or half axis) moves an axis action.
    /// </summary>
    [Serializable]
    public class ActionElementMapData
    {
        public int actionId;
        public ControllerElementType elementType = ControllerElementType.Button;
        public KeyboardKeyCode keyboardKeyCode;
        public int elementIdentifierId;
        public AxisRange axisRange = AxisRange.Full;
        public Pole axisContribution = Pole.Positive;
        public bool invert;
    }

    [Serializable]
    public class ControllerMapData
    {
        public ControllerType controllerType;
        public int categoryId;
        public int layoutId;
        /// <summary>Whether the map starts enabled.</summary>
        public bool enabled = true;
        public List<ActionElementMapData> actionElementMaps = new List<ActionElementMapData>();
    }

    [Serializable]
    public class UserData
    {
        public List<InputActionData> actions = new List<InputActionData>();
        public List<PlayerData> players = new List<PlayerData>();
        public List<ControllerMapData> maps = new List<ControllerMapData>();

        public bool IsEmpty => actions == null || actions.Count == 0;
    }
}
