// Stand-in for Rewired: InputAction, ControllerMap and ActionElementMap — a player's maps for one controller,
// made from the input manager's data, and the value each binding gives this frame.
using System;
using System.Collections.Generic;
using Rewired.Data;

namespace Rewired
{
    public sealed class InputAction
    {
        internal InputAction(InputActionData data)
        {
            id = data.id;
            name = data.name ?? "";
            type = data.type;
        }

        public int id { get; }
        public string name { get; }
        public InputActionType type { get; }
    }

    public sealed class ActionElementMap
    {
        internal ActionElementMap(ControllerMap map, ActionElementMapData data)
        {
            controllerMap = map;
            actionId = data.actionId;
            axisRange = data.axisRange;
            axisContribution = data.axisContribution;
            invert = data.invert;
            if (map.controllerType == ControllerType.Keyboard)
            {
                keyboardKeyCode = data.keyboardKeyCode;
                elementIdentifierId = (int)data.keyboardKeyCode;
            }
            else
            {
                elementIdentifierId = data.elementIdentifierId;
            }
        }

        public ControllerMap controllerMap { get; }
        public int actionId { get; }
        public int elementIdentifierId { get; }
        public AxisRange axisRange { get; }
        public Pole axisContribution { get; }
        public bool invert { get; }
        public KeyboardKeyCode keyboardKeyCode { get; }
        public bool enabled { get; set; } = true;

        /// <summary>True when the element is a button (or key); false for an axis.</summary>
        internal bool IsDigital => !controllerMap.controller.IsAxis(elementIdentifierId);

        /// <summary>This frame's value the binding gives its action, signed by its contribution.</summary>
        internal float Value()
        {
            Controller c = controllerMap.controller;
            float v;
            if (c.IsAxis(elementIdentifierId))
            {
                v = c.AxisValue(elementIdentifierId);
                if (axisRange == AxisRange.Positive)
                {
                    v = Math.Max(0f, v);
                }
                else if (axisRange == AxisRange.Negative)
                {
                    v = -Math.Min(0f, v);
                }
            }
            else
            {
                v = c.ButtonState(elementIdentifierId, 0) ? 1f : 0f;
            }
            if (invert)
            {
                v = -v;
            }
            return axisContribution == Pole.Negative ? -v : v;
        }
    }

    public sealed class ControllerMap
    {
        private readonly List<ActionElementMap> m_elementMaps = new List<ActionElementMap>();

        internal ControllerMap(Controller controller, ControllerMapData data)
        {
            this.controller = controller;
            controllerType = data.controllerType;
            categoryId = data.categoryId;
            layoutId = data.layoutId;
            enabled = data.enabled;
            if (data.actionElementMaps != null)
            {
                foreach (ActionElementMapData e in data.actionElementMaps)
                {
                    if (e != null)
                    {
                        m_elementMaps.Add(new ActionElementMap(this, e));
                    }
                }
            }
        }

        public Controller controller { get; }
        public ControllerType controllerType { get; }
        public int categoryId { get; }
        public int layoutId { get; }
        public bool enabled { get; set; }

        public IList<ActionElementMap> AllMaps => m_elementMaps.AsReadOnly();

        public IEnumerable<ActionElementMap> ElementMapsWithAction(int actionId)
        {
            foreach (ActionElementMap m in m_elementMaps)
            {
                if (m.actionId == actionId)
                {
                    yield return m;
                }
            }
        }
    }
}
