/*
 * Runs the in-game HUD: a live run timer with the section's best time, a stamina bar that fades in
 * as stamina drops and adds camera damping, a restart panel shown after a crash, an idle
 * reset-warning countdown, and debug toggles for the overlays. Showing the screen subscribes its
 * handlers on the EventBus and starts a coroutine that refreshes the timer, stamina bar and
 * warning every 0.05 seconds. Hiding it unsubscribes, stops the coroutine and hides the timer and
 * bar. The RunStarted handler is subscribed in OnLevelStart rather than on show. The nested
 * StaminaBar and RestartPanel hold their own inspector references and are driven only by this
 * screen.
 */
using Pelnevia.Downhill.Config;
using Pelnevia.Framework.Audio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Pelnevia.Downhill.UI.Screens
{
    public class PlayScreen : BaseScreen
    {
        [SerializeField] private CanvasGroup m_liveTimePanel = default;
        [SerializeField] private CanvasGroup m_finishOverlayPanel = default;

        [SerializeField] private AnimatedSlider m_liveTimePanel_Slider = default;
        [SerializeField] private TextMeshProUGUI m_timePanelText = default;
        [SerializeField] private TextMeshProUGUI m_bestTimePanelText = default;
        [SerializeField] private InteractiveUiElement m_resetWarning = default;

        [SerializeField] private TextMeshProUGUI m_crashCounter = default;

        [SerializeField] private Image m_logoOverlay = default;
        [SerializeField] private TextMeshProUGUI m_permanentDescription = default;

        [SerializeField] private TextMeshProUGUI m_endDemoTimerText = default;

        [SerializeField] private AudioClipGroup m_beepSound = default;

        /// <summary>
        /// Whether the bar shows depends on the per-run flag set by spawn, crash and run-start
        /// events, combined with the debug flag m_globalEnabled.
        /// </summary>
        [SerializeField] private StaminaBar m_staminaBar = default;
        [System.Serializable]
        public class StaminaBar
        {
            [SerializeField] private Gradient m_staminaColor = default;
            [SerializeField] private StaminaInfo m_staminaInfo = default;
            [SerializeField] private Image m_image = default;
            [SerializeField] private AnimatedSlider m_animSlider = default;

            /// <summary>
            /// True between Appear and Disappear; it gates both the show/hide transitions and the
            /// camera damping.
            /// </summary>
            private bool m_active = false;
            private bool m_enabled = false;
            /// <summary>
            /// Damping at zero stamina, scaled by missing stamina: with fill 0.4 the damping is
            /// 0.33 - 0.33 * 0.4 = 0.198.
            /// </summary>
            [Range(0f, 1f)]
            [SerializeField] private float m_maxFatigueEffect = 0.33f;

            private bool m_globalEnabled = true;


            /// <summary>
            /// Replaces any inspector StaminaInfo with the first player's controller stamina, so
            /// this must run before any RefreshBar call reads m_staminaInfo.
            /// </summary>
            public void InitializeBar()
            {
                m_animSlider.Initialize();
                m_staminaInfo = PlayerManager.FirstPlayer.Controller.Stamina;
            }

            /// <summary>
            /// The setter refreshes right away with a short 0.05 fade, so enabling or disabling the
            /// bar takes effect without waiting for the next coroutine tick.
            /// </summary>
            public bool Enabled { get { return m_enabled && m_globalEnabled; } set { m_enabled = value; RefreshBar(0.05f); } }


            public void ToggleGlobalEnabled()
            {
                m_globalEnabled = !m_globalEnabled;
                RefreshBar(0.05f);
            }

            public void RefreshBar()
            {
                RefreshBar(0.25f);
            }

            /// <summary>
            /// A fill of 0.99 or less shows an inactive, enabled bar; an active bar hides once fill
            /// exceeds 0.99 or the bar is disabled. Example: fill 0.5 while enabled triggers
            /// Appear, and a later fill of 1.0 triggers Disappear. Fill amount and colour are
            /// updated whether or not the bar is visible.
            /// </summary>
            private void RefreshBar(float inTime)
            {
                float fill = m_staminaInfo.StaminaFraction;

                if (fill <= 0.99f && !m_active && Enabled)
                {
                    Appear(inTime);
                }
                else if ((fill > 0.99f && m_active || !Enabled) && m_active)
                {
                    Disappear(inTime);
                }

                m_image.fillAmount = fill;
                m_image.color = m_staminaColor.Evaluate(m_staminaInfo.StaminaFraction);

                // Damping is zero whenever the bar is inactive, so a full or disabled bar leaves
                // the camera undamped.
                ScreenManager2.CameraRig.SetDamping(m_active ? m_maxFatigueEffect - (m_maxFatigueEffect * fill) : 0f);
            }

            private void Appear(float inTime)
            {
                m_active = true;

                if (m_globalEnabled)
                {
                    m_animSlider.Appear(inTime);
                }
            }

            /// <summary>
            /// Does not check the debug flag, so an active bar still hides after the debug toggle
            /// turns it off.
            /// </summary>
            private void Disappear(float inTime)
            {
                m_active = false;
                m_animSlider.Disappear(inTime);
            }
        }

        [SerializeField] private RestartPanel m_restartPanel = default;
        /// <summary>
        /// Each fade tweens from the panel's current alpha, so a fade-out that interrupts a fade-in
        /// starts from the partial value: 0.35 s in, 0.12 s out.
        /// </summary>
        [System.Serializable]
        public class RestartPanel
        {
            [SerializeField] private CanvasGroup m_restartPanel = default;

            public void InitializePanel()
            {
                Alpha(0);
            }

            public void FadeIn()
            {
                TweenFactory.Lerp(m_restartPanel.alpha, 1, 0.35f, Alpha);
            }

            public void FadeOut()
            {
                TweenFactory.Lerp(m_restartPanel.alpha, 0, 0.12f, Alpha);
            }

            /// <summary>
            /// Clicks and interaction follow the alpha: at 0.05 the panel is drawn but ignores
            /// input; above 0.1 it accepts it.
            /// </summary>
            private void Alpha(float alpha)
            {
                m_restartPanel.alpha = alpha;

                bool active = alpha > 0.1f;
                m_restartPanel.blocksRaycasts = active;
                m_restartPanel.interactable = active;
            }
        }

        //INTERNAL
        private bool m_showResetWarning = false;
        /// <summary>
        /// Reflects the game state; the panel shows only when this and the debug flag
        /// m_activeShowLiveTime are both true, as RefreshTimerPanel checks.
        /// </summary>
        private bool m_liveTimePanelShow = false;
        private bool m_crashShow = false;

        /// <summary>
        /// Set asynchronously by the best-time callback; the text only reflects it on the next
        /// RefreshTimeTexts call.
        /// </summary>
        private float m_bestTime = 0;

        private bool m_activeShowLiveTime = true;
        private bool m_firstFinish = true;

        private Coroutine m_updateRoutine = null;

        /// <summary>
        /// The two overlays are visible only if the active config enables them; the description
        /// text is the build name followed by " v" and the version.
        /// </summary>
        protected override void BuildContent()
        {
            m_liveTimePanel_Slider.Initialize();
            m_staminaBar.InitializeBar();
            m_restartPanel.InitializePanel();

            m_logoOverlay.gameObject.SetActive(GameConfig.ActiveConfig.gameLogoOverlay);
            m_permanentDescription.gameObject.SetActive(GameConfig.ActiveConfig.permanentDescriptionOverlay);
            m_permanentDescription.text = GameConfig.ActiveConfig.niceBuildName + " v" + BuildInfo.GetVersion();
        }

        /// <summary>
        /// The early return keeps a repeated show from subscribing twice or starting a second
        /// coroutine. Handlers are removed before they are added, so no handler is registered
        /// twice.
        /// </summary>
        protected override void OnBeforeShow()
        {
            if (IsShown)
            {
                return;
            }

            m_restartPanel.FadeOut();
            RemoveEventHandlers();
            EventBus.AddListener(GameEvent.LevelStart,      OnLevelStart);
            EventBus.AddListener(GameEvent.PlayerSpawned,   OnPlayerSpawned);
            EventBus.AddListener(GameEvent.PlayerCrashed,   OnPlayerCrashed);
            EventBus.AddListener(GameEvent.LevelReset,      OnLevelReset);
            EventBus.AddListener(GameEvent.PlayerRespawned, OnPlayerRespawned);
            EventBus.AddListener(GameEvent.MotionGain,      EventShowResetWarning);
            EventBus.AddListener(GameEvent.MotionLose,      EventHideResetWarning);
            EventBus.AddListener(GameEvent.MotionLose_Done, EventHideResetWarning);

            EventBus.AddListener(ArrowEventKind.ToggleStaminaBar, DebugToggleStamina);
            EventBus.AddListener(ArrowEventKind.ToggleOverlay,    DebugTogglePermanentLogo);
            EventBus.AddListener(ArrowEventKind.ToggleLiveTime,   DebugToggleLiveTime);

            m_endDemoTimerText.enabled = false;

            // The handle is kept so OnBeforeHide can stop this loop.
            m_updateRoutine = StartCoroutine(UpdateUI());

            // A show that comes after the run's start (the game menu hides first) missed the spawn
            // that enables the bar.
            m_staminaBar.Enabled = GameFlowManager.IsReady;
            // Syncs the finish overlay and requests the best time, like a level reset would, and
            // resets the timer text to 0.0.
            OnLevelReset();

            if (!GameFlowManager.CurrentRun.IsFinished)
            {
                ShowTimePanel();
            }
        }

        /// <summary>
        /// The finish overlay follows the run's finished state, then the usual level-start setup
        /// runs.
        /// </summary>
        private void OnLevelReset()
        {
            m_finishOverlayPanel.gameObject.SetActive(GameFlowManager.CurrentRun.IsFinished);
            OnLevelStart();
        }

        /// <summary>
        /// Setting Enabled to false refreshes the bar at once, which hides it and sets camera
        /// damping back to zero; the stopped coroutine would not do it later.
        /// </summary>
        protected override void OnBeforeHide()
        {
            RemoveEventHandlers();
            if (m_updateRoutine != null)
            {
                StopCoroutine(m_updateRoutine);
                m_updateRoutine = null;
            }
            HideTimePanel();
            m_staminaBar.Enabled = false;
            EventHideResetWarning();
        }


        /// <summary>
        /// RunStarted is removed here as well, although it is subscribed in OnLevelStart rather
        /// than in OnBeforeShow.
        /// </summary>
        private void RemoveEventHandlers()
        {
            EventBus.RemoveListener(GameEvent.LevelStart,      OnLevelStart);
            EventBus.RemoveListener(GameEvent.PlayerSpawned,   OnPlayerSpawned);
            EventBus.RemoveListener(GameEvent.RunStarted,      OnRunStarted);
            EventBus.RemoveListener(GameEvent.PlayerCrashed,   OnPlayerCrashed);
            EventBus.RemoveListener(GameEvent.LevelReset,      OnLevelReset);
            EventBus.RemoveListener(GameEvent.PlayerRespawned, OnPlayerRespawned);
            EventBus.RemoveListener(GameEvent.MotionGain,      EventShowResetWarning);
            EventBus.RemoveListener(GameEvent.MotionLose,      EventHideResetWarning);
            EventBus.RemoveListener(GameEvent.MotionLose_Done, EventHideResetWarning);

            EventBus.RemoveListener(ArrowEventKind.ToggleStaminaBar, DebugToggleStamina);
            EventBus.RemoveListener(ArrowEventKind.ToggleOverlay,    DebugTogglePermanentLogo);
            EventBus.RemoveListener(ArrowEventKind.ToggleLiveTime,   DebugToggleLiveTime);
        }

        private void OnLevelStart()
        {
            EventBus.AddListener(GameEvent.RunStarted, OnRunStarted);
            // The best time arrives through OnBeforeShow's callback path in OnBestTimeReceived;
            // until then the previous m_bestTime stays on screen.
            TrackRouteService.ActiveController.RequestSectionBestTime(GameFlowManager.CurrentRun.CurrentSection, OnBestTimeReceived);
            // Shows 0.0 until the coroutine writes the elapsed time on its next tick.
            RefreshTimeTexts(0f);
            m_restartPanel.FadeOut();

            if (!GameFlowManager.CurrentRun.IsFinished)
            {
                ShowTimePanel();
            }
            else
            {
                HideTimePanel();
            }
        }

        private void OnBestTimeReceived(float inBestTime)
        {
            m_bestTime = inBestTime;
        }

        /// <summary>
        /// The finish overlay matches whether the run is finished; the stamina bar is enabled and
        /// the restart panel fades out in either case.
        /// </summary>
        private void OnRunStarted()
        {
            if (!GameFlowManager.CurrentRun.IsFinished)
            {
                HideFinishOverlay();
            }
            else
            {
                ShowFinishOverlay();
                if (m_firstFinish)
                {
                    m_firstFinish = false;
                }
            }

            m_staminaBar.Enabled = true;
            m_restartPanel.FadeOut();
            AutoHideEndTimer();
        }

        /// <summary>
        /// Hides the stamina bar and fades the restart panel in so OnRestartPanel can be used.
        /// </summary>
        private void OnPlayerCrashed()
        {
            m_staminaBar.Enabled = false;
            m_restartPanel.FadeIn();
            GameTime.Delay(AutoHideEndTimer, 1);
        }

        private void OnPlayerRespawned()
        {
            AutoHideEndTimer();
        }

        private void OnPlayerSpawned()
        {
            m_staminaBar.Enabled = true;
        }

        //PLAY TIME
        private void RefreshTimeTexts()
        {
            RefreshTimeTexts(GameTime.GetElapsedTime());
        }
        /// <summary>
        /// Elapsed time is shown with one decimal, e.g. 12.345 becomes "12.3"; a best time above
        /// 9999 shows as "-".
        /// </summary>
        private void RefreshTimeTexts(float seconds)
        {
            m_timePanelText.text = seconds.ToString("0.0");
            m_bestTimePanelText.text = m_bestTime > 9999 ? "-" : m_bestTime.ToString("0.0");
        }

        //Events
        private void EventShowResetWarning()
        {
            m_showResetWarning = true;
            m_resetWarning.gameObject.SetActive(true);
            UpdateResetWarning();
        }

        private void EventHideResetWarning()
        {
            m_showResetWarning = false;
            m_resetWarning.gameObject.SetActive(false);
        }

        /// <summary>
        /// Both slider transitions take 0.5 seconds.
        /// </summary>
        void RefreshTimerPanel()
        {
            if (m_liveTimePanelShow && m_activeShowLiveTime)
            {
                m_liveTimePanel_Slider.Appear(0.5f);
            }
            else
            {
                m_liveTimePanel_Slider.Disappear(0.5f);
            }
        }

        private void ShowTimePanel()
        {
            m_liveTimePanelShow = true;
            RefreshTimerPanel();
        }

        private void HideTimePanel()
        {
            m_liveTimePanelShow = false;
            RefreshTimerPanel();
        }

        /// <summary>
        /// ToggleGlobalEnabled already refreshes with a 0.05 fade; the following call refreshes
        /// again using the 0.25 default.
        /// </summary>
        private void DebugToggleStamina()
        {
            m_staminaBar.ToggleGlobalEnabled();
            m_staminaBar.RefreshBar();
        }

        private void DebugToggleLiveTime()
        {
            m_activeShowLiveTime = !m_activeShowLiveTime;
            RefreshTimerPanel();
        }

        /// <summary>
        /// Only overlays enabled in the config can be toggled, so a disabled overlay is never
        /// switched on here.
        /// </summary>
        private void DebugTogglePermanentLogo()
        {
            if (GameConfig.ActiveConfig.gameLogoOverlay)
            {
                m_logoOverlay.gameObject.SetActive(!m_logoOverlay.gameObject.activeSelf);
            }

            if (GameConfig.ActiveConfig.permanentDescriptionOverlay)
            {
                m_permanentDescription.gameObject.SetActive(!m_permanentDescription.gameObject.activeSelf);
            }
        }

        //Show finish panel
        private void ShowFinishOverlay()
        {
            m_finishOverlayPanel.gameObject.SetActive(true);
        }

        private void HideFinishOverlay()
        {
            m_finishOverlayPanel.gameObject.SetActive(false);
        }

        public void OnRestartPanel()
        {
            // Only raises PlayerRestart; this screen changes its panels only through the handlers
            // it subscribes.
            EventBus.Trigger(GameEvent.PlayerRestart);
        }

        /// <summary>
        /// Runs until OnBeforeHide stops it, refreshing 20 times a second.
        /// </summary>
        IEnumerator UpdateUI()
        {
            while(true)
            {
                RefreshTimeTexts();
                m_staminaBar.RefreshBar();
                UpdateCrashUI();

                if (m_showResetWarning)
                {
                    UpdateResetWarning();
                }

                yield return WAIT_20TH_OF_A_SEC;
            }
        }
        
        /// <summary>
        /// One cached instance is reused for every yield, so the loop does not allocate a new wait
        /// object each tick.
        /// </summary>
        private WaitForSeconds WAIT_20TH_OF_A_SEC = new WaitForSeconds(0.05f);

        private void UpdateCrashUI()
        {
            
        }

        private void UpdateResetWarning()
        {
            // The cast truncates the remaining seconds, e.g. 4.9 becomes 4, before formatting into
            // replacement slot 0.
            m_resetWarning.SetReplacement(0, Localizer.FormatDuration((long)IdleTimeout.SecondsRemaining, 1));
        }

        private void AutoHideEndTimer()
        { }
    }
}
