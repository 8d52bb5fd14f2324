/*
 * Builds the application's managers on this object at start. Start initializes the build info,
 * then adds the singletons and the optional idle-timeout and demo components. It then broadcasts
 * ApplicationStarted and picks the first screen. In demo mode, OutOfDemoTime pauses the game and
 * shows the demo overlay.
 */
using UnityEngine;
using Pelnevia.Downhill.Config;
using Pelnevia.Framework.EventSystem;

public class GameBootstrapper : MonoBehaviour 
{
	public static bool IsDemoMode { get; private set; }

	public static string DemoTitle { get; private set; }

	void OnEnable()
	{
		// The static flags outlive this component, so each enable clears demo mode before Start
		// may set it again.
		IsDemoMode = false;
	}

	void Start() 
	{
		BuildInfo buildInfo = Extensions.GetComponent<BuildInfo>(gameObject, true);
		buildInfo.Initialize(GameConfig.ActiveConfig.socialGameID);

		ManagedBehaviour.AddSingleton<GameFlowManager2>(gameObject);
		ManagedBehaviour.AddSingleton<OverlayManager>(gameObject);
		ManagedBehaviour.AddSingleton<ScreenManager>(gameObject);
		ManagedBehaviour.AddSingleton<InputManager>(gameObject);
		ManagedBehaviour.AddSingleton<MountainManager>(gameObject);
		ManagedBehaviour.AddSingleton<PlayerManager>(gameObject);
		ManagedBehaviour.AddSingleton<LocalizationManager>(gameObject);
		ManagedBehaviour.AddSingleton<ScreenManager2>(gameObject);
		ManagedBehaviour.AddSingleton<GameFlowManager>(gameObject);
		ManagedBehaviour.AddSingleton<SceneController>(gameObject);
		ManagedBehaviour.AddSingleton<GraphicsManager>(gameObject);
		ManagedBehaviour.AddSingleton<AudioManager>(gameObject);
		ManagedBehaviour.AddSingleton<SocialService>(gameObject);
		ManagedBehaviour.AddSingleton<TrackRouteService>(gameObject);
		Extensions.GetComponent<CheatController>(gameObject, true);
		Extensions.GetComponent<AnalyticsManager>(gameObject, true);
		if (GameConfig.ActiveConfig.idleTimeout == true)
		{
			Extensions.GetComponent<IdleTimeout>(gameObject, true);
		}
		// The one-minute demo: demo mode, its timer, and the demo-end overlay when the time is out.
		if (GameConfig.ActiveConfig.oneMinuteDemo)
		{
			StartDemo(GameConfig.ActiveConfig.niceBuildName);
			Extensions.GetComponent<DemoTimer>(gameObject, true);
			EventBus.AddListener(GameEvent.OutOfDemoTime, OnOutOfDemoTime);
		}
		
		// The managers exist now: the application-wide overlays (OverlayManager) start.
		EventBus.Trigger(ArrowEventKind.ApplicationStarted);
		TriggerDefaultState();
	}

	void TriggerDefaultState()
	{
		// Demo mode opens the options screen and never sends the MainMenu event. Single-mountain
		// builds preselect their mountain and route before the main menu opens.
		if (IsDemoMode)
		{
			GameFlowManager2.OpenOptions();
		}
		else if (GameConfig.ActiveConfig.singleMountainMode)
		{
			MountainManager.SelectMountain(GameConfig.ActiveConfig.singleMountain);
			MountainManager.SelectTrackRoute(GameConfig.ActiveConfig.singleTrackRoute);
		}

		if (!IsDemoMode)
		{
			EventBus.Trigger(EventType_ScreenState.MainMenu);
		}
	}

	void OnOutOfDemoTime()
	{
		// The run stops and the demo-end overlay fades in over it.
		GameTime.Pause();
		OverlayManager.Show(Pelnevia.Downhill.ResourceCollection.UI.Overlays.Types.OneMinuteDemo);
	}

	/// <summary>
	/// This only sets the static flags. Start calls it before TriggerDefaultState reads IsDemoMode.
	/// </summary>
	public void StartDemo(string title)
	{
		DemoTitle = title;
		IsDemoMode = true;
	}
}
