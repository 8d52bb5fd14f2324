/*
 * Main menu screen. The start button queues the mode selection state and the settings button
 * queues the settings menu state. The settings entry is shown only when the active game config
 * enables the settings menu.
 */
using Pelnevia.Downhill.Config;
using Pelnevia.Framework.Data;
using Pelnevia.Framework.EventSystem;
using UnityEngine;

namespace Pelnevia.Downhill.UI.Screens
{
    public class MainMenuScreen : BaseScreen
    {
        [SerializeField]
        private GameObject m_settingsOption;

        protected override void BuildContent()
        {
            m_settingsOption.SetActive(GameConfig.ActiveConfig.showSettingsMenu);
        }

        protected override void OnBeforeShow()
        {
        }

        protected override void OnBeforeHide()
        {
        }

        #region GameEvents

        public void OnStartButton()
        {
            EventBus.QueueEvent(EventType_ScreenState.ScreenState_ModeSelection);
        }

        public void OnSettingsButton()
        {
            EventBus.QueueEvent(EventType_ScreenState.ScreenState_SettingsMenu);
        }

        #endregion GameEvents
    }
}
