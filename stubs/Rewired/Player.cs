// Stand-in for Rewired: Player — a player's controllers and maps, and the value of each action this frame from
// the enabled maps (buttons held/down/up, axes with Rewired's digital axis simulation in GetAxis, raw values in
// GetAxisRaw).
using System;
using System.Collections.Generic;
using Rewired.Data;
using UnityEngine;

namespace Rewired
{
    public sealed class Player
    {
        /// <summary>An axis used as a button counts as pressed beyond this value.</summary>
        private const float ButtonDeadZone = 0.5f;
        /// <summary>Digital axis simulation: units per second towards a pressed value and back to zero.</summary>
        private const float DigitalAxisSensitivity = 3f;
        /// <summary>
        /// The button dead zone, digital axis sensitivity and digital axis gravity are fixed here
        /// for every action, whereas Rewired reads them from the Input Behavior assigned to each
        /// action.
        /// </summary>
        private const float DigitalAxisGravity = 3f;

        private sealed class ActionState
        {
            public float raw;
            public float simulated;
            public float analog;
            public bool button, prevButton;
        }

        private readonly Dictionary<int, ActionState> m_states = new Dictionary<int, ActionState>();

        internal Player(int id, string name)
        {
            this.id = id;
            this.name = name ?? ("Player" + id);
            controllers = new ControllerHelper(this);
        }

        public int id { get; }
        public string name { get; }
        public ControllerHelper controllers { get; }

        public bool GetButton(int actionId) => State(actionId).button;
        public bool GetButtonDown(int actionId) { ActionState s = State(actionId); return s.button && !s.prevButton; }
        public float GetAxis(int actionId) { ActionState s = State(actionId); return Mathf.Clamp(s.simulated + s.analog, -1f, 1f); }
        public float GetAxisRaw(int actionId) => State(actionId).raw;

        public bool GetButtonDown(string actionName) => GetButtonDown(ActionId(actionName));
        public float GetAxisRaw(string actionName) => GetAxisRaw(ActionId(actionName));

        private static int ActionId(string actionName)
        {
            InputAction action = ReInput.mapping.GetAction(actionName);
            if (action == null)
            {
                throw new ArgumentException("Rewired: no action named \"" + actionName + "\"");
            }
            return action.id;
        }

        private ActionState State(int actionId)
        {
            ReInput.EnsureReady();
            return m_states.TryGetValue(actionId, out ActionState s) ? s : new ActionState();
        }

        /// <summary>Reads every enabled binding of the player's controllers into the action states (once per frame).</summary>
        internal void Update(float deltaTime)
        {
            Dictionary<int, float> digital = new Dictionary<int, float>();
            Dictionary<int, float> analog = new Dictionary<int, float>();
            foreach (ControllerMap map in controllers.maps.AllMapsInternal)
            {
                if (!map.enabled || !map.controller.enabled || !controllers.Owns(map.controller))
                {
                    continue;
                }
                foreach (ActionElementMap e in map.AllMaps)
                {
                    if (!e.enabled)
                    {
                        continue;
                    }
                    Dictionary<int, float> target = e.IsDigital ? digital : analog;
                    target.TryGetValue(e.actionId, out float sum);
                    target[e.actionId] = sum + e.Value();
                }
            }

            foreach (InputAction action in ReInput.mapping.ActionsInternal)
            {
                if (!m_states.TryGetValue(action.id, out ActionState s))
                {
                    s = new ActionState();
                    m_states[action.id] = s;
                }
                digital.TryGetValue(action.id, out float d);
                analog.TryGetValue(action.id, out float a);
                d = Mathf.Clamp(d, -1f, 1f);
                a = Mathf.Clamp(a, -1f, 1f);
                s.raw = Mathf.Clamp(d + a, -1f, 1f);
                s.analog = a;
                if (action.type == InputActionType.Axis)
                {
                    // Rewired's digital axis simulation: keys ramp the axis instead of jumping, and snap
                    // through zero when the direction reverses.
                    if (d != 0f && s.simulated != 0f && Math.Sign(d) != Math.Sign(s.simulated))
                    {
                        s.simulated = 0f;
                    }
                    s.simulated = d != 0f
                        ? Mathf.MoveTowards(s.simulated, d, DigitalAxisSensitivity * deltaTime)
                        : Mathf.MoveTowards(s.simulated, 0f, DigitalAxisGravity * deltaTime);
                }
                else
                {
                    s.simulated = d;
                }
                s.prevButton = s.button;
                s.button = s.raw > ButtonDeadZone || (d > 0f && action.type == InputActionType.Button);
            }
        }

        /// <summary>Forgets the controllers, maps and action states (when the input system restarts).</summary>
        internal void ResetState()
        {
            controllers.ClearInternal();
            m_states.Clear();
        }

        /// <summary>Player.controllers: the controllers assigned to the player and their maps.</summary>
        public sealed class ControllerHelper
        {
            private readonly Player m_player;
            private readonly List<Joystick> m_joysticks = new List<Joystick>();
            private bool m_hasKeyboard, m_hasMouse;

            internal ControllerHelper(Player player)
            {
                m_player = player;
                maps = new MapHelper();
            }

            public MapHelper maps { get; }

            public bool hasKeyboard { get => m_hasKeyboard; set { if (value) AddController(ReInput.controllers.Keyboard, false); else RemoveController(ReInput.controllers.Keyboard); } }
            public bool hasMouse { get => m_hasMouse; set { if (value) AddController(ReInput.controllers.Mouse, false); else RemoveController(ReInput.controllers.Mouse); } }
            public Keyboard Keyboard => ReInput.controllers.Keyboard;
            public Mouse Mouse => ReInput.controllers.Mouse;
            public IList<Joystick> Joysticks => m_joysticks.AsReadOnly();
            public int joystickCount => m_joysticks.Count;

            public IEnumerable<Controller> Controllers
            {
                get
                {
                    if (m_hasKeyboard) yield return Keyboard;
                    if (m_hasMouse) yield return Mouse;
                    foreach (Joystick j in m_joysticks) yield return j;
                }
            }

            internal bool Owns(Controller controller)
            {
                switch (controller.type)
                {
                    case ControllerType.Keyboard: return m_hasKeyboard;
                    case ControllerType.Mouse: return m_hasMouse;
                    default: return controller is Joystick j && m_joysticks.Contains(j);
                }
            }

            /// <summary>Assigns the controller (and its maps) to the player.</summary>
            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                if (controller == null || Owns(controller))
                {
                    return;
                }
                if (removeFromOtherPlayers)
                {
                    foreach (Player other in ReInput.players.AllPlayers)
                    {
                        if (other != m_player)
                        {
                            other.controllers.RemoveController(controller);
                        }
                    }
                }
                switch (controller.type)
                {
                    case ControllerType.Keyboard: m_hasKeyboard = true; break;
                    case ControllerType.Mouse: m_hasMouse = true; break;
                    default: m_joysticks.Add((Joystick)controller); break;
                }
                maps.CreateMaps(controller);
            }

            public void RemoveController(Controller controller)
            {
                if (controller == null || !Owns(controller))
                {
                    return;
                }
                switch (controller.type)
                {
                    case ControllerType.Keyboard: m_hasKeyboard = false; break;
                    case ControllerType.Mouse: m_hasMouse = false; break;
                    default: m_joysticks.Remove((Joystick)controller); break;
                }
                maps.RemoveMaps(controller);
            }

            internal void ClearInternal()
            {
                m_hasKeyboard = m_hasMouse = false;
                m_joysticks.Clear();
                maps.ClearInternal();
            }

            /// <summary>The assigned controller used most recently, or null when none has been used yet.</summary>
            public Controller GetLastActiveController()
            {
                Controller best = null;
                float bestTime = float.NegativeInfinity;
                foreach (Controller c in Controllers)
                {
                    float t = c.GetLastTimeActive();
                    if (t > float.NegativeInfinity && (best == null || t >= bestTime))
                    {
                        best = c;
                        bestTime = t;
                    }
                }
                return best;
            }
        }

        /// <summary>Player.controllers.maps: the player's controller maps.</summary>
        public sealed class MapHelper
        {
            private readonly List<ControllerMap> m_maps = new List<ControllerMap>();

            internal MapHelper()
            {
            }

            internal List<ControllerMap> AllMapsInternal => m_maps;

            internal void CreateMaps(Controller controller)
            {
                foreach (ControllerMapData data in ReInput.MapData)
                {
                    if (data != null && data.controllerType == controller.type)
                    {
                        m_maps.Add(new ControllerMap(controller, data));
                    }
                }
            }

            internal void RemoveMaps(Controller controller) => m_maps.RemoveAll(m => m.controller == controller);

            internal void ClearInternal() => m_maps.Clear();

            public IEnumerable<ControllerMap> GetAllMapsInCategory(int categoryId, ControllerType controllerType)
            {
                ReInput.EnsureReady();
                return m_maps.FindAll(m => m.categoryId == categoryId && m.controllerType == controllerType);
            }

            /// <summary>The first binding of the action among this controller's maps (enabled maps only when asked).</summary>
            public ActionElementMap GetFirstElementMapWithAction(Controller controller, int actionId, bool skipDisabledMaps)
            {
                ReInput.EnsureReady();
                foreach (ControllerMap map in m_maps)
                {
                    if (map.controller != controller || (skipDisabledMaps && !map.enabled))
                    {
                        continue;
                    }
                    foreach (ActionElementMap e in map.ElementMapsWithAction(actionId))
                    {
                        return e;
                    }
                }
                return null;
            }
        }
    }
}
