/*
 * Pause overlay that darkens the background and fades its panel in and out through paired animator
 * triggers. Each time it is shown, it resets the button animations, shows the settings, quit-game
 * and quit-to-menu buttons according to the active config, and sets a subheader naming the
 * selected mountain and track route.
 */
using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.Localization;
using Pelnevia.Framework.EventSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelnevia.Downhill.UI.Screens {
    public class PauseScreen : BaseScreen {
        [SerializeField]
        private Image m_darkenBackground;
        [SerializeField]
        private Transform[] m_buttons;

        [SerializeField]
        private GameObject m_settingsButton;
        [SerializeField]
        private GameObject m_quitGameButton;
        [SerializeField]
        private GameObject m_quitToMenuButton;

        [SerializeField]
        private TextMeshProUGUI m_subHeader;

        private Animator m_myAnim;
        private float m_darkenTargetOpacity;

        /// <summary>
        /// The darken image's alpha from the editor is stored as the target before it is zeroed, so
        /// the panel starts transparent until the first show.
        /// </summary>
        protected override void BuildContent() {
            m_darkenTargetOpacity = m_darkenBackground.color.a;
            SetBackgroundOpacity(0);
            ResetButtons();
            m_myAnim = GetComponentInChildren<Animator>();
        }

        /// <summary>
        /// Resetting the fade-out trigger first keeps a still-queued fade-out from playing right
        /// after the fade-in.
        /// </summary>
        protected override void OnBeforeShow() {
            m_myAnim.ResetTrigger("FadeOutPauseScreen");
            m_myAnim.SetTrigger("FadeInPauseScreen");

            SetBackgroundOpacity(m_darkenTargetOpacity);
            // Each showing darkens the background to the editor's opacity and resets every button
            // animator to its "Normal" state.
            ResetButtons();

            m_settingsButton.SetActive(GameConfig.ActiveConfig.showSettingsMenu);
            m_quitGameButton.SetActive(GameConfig.ActiveConfig.showQuitGameInMenu);
            m_quitToMenuButton.SetActive(GameConfig.ActiveConfig.showQuitToMenuInMenu);

            Mountain CurrentMountain = MountainManager.GetSelectedMountain();
            string subheaderText = LocalizationManager.Localize(CurrentMountain.mountainInfo.m_mountainNameLocaKey) + " - " +
                LocalizationManager.Localize(CurrentMountain.GetTrackRoute(MountainManager.SelectedTrackRoute).NameLocakey);
            m_subHeader.text = subheaderText;
        }

        protected override void OnBeforeHide() {
            m_myAnim.ResetTrigger("FadeInPauseScreen");
            m_myAnim.SetTrigger("FadeOutPauseScreen");
        }

        private void ResetButtons() {
            for (int i = 0; i < m_buttons.Length; ++i) {
                m_buttons[i].GetComponent<Animator>().SetTrigger("Normal");
            }
        }

        /// <summary>
        /// Always writes pure black with the given alpha, so any other tint on the image is
        /// replaced.
        /// </summary>
        private void SetBackgroundOpacity(float opacity) {
            m_darkenBackground.color = new Color(0, 0, 0, opacity);
        }

        public void OnBackToMenu() {
            GameFlowManager2.OpenMenu();
        }

        public void OnOptions() {
            EventBus.QueueEvent(EventType_ScreenState.ScreenState_SettingsMenu);
        }
    }
}
