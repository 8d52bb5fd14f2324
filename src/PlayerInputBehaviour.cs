using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The base class for any control method that is made for a certain input device.
/// </summary>
public abstract class PlayerInputBehaviour : MonoBehaviour
{
    #region Members

    /// <summary>
    /// The player this input method is used with.
    /// </summary>
    protected IRagdoll playerContext;

    private Camera m_cachedCamera;

    /// <summary>
    /// Cached transform of the camera component. Set on first call to GetCameraTransform.
    /// </summary>
    private Transform m_CameraTransform;

    /// <summary>
    /// Has the input method been initialized.
    /// </summary>
    private bool m_IsInitalized;
    /// <summary>
    /// Skips the input reading of the next update.
    /// </summary>
    private bool m_InputSkipOneFrame;

    private bool m_IsInMenuMode = true;
    private bool m_IsInputEnabled = true;
    #endregion Members


    #region Properties

    protected bool IsInitialized
    {
        get
        {
            return m_IsInitalized;
        }
    }

    #endregion Properties


    #region Methods

    /// <summary>
    /// Retrieve the camera that this input method is used with.
    /// </summary>
    /// <returns> The camera used by the player currently. </returns>
    protected Camera GetCamera()
    {
        if (m_cachedCamera == null)
        {
            CameraReference host = ScreenManager2.PlayCamera;

            if (host != null)
            {
                m_cachedCamera = host.TargetCamera;
            }
        }

        return m_cachedCamera;
    }

    /// <summary>
    /// Caches the transform of the player camera in local field and returns that field value.
    /// </summary>
    /// <returns> Unity Transform component of the camera. </returns>
    protected Transform GetCameraTransform()
    {
        if (m_CameraTransform == null)
        {
            Camera camera = GetCamera();

            if (camera != null)
            {
                m_CameraTransform = camera.transform;
            }
        }

        return m_CameraTransform;
    }

    protected Transform GetPlayerTransform()
    {
        // Returns null until the player context and its inner object are both available; callers
        // must handle null.
        if (playerContext != null && playerContext.Controller != null)
        {
            return playerContext.Controller.ActiveRoot;
        }
        else
        {
            return null;
        }
    }

    #endregion

    #region Event Handling

    /// <summary>
    /// Attach to all required events, required to call at first frame.
    /// </summary>
    /// <param name="playerIndex"> Player index with correct devices. </param>
    public void Initialize(int playerIndex)
    {
        // Calling Initialize again does nothing, which keeps event handlers from being registered
        // twice.
        if (m_IsInitalized)
            return;

        OnPlayerAssigned(playerIndex);


        EventBus.AddListener(GameEvent.RaceStarted, new UnityAction(OnRaceStarted));
        EventBus.AddListener(GameEvent.MenuOpened, new UnityAction(EnterMenuMode));
        EventBus.AddListener(ArrowEventKind.Hidden, new UnityAction(EnterPlayMode));
        EventBus.AddListener(ArrowEventKind.Shown, new UnityAction(EnterMenuMode));
        EventBus.AddListener(GameEvent.PauseMenuOpened, new UnityAction(EnterMenuMode));
        // Both handlers subscribe to Spawned; they change separate flags, so a spawn sets menu
        // mode and re-enables input.
        EventBus.AddListener(ActorEventId.Spawned, new UnityAction(EnterMenuMode));
        EventBus.AddListener(ActorEventId.Despawned, new UnityAction(DisableInput));
        EventBus.AddListener(ActorEventId.Spawned, new UnityAction(EnableInput));


        // playerContext is assigned after OnPlayerAssigned, so overrides cannot use it during that
        // call.
        playerContext = PlayerManager.GetPlayerById(playerIndex);
        m_InputSkipOneFrame = false;
        m_IsInitalized = true;
    }

    public void Deinitialize()
    {
        // Removal builds new UnityAction delegates; delegates over the same instance method
        // compare equal, so this matches the ones added.
        EventBus.RemoveListener(GameEvent.RaceStarted, new UnityAction(OnRaceStarted));
        EventBus.RemoveListener(GameEvent.MenuOpened, new UnityAction(EnterMenuMode));
        EventBus.RemoveListener(ArrowEventKind.Hidden, new UnityAction(EnterPlayMode));
        EventBus.RemoveListener(ArrowEventKind.Shown, new UnityAction(EnterMenuMode));
        EventBus.RemoveListener(GameEvent.PauseMenuOpened, new UnityAction(EnterMenuMode));
        EventBus.RemoveListener(ActorEventId.Spawned, new UnityAction(EnterMenuMode));
        EventBus.RemoveListener(ActorEventId.Despawned, new UnityAction(DisableInput));
        EventBus.RemoveListener(ActorEventId.Spawned, new UnityAction(EnableInput));

        // Calls the subclass cleanup directly; Update stops reading input and Initialize may run
        // again.
        m_IsInitalized = false;
        OnDestroy();
    }

    public void SkipNextUpdate()
    {
        m_InputSkipOneFrame = true;
    }


    #region Template Methods

    /// <summary>
    /// Read the current input values of this input method.
    /// </summary>
    public abstract void ReadInput(out float horizontal, out float vertical);

    /// <summary>
    /// Register a callback to be invoked on completion.
    /// </summary>
    public abstract void RegisterCompletionCallback(System.Action callback);

    public abstract bool HasActiveInput
    {
        get;
    }

    public abstract bool IsGivingInput
    {
        get;
    }

    /// <summary>
    /// Whether the player gives any input on any device of this input method, in menus too.
    /// </summary>
    public abstract bool HasAnyInput
    {
        get;
    }

    public abstract void OnDestroy();

    public abstract string InputDeviceName
    {
        get;
    }

    public abstract Pelnevia.Downhill.Input.InputDevice Device
    {
        get;
    }

    /// <summary>
    /// Set the correct category maps on or off. Called when the input enabled state changes.
    /// </summary>
    protected abstract void OnEnabledChanged();
    /// <summary>
    /// Called when switching between menu mode and play mode.
    /// </summary>
    protected abstract void OnModeChanged();
    /// <summary>
    /// Setup the inherited class.
    /// </summary>
    /// <param name="playerIndex"> Player index with correct devices. </param>
    protected abstract void OnPlayerAssigned(int playerIndex);

    /// <summary>
    /// Do actual physical input reading.
    /// </summary>
    protected abstract void ProcessInput();

    #endregion

    #region Optional Overrides

    /// <summary>
    /// Set the paused state of this input method.
    /// </summary>
    /// <param name="paused"> Should the input method be paused. </param>
    public virtual void SetPaused(bool paused)
    {
    }

    /// <summary>
    /// Start the vibration for this input method device.
    /// </summary>
    /// <param name="playerIndex"> Player index with correct devices. </param>
    /// <param name="intensity"> Vibration intensity for the case that device supports vibration. </param>
    /// <param name="duration"> length of the vibration in seconds. </param>
    public virtual void RumbleDevice(int playerIndex, float intensity, float duration)
    {
    }
    #endregion

    #endregion

    #region Properties
    /// <summary>
    /// Is the input method in menu mode.
    /// </summary>
    protected bool IsInMenuMode
    {
        get
        {
            return m_IsInMenuMode;
        }
    }

    /// <summary>
    /// Is the input of this input method enabled.
    /// </summary>
    protected bool IsInputEnabled
    {
        get
        {
            return m_IsInputEnabled;
        }
    }
    #endregion

    #region Automatic Methods

    private void Update()
    {
        if (IsInitialized == false)
            return;

        // The skip covers exactly one Update, after which reading resumes.
        if (m_InputSkipOneFrame == true)
        {
            m_InputSkipOneFrame = false;
        }
        else
        {
            ProcessInput();
        }
    }

    #endregion

    #region Event Handling Implementation

    private void EnterPlayMode()
    {
        // The guard means OnModeChanged runs only on a real change and never for repeated events.
        if (m_IsInMenuMode)
        {
            // Assumes playerContext is set; an event arriving before Initialize finishes would
            // dereference null.
            Logger.Log(LogLevel.Info, "InputMethod now in play mode. [Player: {0}]", new object[] { playerContext.SlotIndex });
            m_IsInMenuMode = false;
            OnModeChanged();
        }
    }

    private void EnterMenuMode()
    { 
        if (!m_IsInMenuMode)
        {
            Logger.Log(LogLevel.Info, "InputMethod now in menu mode. [Player: {0}]", new object[] { playerContext.SlotIndex });
            m_IsInMenuMode = true;
            OnModeChanged();
        }
    }

    private void EnableInput()
    {
        m_IsInputEnabled = true;
        OnEnabledChanged();
    }

    private void DisableInput()
    {
        m_IsInputEnabled = false;
        OnEnabledChanged();
    }

    private void OnRaceStarted()
    {
        EnterPlayMode();
        StartCoroutine(RaiseRaceCleanupOnInput());
    }

    private IEnumerator RaiseRaceCleanupOnInput()
    {
        // The race cleanup event is raised only after at least 0.25 s and once the player gives
        // input; it waits one frame at a time until then.
        yield return new WaitForSeconds(0.25f);
        while (!IsGivingInput)
        {
            yield return null;
        }

        EventBus.Trigger(GameEvent.RaceCleanup);
    }
    #endregion Event Handling Implementation
}
