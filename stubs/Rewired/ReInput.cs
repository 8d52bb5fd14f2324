// Stand-in for Rewired: ReInput — the input system: players, controllers (the keyboard, the mouse and the
// joysticks plugged into UnityEngine.DeviceState), the action mapping and time. It starts from the data of the
// Rewired input manager (Rewired.InputManager) and its asset; before one has started it has no actions, players
// or maps. Action values are computed once per frame, right after DeviceState computes the frame's input.
using System;
using System.Collections.Generic;
using Rewired.Data;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public const int SystemPlayerId = 9999999;

        private static bool s_ready;
        private static UserData s_data;
        private static readonly List<Player> s_players = new List<Player>();
        private static Player s_systemPlayer;
        private static readonly List<InputAction> s_actions = new List<InputAction>();
        private static Keyboard s_keyboard;
        private static Mouse s_mouse;
        private static readonly List<Joystick> s_joysticks = new List<Joystick>();
        private static int s_nextJoystickId;

        static ReInput()
        {
            DeviceState.Updated += OnDeviceUpdated;
            EngineLoop.OnReset += Shutdown;
        }

        public static bool isReady => s_ready;

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();
        public static TimeHelper time { get; } = new TimeHelper();

        internal static IList<ControllerMapData> MapData => (IList<ControllerMapData>)s_data?.maps ?? Array.Empty<ControllerMapData>();

        /// <summary>
        /// Starts the input system with the given data, or with none (no actions, players or maps). Once started,
        /// data that is empty or already in use changes nothing; new data rebuilds the maps but keeps the
        /// Player, Keyboard and Mouse objects that callers may hold.
        /// </summary>
        internal static void Initialize(UserData data)
        {
            UserData chosen = data == null || data.IsEmpty ? null : data;
            if (s_ready && (chosen == null || ReferenceEquals(chosen, s_data)))
            {
                return;
            }
            s_data = chosen ?? new UserData();
            s_actions.Clear();
            foreach (InputActionData a in s_data.actions)
            {
                if (a != null)
                {
                    s_actions.Add(new InputAction(a));
                }
            }
            s_keyboard = s_keyboard ?? new Keyboard();
            s_mouse = s_mouse ?? new Mouse();
            s_joysticks.Clear();
            List<Player> previous = new List<Player>(s_players);
            s_players.Clear();
            s_ready = true;
            foreach (PlayerData p in s_data.players ?? new List<PlayerData>())
            {
                if (p == null)
                {
                    continue;
                }
                Player player = previous.Find(old => old.id == p.id && old.name == (p.name ?? ("Player" + p.id)));
                if (player != null)
                {
                    player.ResetState();
                }
                else
                {
                    player = new Player(p.id, p.name);
                }
                s_players.Add(player);
                if (p.assignKeyboardOnStart)
                {
                    player.controllers.AddController(s_keyboard, false);
                }
                if (p.assignMouseOnStart)
                {
                    player.controllers.AddController(s_mouse, false);
                }
            }
            s_systemPlayer = s_systemPlayer ?? new Player(SystemPlayerId, "System");
            SyncJoysticks();
        }

        /// <summary>
        /// Unlike Rewired, where ReInput works only once a Rewired Input Manager has initialized
        /// it, this stub starts itself on first use with the data it last had (none after an
        /// EngineLoop reset). So the helper calls below get a keyboard, a mouse and the system
        /// player even when no manager has started.
        /// </summary>
        internal static void EnsureReady()
        {
            if (!s_ready)
            {
                Initialize(s_data);
            }
        }

        private static void Shutdown()
        {
            s_ready = false;
            s_data = null;
            s_players.Clear();
            s_systemPlayer = null;
            s_actions.Clear();
            s_joysticks.Clear();
            s_keyboard = null;
            s_mouse = null;
            s_nextJoystickId = 0;
        }

        private static void OnDeviceUpdated()
        {
            if (!s_ready)
            {
                return;
            }
            SyncJoysticks();
            float dt = Time.unscaledDeltaTime > 0f ? Time.unscaledDeltaTime : EngineLoop.FrameTime;
            foreach (Player p in s_players)
            {
                p.Update(dt);
            }
        }

        /// <summary>Follows the joysticks plugged into DeviceState; a new one goes to the first player without one.</summary>
        private static void SyncJoysticks()
        {
            for (int i = s_joysticks.Count - 1; i >= 0; i--)
            {
                Joystick j = s_joysticks[i];
                if (!DeviceState.IsJoystickConnected(j.deviceIndex) || DeviceState.JoystickName(j.deviceIndex) != j.hardwareName)
                {
                    s_joysticks.RemoveAt(i);
                    foreach (Player p in s_players)
                    {
                        p.controllers.RemoveController(j);
                    }
                }
            }
            for (int slot = 0; slot < DeviceState.MaxJoysticks; slot++)
            {
                if (!DeviceState.IsJoystickConnected(slot) || s_joysticks.Exists(j => j.deviceIndex == slot))
                {
                    continue;
                }
                Joystick joystick = new Joystick(s_nextJoystickId++, slot, DeviceState.JoystickName(slot), DeviceState.JoystickHardwareGuid(slot));
                s_joysticks.Add(joystick);
                Player owner = s_players.Find(p => p.controllers.joystickCount == 0);
                owner?.controllers.AddController(joystick, false);
            }
        }

        public sealed class PlayerHelper
        {
            internal PlayerHelper()
            {
            }

            public IList<Player> AllPlayers
            {
                get
                {
                    EnsureReady();
                    List<Player> all = new List<Player>(s_players) { s_systemPlayer };
                    return all.AsReadOnly();
                }
            }

            /// <summary>The player with that id (the system player for 9999999), or null.</summary>
            public Player GetPlayer(int playerId)
            {
                EnsureReady();
                return playerId == SystemPlayerId ? s_systemPlayer : s_players.Find(p => p.id == playerId);
            }
        }

        public sealed class ControllerHelper
        {
            internal ControllerHelper()
            {
            }

            public Keyboard Keyboard { get { EnsureReady(); return s_keyboard; } }
            public Mouse Mouse { get { EnsureReady(); return s_mouse; } }
            public IList<Joystick> Joysticks { get { EnsureReady(); SyncJoysticks(); return s_joysticks.AsReadOnly(); } }
            public int joystickCount { get { EnsureReady(); SyncJoysticks(); return s_joysticks.Count; } }
        }

        public sealed class MappingHelper
        {
            internal MappingHelper()
            {
            }

            internal IList<InputAction> ActionsInternal => s_actions;

            public InputAction GetAction(int actionId)
            {
                EnsureReady();
                return s_actions.Find(a => a.id == actionId);
            }

            public InputAction GetAction(string actionName)
            {
                EnsureReady();
                return s_actions.Find(a => a.name == actionName);
            }
        }

        public sealed class TimeHelper
        {
            internal TimeHelper()
            {
            }

            public float unscaledTime => Time.unscaledTime;
        }
    }
}
