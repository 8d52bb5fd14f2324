/*
 * Maps a Rewired input action to a TextMeshPro sprite tag and sprite asset, so UI text can show
 * the control bound to that action. RewiredIconProvider is a ScriptableObject loaded from
 * Resources on first use. For a query it takes the player's last active controller, or else the
 * first joystick, or else the keyboard, and finds the first binding of the action on it. That
 * binding's element is then looked up, by hardware GUID in the list of ControllerEntry or by
 * keycode in the single KeyboardEntry. Entries turn sprite indices into "<sprite=N>" tags, and
 * failures come back as "[?]" markers or a coloured key label.
 */
using Rewired;
using Rewired.Data.Mapping;
using Rewired.UI.ControlMapper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Pelnevia.Downhill.UI.IconProvider
{

    // The purpose of this db is to associate joystick or keyboard buttons or axes to a sprite tag/asset
    // You must add to this DB a controller GUID or Keyboard when a new kind of generic skin is made
    [System.Serializable]
    public class ControllerEntry
    {
        public TMP_SpriteAsset spriteAsset;
        public HardwareJoystickMap joystick;
        public List<IconEntry> icons;

        public ControllerEntry()
        {
            icons = new List<IconEntry>();
        }

        /// <summary>
        /// The first entry with a matching element id wins. Returns null when the list is null and
        /// "[?]" when nothing matches.
        /// </summary>
        public string GetIconString(int elementId, Rewired.AxisRange axisRange)
        {
            if (icons == null)
            {
                return null;
            }

            for (int i = 0; i < icons.Count; i++)
            {
                if (icons[i] == null)
                {
                    continue;
                }

                if (icons[i].elementIdentifierId != elementId)
                {
                    continue;
                }

                return icons[i].GetIconString(axisRange);
            }

            return "[?]";
        }
    }

    [System.Serializable]
    public class IconEntry
    {
        /// <summary>
        /// Compared with the element identifier id of the Rewired binding.
        /// </summary>
        public int elementIdentifierId;
        /// <summary>
        /// -1 means no sprite for that range. icon is the fallback for both half-axis ranges.
        /// </summary>
        public int icon = -1;
        public int iconPos = -1;
        public int iconNeg = -1;

        /// <summary>
        /// For example, Positive with iconPos -1 and icon 4 gives "&lt;sprite=4&gt;", while Full
        /// always uses icon and ignores iconPos and iconNeg.
        /// </summary>
        public string GetIconString(Rewired.AxisRange axisRange)
        {
            switch (axisRange)
            {
                case Rewired.AxisRange.Positive:
                    return iconPos >= 0 ? FormatSprite(iconPos) : FormatSprite(icon);
                case Rewired.AxisRange.Negative:
                    return iconNeg >= 0 ? FormatSprite(iconNeg) : FormatSprite(icon);
                case Rewired.AxisRange.Full:
                default:
                    return FormatSprite(icon);
            }
        }

        private string FormatSprite(int spriteIndex)
        {
            // An entry without a sprite index for this range shows the unknown marker instead.
            return spriteIndex < 0 ? "[?]" : "<sprite=" + spriteIndex + ">";
        }
    }

    [System.Serializable]
    public class KeyboardEntry
    {
        public TMP_SpriteAsset spriteAsset;
        public List<KeyboardIconEntry> icons;

        public KeyboardEntry()
        {
            icons = new List<KeyboardIconEntry>();
        }

        /// <summary>
        /// Returns null when no entry matches, unlike ControllerEntry, so GetKeyboardIcon can
        /// switch to a key label.
        /// </summary>
        public string GetIconString(KeyboardKeyCode keycode, Rewired.AxisRange axisRange)
        {
            if (icons == null)
            {
                return null;
            }

            for (int i = 0; i < icons.Count; i++)
            {
                if (icons[i] == null)
                {
                    continue;
                }

                if (icons[i].keycode != keycode)
                {
                    continue;
                }

                return icons[i].GetIconString(axisRange);
            }

            return null;
        }
    }

    [System.Serializable]
    public class KeyboardIconEntry
    {
        public KeyboardKeyCode keycode;
        public int icon = -1;
        public int iconPos = -1;
        public int iconNeg = -1;

        public string GetIconString(Rewired.AxisRange axisRange)
        {
            switch (axisRange)
            {
                case Rewired.AxisRange.Positive:
                    return iconPos >= 0 ? FormatSprite(iconPos) : FormatSprite(icon);
                case Rewired.AxisRange.Negative:
                    return iconNeg >= 0 ? FormatSprite(iconNeg) : FormatSprite(icon);
                case Rewired.AxisRange.Full:
                default:
                    return FormatSprite(icon);
            }
        }

        /// <summary>
        /// A missing index shows the key's enum name in brackets instead of the "[?]" marker.
        /// </summary>
        private string FormatSprite(int spriteIndex)
        {
            if (spriteIndex < 0)
            {
                return "[" + keycode.ToString() + "]";
            }
            else
            {
                return "<sprite=" + spriteIndex + ">";
            }
        }
    }

    [CreateAssetMenu(fileName = "RewiredIconProvider", menuName = "Pelnevia Industries/Rewired TMP Icon DB", order = 12)]
    public class RewiredIconProvider : ScriptableObject
    {
        private static RewiredIconProvider s_instance;
        private static RewiredIconProvider Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // If no asset is found at that path the field stays null, and the load is
                    // tried again on the next access.
                    s_instance = Resources.Load<RewiredIconProvider>(RewiredPaths.RewiredIconProviderPath);
                }

                return s_instance;
            }
        }

        [SerializeField]
        private List<ControllerEntry> m_controllerDB;
        [SerializeField]
        private KeyboardEntry m_keyboardDB;

        public static void GetActionIcon(int rewiredActionID, int playerId, out string spriteTag, out TMP_SpriteAsset asset)
        {
            spriteTag = Instance.QueryIcon(rewiredActionID, playerId, out asset);
        }

        /// <summary>
        /// All failure markers share the same text, so callers cannot tell the causes apart by the
        /// string.
        /// </summary>
        private const string PLAYER_NOT_FOUND = "[?]";
        private const string UNKNOWN_ACTION = "[?]";
        private const string UNSUPPORTED_CONTROLLER_TYPE = "[?]";
        private const string UNMAPPED_ACTION = "[?]";
        private const string ICON_NOT_FOUND = "[?]";
        private const string DB_ERROR = "[?]";

        private int m_lastQueriedController;

        /// <summary>
        /// True in edit mode. At runtime it checks only player 0, and with no last active
        /// controller any connected joystick counts.
        /// </summary>
        public static bool IsJoystickActive
        {
            get
            {
                if (!Application.isPlaying)
                {
                    return true;
                }

                Player player = ReInput.players.GetPlayer(0);

                if (player == null)
                {
                    return false;
                }

                Controller controller = player.controllers.GetLastActiveController();

                if (controller == null)
                {
                    if (player.controllers.joystickCount > 0)
                    {
                        return true;
                    }

                    return false;
                }

                return controller.type == ControllerType.Joystick;
            }
        }

        private string QueryIcon(int rewiredActionID, int playerId, out TMP_SpriteAsset asset)
        {
            asset = null;

            Player player = ReInput.players.GetPlayer(playerId);
            if (player == null)
            {
                return PLAYER_NOT_FOUND;
            }

            // Without a last active controller, the first joystick is used if one is connected,
            // otherwise the keyboard.
            Controller controller = player.controllers.GetLastActiveController();
            if (controller == null)
            {
                if (player.controllers.joystickCount > 0)
                {
                    controller = player.controllers.Joysticks[0];
                }
                else
                {
                    controller = player.controllers.Keyboard;
                }
            }

            // A negative id, or an id that Rewired does not know, ends at UNKNOWN_ACTION.
            if (rewiredActionID >= 0)
            {
                InputAction action = ReInput.mapping.GetAction(rewiredActionID);

                if (action != null)
                {
                    // Only the first binding of the action on this controller is used, even if
                    // there are several.
                    ActionElementMap elementMap = player.controllers.maps.GetFirstElementMapWithAction(controller, action.id, false);

                    if (elementMap == null)
                    {
                        return UNMAPPED_ACTION;
                    }

                    if (controller.type == ControllerType.Joystick)
                    {
                        return GetJoystickIcon((controller as Joystick).hardwareTypeGuid, elementMap.elementIdentifierId, elementMap.axisRange, out asset);
                    }

                    else if (controller.type == ControllerType.Keyboard)
                    {
                        return GetKeyboardIcon(elementMap.keyboardKeyCode, elementMap.axisRange, out asset);
                    }

                    // Any other controller type, such as a mouse, gets the unsupported marker.
                    return UNSUPPORTED_CONTROLLER_TYPE;
                }
            }

            return UNKNOWN_ACTION;
        }
        /// <summary>
        /// Returns null when no entry matches the GUID, which InteractiveUiElement treats as no
        /// icon. When an entry matches, its asset is set even if the icon string is "[?]".
        /// </summary>
        private string GetJoystickIcon(Guid controllerGuid, int elementId, Rewired.AxisRange axisRange, out TMP_SpriteAsset asset)
        {
            asset = null;

            if (m_controllerDB == null)
            {
                return DB_ERROR;
            }

            for (int i = 0; i < m_controllerDB.Count; i++)
            {
                if (m_controllerDB[i] == null)
                {
                    continue;
                }

                if (m_controllerDB[i].joystick == null)
                {
                    continue;
                }

                if (m_controllerDB[i].joystick.Guid != controllerGuid)
                {
                    continue;
                }

                asset = m_controllerDB[i].spriteAsset;
                return m_controllerDB[i].GetIconString(elementId, axisRange);
            }

            return null;
        }
        private string GetKeyboardIcon(KeyboardKeyCode keycode, Rewired.AxisRange axisRange, out TMP_SpriteAsset asset)
        {
            asset = null;

            if (m_keyboardDB == null)
            {
                return DB_ERROR;
            }

            // The keyboard asset is set even when the result ends up being the text fallback
            // label.
            asset = m_keyboardDB.spriteAsset;
            string result = m_keyboardDB.GetIconString(keycode, axisRange);

            if (result != null)
            {
                return result;
            }

            return GetKeyFallbackLabel(keycode);
        }

        private string GetKeyFallbackLabel(KeyboardKeyCode keycode)
        {
            // A result starting with "#" is treated as a missing translation, and the raw enum
            // name is used instead.
            string localizedKey = LocalizationManager.Localize("KEY_" + keycode.ToString().ToUpper());
            if (localizedKey.StartsWith("#"))
            {
                // Both fallback forms use the same colour and brackets, differing only in the text
                // inside.
                return "<color=" + "#e9ac50" + ">[" + keycode.ToString() + "]</color>";
            }

            return "<color=" + "#e9ac50" + ">[" + localizedKey + "]</color>";
        }

    }

}
