// Stand-in for Rewired: Rewired.Data.UserData — the input manager asset's data (actions, players, controller
// maps) as [Serializable] classes with public fields, so a Resources JSON asset can hold it; plus the built-in
// default map used when no asset sets one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired.Data
{
    [Serializable]
    public class InputActionData
    {
        public int id;
        public string name;
        public string descriptiveName;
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

        /// <summary>
        /// The built-in configuration: the actions of RewiredConsts, players 0-3 (player 0 owns keyboard and mouse),
        /// menu maps in category 0 (layout 3 = text input) and gameplay maps in category 2 (keyboard layouts 0
        /// default, 1 inverted, 2 without steering; mouse layout 0; joystick layouts 6 absolute, 8 relative,
        /// 9 relative inverted). Menu direction actions 10..13 follow InputActionMap (10 down, 11 right, 12 left,
        /// 13 up; 19/22 left2/right2, 21/20 down2/up2), which is how the game reads them.
        /// </summary>
        public static UserData CreateDefault()
        {
            UserData d = new UserData();
            d.Action(0, "Steer_Absolute_Horizontal_Axis", InputActionType.Axis, 2);
            d.Action(1, "Steer_Absolute_Vertical_Axis", InputActionType.Axis, 2);
            d.Action(2, "Jump", InputActionType.Button, 2);
            d.Action(3, "Acceleration_Axis", InputActionType.Axis, 2);
            d.Action(4, "UI_Cancel", InputActionType.Button, 0);
            d.Action(5, "UI_Submit", InputActionType.Button, 0);
            d.Action(6, "UI_Horizontal", InputActionType.Axis, 0);
            d.Action(9, "UI_Vertical", InputActionType.Axis, 0);
            d.Action(10, "UI_Left", InputActionType.Button, 0);
            d.Action(11, "UI_Down", InputActionType.Button, 0);
            d.Action(12, "UI_Up", InputActionType.Button, 0);
            d.Action(13, "UI_Right", InputActionType.Button, 0);
            d.Action(14, "Steer_Relative_Axis", InputActionType.Axis, 2);
            d.Action(15, "Boost", InputActionType.Button, 2);
            d.Action(16, "Screenshot", InputActionType.Button, 2);
            d.Action(17, "UI_Action_1", InputActionType.Button, 0);
            d.Action(18, "UI_Action_2", InputActionType.Button, 0);
            d.Action(19, "UI_Navi_Primary_Left", InputActionType.Button, 0);
            d.Action(20, "UI_Navi_Secondary_Right", InputActionType.Button, 0);
            d.Action(21, "UI_Navi_Secondary_Left", InputActionType.Button, 0);
            d.Action(22, "UI_Navi_Primary_Right", InputActionType.Button, 0);
            d.Action(23, "Debug_Overlay_Toggle", InputActionType.Button, 2);
            d.Action(24, "Reset_Game", InputActionType.Button, 2);
            d.Action(25, "Reset_Player", InputActionType.Button, 2);
            d.Action(29, "Mouse_Accelerate", InputActionType.Button, 2);
            d.Action(30, "Mouse_Brake", InputActionType.Button, 2);

            for (int p = 0; p < 4; p++)
            {
                d.players.Add(new PlayerData { id = p, name = "Player" + p, assignKeyboardOnStart = p == 0, assignMouseOnStart = p == 0 });
            }

            // Keyboard, menus.
            ControllerMapData menu = d.Map(ControllerType.Keyboard, 0, 0, true);
            menu.Keys(4, KeyboardKeyCode.Escape, KeyboardKeyCode.Backspace);
            menu.Keys(5, KeyboardKeyCode.Return, KeyboardKeyCode.KeypadEnter, KeyboardKeyCode.Space);
            menu.Keys(17, KeyboardKeyCode.X);
            menu.Keys(18, KeyboardKeyCode.C);
            menu.KeyAxis(6, KeyboardKeyCode.RightArrow, KeyboardKeyCode.LeftArrow);
            menu.KeyAxis(6, KeyboardKeyCode.D, KeyboardKeyCode.A);
            menu.KeyAxis(9, KeyboardKeyCode.UpArrow, KeyboardKeyCode.DownArrow);
            menu.KeyAxis(9, KeyboardKeyCode.W, KeyboardKeyCode.S);
            menu.Keys(10, KeyboardKeyCode.DownArrow, KeyboardKeyCode.S);
            menu.Keys(11, KeyboardKeyCode.RightArrow, KeyboardKeyCode.D);
            menu.Keys(12, KeyboardKeyCode.LeftArrow, KeyboardKeyCode.A);
            menu.Keys(13, KeyboardKeyCode.UpArrow, KeyboardKeyCode.W);
            menu.Keys(19, KeyboardKeyCode.Q);
            menu.Keys(22, KeyboardKeyCode.E);
            menu.Keys(21, KeyboardKeyCode.PageDown);
            menu.Keys(20, KeyboardKeyCode.PageUp);

            // Keyboard, text entry: only confirm and cancel, so typing does not navigate.
            ControllerMapData text = d.Map(ControllerType.Keyboard, 0, 3, false);
            text.Keys(4, KeyboardKeyCode.Escape);
            text.Keys(5, KeyboardKeyCode.Return, KeyboardKeyCode.KeypadEnter);

            // Keyboard, gameplay: 0 default, 1 inverted steering, 2 throttle only (the mouse steers).
            for (int layout = 0; layout < 3; layout++)
            {
                ControllerMapData play = d.Map(ControllerType.Keyboard, 2, layout, layout == 0);
                play.KeyAxis(3, KeyboardKeyCode.W, KeyboardKeyCode.S);
                play.KeyAxis(3, KeyboardKeyCode.UpArrow, KeyboardKeyCode.DownArrow);
                if (layout == 0)
                {
                    play.KeyAxis(14, KeyboardKeyCode.D, KeyboardKeyCode.A);
                    play.KeyAxis(14, KeyboardKeyCode.RightArrow, KeyboardKeyCode.LeftArrow);
                }
                else if (layout == 1)
                {
                    play.KeyAxis(14, KeyboardKeyCode.A, KeyboardKeyCode.D);
                    play.KeyAxis(14, KeyboardKeyCode.LeftArrow, KeyboardKeyCode.RightArrow);
                }
                play.Keys(15, KeyboardKeyCode.Space);
                play.Keys(2, KeyboardKeyCode.LeftShift);
                play.Keys(4, KeyboardKeyCode.Escape);
                play.Keys(25, KeyboardKeyCode.R);
                play.Keys(24, KeyboardKeyCode.F10);
                play.Keys(16, KeyboardKeyCode.F12);
                play.Keys(23, KeyboardKeyCode.F3);
            }

            // Mouse: nothing in menus (the pointer clicks the UI); buttons accelerate, brake and boost in play.
            d.Map(ControllerType.Mouse, 0, 0, true);
            ControllerMapData mousePlay = d.Map(ControllerType.Mouse, 2, 0, true);
            mousePlay.Element(29, 3);
            mousePlay.Element(30, 4);
            mousePlay.Element(15, 5);

            // Joystick, menus.
            ControllerMapData padMenu = d.Map(ControllerType.Joystick, 0, 0, true);
            padMenu.Element(5, 6);
            padMenu.Element(4, 7);
            padMenu.Element(17, 8);
            padMenu.Element(18, 9);
            padMenu.Element(19, 10);
            padMenu.Element(22, 11);
            padMenu.Element(6, 0, ControllerElementType.Axis);
            padMenu.Element(9, 1, ControllerElementType.Axis);
            padMenu.Element(13, 16);
            padMenu.Element(10, 17);
            padMenu.Element(12, 18);
            padMenu.Element(11, 19);
            padMenu.Element(13, 1, ControllerElementType.Axis, AxisRange.Positive);
            padMenu.Element(10, 1, ControllerElementType.Axis, AxisRange.Negative);
            padMenu.Element(11, 0, ControllerElementType.Axis, AxisRange.Positive);
            padMenu.Element(12, 0, ControllerElementType.Axis, AxisRange.Negative);
            padMenu.Element(21, 4, ControllerElementType.Axis, AxisRange.Positive);
            padMenu.Element(20, 5, ControllerElementType.Axis, AxisRange.Positive);

            // Joystick, gameplay: 6 absolute (left stick is a direction), 8 relative, 9 relative inverted.
            foreach (int layout in new[] { 6, 8, 9 })
            {
                ControllerMapData padPlay = d.Map(ControllerType.Joystick, 2, layout, layout == 6);
                if (layout == 6)
                {
                    padPlay.Element(0, 0, ControllerElementType.Axis);
                    padPlay.Element(1, 1, ControllerElementType.Axis);
                }
                else
                {
                    padPlay.Element(14, 0, ControllerElementType.Axis).invert = layout == 9;
                }
                padPlay.Element(3, 5, ControllerElementType.Axis);
                padPlay.Element(3, 4, ControllerElementType.Axis).axisContribution = Pole.Negative;
                padPlay.Element(15, 6);
                padPlay.Element(2, 8);
                padPlay.Element(25, 9);
                padPlay.Element(4, 13);
            }
            return d;
        }

        private void Action(int id, string name, InputActionType type, int categoryId)
        {
            actions.Add(new InputActionData { id = id, name = name, descriptiveName = name.Replace('_', ' '), type = type, categoryId = categoryId });
        }

        private ControllerMapData Map(ControllerType type, int categoryId, int layoutId, bool enabled)
        {
            ControllerMapData map = new ControllerMapData { controllerType = type, categoryId = categoryId, layoutId = layoutId, enabled = enabled };
            maps.Add(map);
            return map;
        }
    }

    internal static class ControllerMapDataBuilding
    {
        internal static void Keys(this ControllerMapData map, int actionId, params KeyboardKeyCode[] keys)
        {
            foreach (KeyboardKeyCode key in keys)
            {
                map.actionElementMaps.Add(new ActionElementMapData { actionId = actionId, keyboardKeyCode = key, elementIdentifierId = (int)key });
            }
        }

        /// <summary>Two keys driving an axis action: the first positive, the second negative.</summary>
        internal static void KeyAxis(this ControllerMapData map, int actionId, KeyboardKeyCode positive, KeyboardKeyCode negative)
        {
            map.actionElementMaps.Add(new ActionElementMapData { actionId = actionId, keyboardKeyCode = positive, elementIdentifierId = (int)positive, axisContribution = Pole.Positive });
            map.actionElementMaps.Add(new ActionElementMapData { actionId = actionId, keyboardKeyCode = negative, elementIdentifierId = (int)negative, axisContribution = Pole.Negative });
        }

        internal static ActionElementMapData Element(this ControllerMapData map, int actionId, int elementId, ControllerElementType type = ControllerElementType.Button, AxisRange range = AxisRange.Full)
        {
            ActionElementMapData e = new ActionElementMapData { actionId = actionId, elementIdentifierId = elementId, elementType = type, axisRange = range };
            map.actionElementMaps.Add(e);
            return e;
        }
    }
}
