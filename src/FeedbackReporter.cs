/*
 * Runs an in-game feedback form that sends a category, description, contact fields, optional
 * system info and an optional screenshot through a FeedbackService added in Start. Opening needs
 * the service online, otherwise a timed offline notice appears. OpenFeedback requests a pause and
 * gathers data, and the form only appears when the Paused event returns. m_state, together with
 * the service's busy flag, drives the status groups RefreshState shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pelnevia.Framework.Feedback;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FeedbackReporter : MonoBehaviour
{
	/// <summary>
	/// Validate only moves between Idle and Validating, OnSendClicked sets Uploading, OnSubmitted
	/// sets Completed, and ResetForm or ResetFeedbackRoutine return to Idle.
	/// </summary>
	private enum FeedbackState
	{
		Idle,
		Validating,
		Uploading,
		Completed
	}
	[SerializeField]
	private bool m_guiAlwaysActive;
	[SerializeField]
	private CanvasGroup m_feedbackUICanvas;
	[SerializeField]
	private CanvasGroup m_feedbackUIBackground;
	[SerializeField]
	private Button m_openFeedbackUIButton;
	[SerializeField]
	private TextMeshProUGUI m_openFeedbackUIButtonText;
	[Header("ServerState")]
	[SerializeField]
	private TextMeshProUGUI m_uploadGroup;
	[SerializeField]
	private TextMeshProUGUI m_offlineText;
	[SerializeField]
	private TextMeshProUGUI m_checkingGroup;
	[SerializeField]
	private TextMeshProUGUI m_finishedGroup;
	[SerializeField]
	private CanvasGroup m_sysInfoGroup;
	[Header("Elements")]
	[SerializeField]
	private Button m_sendButton;
	[SerializeField]
	private Button m_cancelButton;
	[SerializeField]
	private TMP_InputField m_inputName;
	[SerializeField]
	private TMP_InputField m_inputEmail;
	[SerializeField]
	private TMP_InputField m_inputDescription;
	[SerializeField]
	private Toggle m_includeScreenshotToggle;
	[SerializeField]
	private Toggle m_includeSystemInfoToggle;
	[SerializeField]
	private TMP_Dropdown m_dropdownType;
	[SerializeField]
	private TextMeshProUGUI m_systemInfoText;
	[SerializeField]
	private TextMeshProUGUI m_dateText;
	[SerializeField]
	private TextMeshProUGUI m_versionText;
	[SerializeField]
	private TextMeshProUGUI m_descriptionTextHeading;
	[SerializeField]
	private TextMeshProUGUI m_descriptionTextBody;
	[SerializeField]
	private string m_descriptionTextHeading_Bug;
	[SerializeField]
	private string m_descriptionTextHeading_FeatureRequest;
	[SerializeField]
	private string m_descriptionTextHeading_Other;
	[SerializeField]
	[TextArea(4, 8)]
	private string m_descriptionTextBody_Bug;
	[SerializeField]
	[TextArea(4, 8)]
	private string m_descriptionTextBody_FeatureRequest;
	[SerializeField]
	[TextArea(4, 8)]
	private string m_descriptionTextBody_Other;
	[SerializeField]
	private RawImage m_screenshotImage;
	[SerializeField]
	private string m_url = "http://feedback.example/feedbackAPI/report.php";
	[SerializeField]
	private float m_offlineWarningDuration = 3f;
	private FeedbackService m_feedbackService;
	/// <summary>
	/// Starts at -1 so the UpdateOfflineWarning call in Start finds no time left and hides the
	/// notice.
	/// </summary>
	private float m_offlineWarningEndTime = -1f;
	private Texture2D m_screenshot;
	private string m_systemInfo;
	private bool m_isOpen;
	private FeedbackState m_state;
	private void OnEnable()
	{
		EventBus.AddListener(FeedbackEvent.ConnectionChanged, OnConnectionChanged);
		EventBus.AddListener(FeedbackEvent.UploadStateChanged, OnUploadStateChanged);
	}
	private void OnDisable()
	{
		EventBus.RemoveListener(FeedbackEvent.ConnectionChanged, OnConnectionChanged);
		EventBus.RemoveListener(FeedbackEvent.UploadStateChanged, OnUploadStateChanged);
		// Paused is subscribed in OpenFeedback and only dropped by the reopen routine, so it is
		// removed here too in case the object is disabled first.
		EventBus.RemoveListener(GameEvent.Paused, OnGamePaused);
	}
	private void Start()
	{
		// Every button handler queries this service, so it must exist before they are wired.
		m_feedbackService = base.gameObject.AddComponent<FeedbackService>();
		m_feedbackService.Initialize(m_url);
		m_openFeedbackUIButton.onClick.AddListener(OnOpenClicked);
		m_sendButton.onClick.AddListener(OnSendClicked);
		m_cancelButton.onClick.AddListener(OnCancelClicked);
		PopulateCategories();
		CloseFeedback();
		UpdateOfflineWarning();
	}
	private void CloseFeedback()
	{
		// Start also calls this, so a resume request is triggered even when the form was never
		// opened.
		EventBus.Trigger(FeedbackEvent.Closed);
		EventBus.Trigger(GameEvent.ResumeRequested);
		m_feedbackUICanvas.gameObject.SetActive(false);
		m_feedbackUIBackground.gameObject.SetActive(false);
		m_openFeedbackUIButton.gameObject.SetActive(true);
		m_screenshot = null;
		HideSysInfoGroup();
	}
	private void OpenFeedback()
	{
		// The form stays hidden here; OnGamePaused shows it once the pause request is answered.
		EventBus.AddListener(GameEvent.Paused, OnGamePaused);
		EventBus.Trigger(GameEvent.PauseRequested);
		m_systemInfo = SystemInfoProvider.GetSystemInfo(true);
		m_systemInfoText.text = SystemInfoProvider.GetSystemInfo(false);
		// The captured texture arrives through OnScreenshotCaptured and is used by RefreshState
		// and the upload.
		ScreenshotCapturer.Capture(OnScreenshotCaptured, true);
		DateTime now = DateTime.Now;
		m_dateText.text = "<#ECAF50FF>Date</color> " + now.ToString();
		m_versionText.text = "<#ECAF50FF>Version</color> " + BuildInfo.GetVersion();
	}
	private void RefreshState()
	{
		// Example: busy while Uploading shows the upload group; busy while Idle or Validating
		// shows the checking group; not busy and Completed shows the finished group; not busy and
		// Idle shows none.
		bool isBusy = m_feedbackService.IsBusy();
		m_uploadGroup.gameObject.SetActive(isBusy && m_state == FeedbackState.Uploading);
		m_checkingGroup.gameObject.SetActive(isBusy && m_state != FeedbackState.Uploading);
		m_finishedGroup.gameObject.SetActive(!isBusy && m_state == FeedbackState.Completed);
		if (m_screenshot != null)
		{
			m_screenshotImage.texture = m_screenshot;
			m_screenshotImage.color = CameraDefaults.VisibleColor;
		}
		else
		{
			m_screenshotImage.color = CameraDefaults.HiddenColor;
		}
	}
	private void PopulateCategories()
	{
		m_dropdownType.ClearOptions();
		// The loop stops at the first value that differs from its index, so dropdown index i is
		// the enum value i, which the casts from m_dropdownType.value rely on; values 0, 1, 5
		// would list only the first two.
		Array values = Enum.GetValues(typeof(FeedbackCategory));
		List<string> list = new List<string>();
		for (int i = 0; i < values.Length; i++)
		{
			int categoryValue = (int)values.GetValue(i);
			if (categoryValue != i)
			{
				break;
			}
			string value = Enum.GetName(typeof(FeedbackCategory), categoryValue);
			list.Add(TextUtility.SplitCamelCase(value, ' '));
		}
		m_dropdownType.AddOptions(list);
		ApplyCategoryTemplate();
	}
	private bool Validate()
	{
		// Uploading and Completed are left untouched, so a send during either fails the Validating
		// check in OnSendClicked.
		bool mayChangeState = m_state == FeedbackState.Validating || m_state == FeedbackState.Idle;
		if (mayChangeState)
		{
			m_state = FeedbackState.Idle;
		}
		// Example: an empty description from Validating leaves the state at Idle and returns
		// false.
		if (string.IsNullOrEmpty(m_inputDescription.text))
		{
			return false;
		}
		if (mayChangeState)
		{
			m_state = FeedbackState.Validating;
		}
		return true;
	}
	public void ApplyCategoryTemplate()
	{
		// Bug is the fallback; a value matching no case leaves both texts unchanged.
		FeedbackCategory feedbackCategory = FeedbackCategory.Bug;
		try
		{
			feedbackCategory = (FeedbackCategory)m_dropdownType.value;
		}
		catch
		{
		}
		switch (feedbackCategory)
		{
		case FeedbackCategory.Bug:
			m_descriptionTextBody.text = m_descriptionTextBody_Bug;
			m_descriptionTextHeading.text = m_descriptionTextHeading_Bug;
			break;
		case FeedbackCategory.Feature:
			m_descriptionTextBody.text = m_descriptionTextBody_FeatureRequest;
			m_descriptionTextHeading.text = m_descriptionTextHeading_FeatureRequest;
			break;
		case FeedbackCategory.Misc:
			m_descriptionTextBody.text = m_descriptionTextBody_Other;
			m_descriptionTextHeading.text = m_descriptionTextHeading_Other;
			break;
		}
	}
	private void OnConnectionChanged()
	{
		RefreshState();
	}
	private void OnUploadStateChanged()
	{
		RefreshState();
	}
	private void OnOpenClicked()
	{
		if (m_feedbackService.IsOnline())
		{
			OpenFeedback();
			return;
		}
		// Example: with the 3 s default at Time.time 10, the notice shows and is rechecked near
		// 13.05, when it hides.
		m_offlineWarningEndTime = Time.time + m_offlineWarningDuration;
		UpdateOfflineWarning();
	}
	private void UpdateOfflineWarning()
	{
		float remaining = m_offlineWarningEndTime - Time.time;
		if (remaining <= 0f)
		{
			m_offlineText.gameObject.SetActive(false);
			return;
		}
		m_offlineText.gameObject.SetActive(true);
		// The extra 0.05 s makes the next check land just after the end time, so it sees
		// remaining <= 0 and hides the text instead of rescheduling.
		GameTime.Delay(UpdateOfflineWarning, remaining + 0.05f);
	}
	private void OnSendClicked()
	{
		if (m_feedbackService.IsOnline() && Validate())
		{
			FeedbackCategory type = (FeedbackCategory)m_dropdownType.value;
			// Validate leaves Uploading and Completed as they are, so a send during either stops here.
			if (m_state == FeedbackState.Validating)
			{
				// System info and screenshot are included only when their toggles are on,
				// otherwise an empty string and null.
				m_feedbackService.Submit(type, m_inputDescription.text, ((PlayerAccount)SocialService.Instance2.CurrentUser).GetUserId(), m_inputName.text, m_inputEmail.text, m_includeSystemInfoToggle.isOn ? m_systemInfo : string.Empty, m_includeScreenshotToggle.isOn ? m_screenshot : null, OnSubmitted);
				// Further clicks now fail the Validating check until the state returns to Idle.
				m_state = FeedbackState.Uploading;
				RefreshState();
			}
		}
	}
	private void ResetForm()
	{
		m_dropdownType.value = 0;
		m_inputDescription.text = string.Empty;
		m_inputName.text = string.Empty;
		m_includeScreenshotToggle.isOn = true;
		m_includeSystemInfoToggle.isOn = true;
		m_state = FeedbackState.Idle;
		RefreshState();
	}
	private void OnCancelClicked()
	{
		CloseFeedback();
	}
	private void OnGamePaused()
	{
		StartCoroutine(ReopenFeedbackRoutine());
	}
	private IEnumerator ReopenFeedbackRoutine()
	{
		// Everything is hidden for one frame before the form and background appear, with the open
		// button kept hidden.
		m_feedbackUICanvas.gameObject.SetActive(false);
		m_feedbackUIBackground.gameObject.SetActive(false);
		m_openFeedbackUIButton.gameObject.SetActive(false);
		yield return null;
		m_feedbackUICanvas.gameObject.SetActive(true);
		m_feedbackUIBackground.gameObject.SetActive(true);
		m_openFeedbackUIButton.gameObject.SetActive(false);
		RefreshState();
		// Unsubscribing here means only the pause requested by OpenFeedback reopens the form.
		EventBus.RemoveListener(GameEvent.Paused, OnGamePaused);
		EventBus.Trigger(FeedbackEvent.Opened);
	}
	private void OnSubmitted(bool success)
	{
		Logger.Log("FeedbackService: Submitting FeedbackMessage " + (success ? "successfully" : "failed"));
		// Completed is set whether or not the upload succeeded; only the log line differs.
		m_state = FeedbackState.Completed;
		RefreshState();
		StartCoroutine(ResetFeedbackRoutine());
	}
	private IEnumerator ResetFeedbackRoutine()
	{
		// The finished status stays visible for two seconds before the form closes.
		yield return new WaitForSeconds(2f);
		m_state = FeedbackState.Idle;
		CloseFeedback();
	}
	private FeedbackCategory GetSelectedCategory()
	{
		return (FeedbackCategory)Enum.Parse(typeof(FeedbackCategory), m_dropdownType.options[m_dropdownType.value].text);
	}
	public void ShowSysInfoGroup()
	{
		// Raycasts and interaction stay off in both show and hide, so the group only changes
		// visibility through alpha.
		m_sysInfoGroup.alpha = 1f;
		m_sysInfoGroup.blocksRaycasts = false;
		m_sysInfoGroup.interactable = false;
	}
	public void HideSysInfoGroup()
	{
		m_sysInfoGroup.alpha = 0f;
		m_sysInfoGroup.blocksRaycasts = false;
		m_sysInfoGroup.interactable = false;
	}
	private void OnScreenshotCaptured(Texture2D screenshot)
	{
		m_screenshot = screenshot;
	}
}
