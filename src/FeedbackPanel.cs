/*
 * Adds an in-game feedback popup from the Stomt library behind a button. At Start it attaches
 * key/value context to the API: flow state, track when closed, user id, platform, build, screen
 * and hardware data, and joysticks. Static popup open/close events swap the button for a
 * background overlay and back, and rebroadcast the change on the EventBus. Those event
 * subscriptions follow the component's enable/disable lifecycle.
 */
using Stomt;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackPanel : MonoBehaviour
{
	[SerializeField]
	private bool m_guiAlwaysActive;

	[SerializeField]
	private StomtPopup m_stomtPopup;

	[SerializeField]
	private CanvasGroup m_feedbackUIBackground;

	[SerializeField]
	private Button m_openFeedbackUIButton;

	[SerializeField]
	private TextMeshProUGUI m_openFeedbackUIButtonText;

	private StomtAPI m_stomtApi;

	private string m_systemInfo;


	private void OnEnable()
	{
		// Static events: the handlers are removed again in OnDisable.
		StomtPopup.OnWidgetClosed += HandleWidgetClosed;
		StomtPopup.OnWidgetOpen += HandleWidgetOpened;
    }

    private void OnDisable()
    {
		StomtPopup.OnWidgetClosed -= HandleWidgetClosed;
		StomtPopup.OnWidgetOpen -= HandleWidgetOpened;
	}

	// Kicks off the whole UI & Stomt thing
    private void Start()
    {
        // The context values are collected once here, so later changes such as a new resolution or
        // a plugged-in joystick are not reflected in them.
        m_openFeedbackUIButton.onClick.AddListener(OnOpenFeedbackButtonClicked);
        m_stomtApi = m_stomtPopup.GetComponent<StomtAPI>();
        List<string> list = new List<string>();
        list.Add(GameFlowManager2.State.ToString());
        if (GameFlowManager2.State == GameFlowManager2.GameFlowState.Closed)
        {
            // The track tag uses two digits. For example, route 3 on a mountain named Ridge gives
            // "Ridge S03", and gameState becomes "Closed, Ridge S03".
            list.Add(MountainManager.GetSelectedMountain().name + " S" + MountainManager.SelectedTrackRoute.ToString("00"));
        }
        m_stomtApi.AddCustomKeyValuePair("gameState", string.Join(", ", list));
        m_stomtApi.AddCustomKeyValuePair("socialUserID", ((PlayerAccount)SocialService.Instance2.CurrentUser).GetUserId());
        m_stomtApi.AddCustomKeyValuePair("platform", Application.platform.ToString());
        m_stomtApi.AddCustomKeyValuePair("version", BuildInfo.GetVersion());
        m_stomtApi.AddCustomKeyValuePair("resolution", Screen.currentResolution.ToString());
        m_stomtApi.AddCustomKeyValuePair("graphicsDeviceName", SystemInfo.graphicsDeviceName);
        m_stomtApi.AddCustomKeyValuePair("graphicsDeviceVersion", SystemInfo.graphicsDeviceVersion);
        m_stomtApi.AddCustomKeyValuePair("processorType", SystemInfo.processorType);
        m_stomtApi.AddCustomKeyValuePair("systemMemorySize", SystemInfo.systemMemorySize.ToString());
        m_stomtApi.AddCustomKeyValuePair("graphicsMemorySize", SystemInfo.graphicsMemorySize.ToString());
        m_stomtApi.AddCustomKeyValuePair("joystickCount", Rewired.ReInput.controllers.joystickCount.ToString());
        // Each connected joystick gets its own key, joystick_0, joystick_1 and so on, numbered in
        // Rewired's joystick order.
        for (int i = 0; i < Rewired.ReInput.controllers.joystickCount; i++)
        {
            m_stomtApi.AddCustomKeyValuePair("joystick_" + i, Rewired.ReInput.controllers.Joysticks[i].hardwareName.ToString());
        }
        InitializeWidget();
    }

    private void InitializeWidget()
    {
        // The popup starts hidden, so it only appears after the button is clicked.
        m_stomtPopup.HideWidget();
    }

    private void HandleWidgetClosed()
    {
		EventBus.Trigger(FeedbackEvent.WidgetClosed);
		EventBus.Trigger(GameEvent.FeedbackWidgetClosed);
        // Closing is the mirror of opening: the overlay hides and the open button returns.
        m_feedbackUIBackground.gameObject.SetActive(false);
        m_openFeedbackUIButton.gameObject.SetActive(true);
    }

	// Logic for showing the Stomt widget using the UI button
    private void ShowWidget()
    {
        m_stomtPopup.ShowWidget();
    }

    private void HandleWidgetOpened()
    {
		EventBus.Trigger(FeedbackEvent.WidgetOpened);
        EventBus.Trigger(GameEvent.FeedbackWidgetOpened);
        m_feedbackUIBackground.gameObject.SetActive(true);
        m_openFeedbackUIButton.gameObject.SetActive(false);
		// The system info is refreshed on every open rather than only once at Start.
		m_systemInfo = SystemInfoProvider.GetSystemInfo(true);
    }

    // Executed by button listener
    private void OnOpenFeedbackButtonClicked()
    {
        ShowWidget();
    }
}
