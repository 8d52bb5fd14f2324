/*
 * Keeps one input handler per player id and checks keyboard shortkeys every frame. Initialize
 * creates the handler list and its id-to-index map, sets the method to Rewired, starts a coroutine
 * that loads the Rewired input system and adds a UI input module, and subscribes to two events
 * that block and unblock the shortkeys. GetHandler returns the cached handler for an id, or builds
 * one from a Resources prefab chosen by the current method.
 */
using System.Collections;
using System.Collections.Generic;
using Pelnevia.Downhill.Config;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : Singleton<InputManager>
{

    public enum InputMethod
    {
        Keyboard,
        Mouse,
        Touch,
        Rewired
    }
    private InputMethod currentMethod;

    /// <summary>
    /// handlers and handlerIndices change together: CreateHandler appends to both and ClearHandlers
    /// empties both, so every index stored in the map points into the list.
    /// </summary>
    private List<PlayerInputBehaviour> handlers;
    private Dictionary<int, int> handlerIndices;

    private GameObject inputSystemObject;

    private bool initialized;

    private bool shortkeysBlocked;

    /// <summary>
    /// Returns the handler created first, at index 0. If no handler exists yet, the list indexer
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public static PlayerInputBehaviour FirstHandler
    {
        get
        {
            return Singleton<InputManager>.Instance.handlers[0];
        }
    }

    public static InputMethod CurrentInputMethod
    {
        get
        {
            return Singleton<InputManager>.Instance.currentMethod;
        }
    }

    public static PlayerInputBehaviour GetHandler(int playerId)
    {
        return Singleton<InputManager>.Instance.GetOrCreateHandler(playerId);
    }

    public static void DestroyManager()
    {
        UnityEngine.Object.Destroy(Singleton<InputManager>.Instance.gameObject);
    }

    private void Update()
    {
        // Shortkeys are skipped after a block event until an unblock event arrives, and also
        // whenever the active config disables them.
        if (!shortkeysBlocked)
        {
            // Shortkeys 
            if (Pelnevia.Downhill.Config.GameConfig.ActiveConfig.uiConfigShortkeysEnabled)
            {
                // Each key fires on the frame it goes down. Several keys pressed on the same frame
                // raise their events in this order.
                if (Input.GetKeyDown(KeyCode.T))
                {
                    EventBus.Trigger(ArrowEventKind.ToggleArrow);
                }

                if (Input.GetKeyDown(KeyCode.Z))
                {
                    EventBus.Trigger(ArrowEventKind.ToggleOverlay);
                }

                if (Input.GetKeyDown(KeyCode.U))
                {
                    EventBus.Trigger(ArrowEventKind.ToggleStaminaBar);
                }

                if (Input.GetKeyDown(KeyCode.O))
                {
                    EventBus.Trigger(ArrowEventKind.ToggleLiveTime);

                }

                if (Input.GetKeyDown(KeyCode.P))
                {
                    EventBus.Trigger((ArrowEventKind)4454);
                }
            }
        }

    }

    private void OnDisable()
    {
        // The Rewired system object was instantiated without a parent, so it does not go with the
        // manager and has to be destroyed here.
        Destroy(inputSystemObject);
    }

    protected override void Initialize()
    {
        handlers = new List<PlayerInputBehaviour>();
        handlerIndices = new Dictionary<int, int>();
        currentMethod = InputMethod.Rewired;
        // Setup runs as a coroutine because the EventSystem it needs may only appear in a later
        // frame.
        StartCoroutine(SetupEventSystem());
        EventBus.AddListener((GameEvent)700, BlockShortkeys);
        EventBus.AddListener((GameEvent)701, UnblockShortkeys);
        initialized = true;
    }

    private void OnDestroy()
    {
        // Removing the listeners stops the event bus from calling block or unblock on a destroyed
        // manager.
        EventBus.RemoveListener((GameEvent)700, BlockShortkeys);
        EventBus.RemoveListener((GameEvent)701, UnblockShortkeys);
    }

    private void BlockShortkeys()
    {
        shortkeysBlocked = true;
    }

    private void UnblockShortkeys()
    {
        shortkeysBlocked = false;
    }

    private IEnumerator SetupEventSystem()
    {
        GameObject system_go = Resources.Load<GameObject>(InputPaths.RewiredInputManagerPath);
        inputSystemObject = Instantiate(system_go);
        EventSystem es = null;
        // Polls once per frame until an EventSystem exists. If none ever appears, the coroutine
        // keeps waiting and the module is never added.
        while(es == null)
        {
            es = FindObjectOfType<EventSystem>();
            yield return null;
        }

        // The module reads UI navigation from the named Rewired actions. repeatDelay is the wait,
        // in seconds, before a held direction starts repeating.
        RewiredStandaloneInputModule rewiredStandaloneInputModule = es.gameObject.AddComponent<RewiredStandaloneInputModule>();
        rewiredStandaloneInputModule.horizontalAxis = "UI_Horizontal";
        rewiredStandaloneInputModule.verticalAxis = "UI_Vertical";
        rewiredStandaloneInputModule.repeatDelay = 1f;
    }

    private PlayerInputBehaviour GetOrCreateHandler(int playerId)
    {
        int index;
        // A known id returns its existing handler. An unknown id gets a new handler built for the
        // current method, so the first call for an id fixes that handler's type.
        if (handlerIndices.TryGetValue(playerId, out index))
        {
            return handlers[index];
        }

        return CreateHandler(currentMethod, playerId);
    }

    private PlayerInputBehaviour CreateHandler(InputMethod inputMethod, int playerId)
    {
        string path = null;
        switch (inputMethod)
        {
            default:
                Logger.LogError((object)("Unsupported input method in InputManager: " + inputMethod.ToString()));
                break;
            case InputMethod.Keyboard:
                path = InputPaths.TouchInputPath;
                break;
            case InputMethod.Mouse:
                path = InputPaths.PeripheralInputPath;
                break;
            case InputMethod.Touch:
                path = InputPaths.DebugInputPath;
                break;
            case InputMethod.Rewired:
                path = InputPaths.AdaptiveInputPath;
                break;
        }

        // The prefab's root must carry a PlayerInputBehaviour, which receives the player id before
        // it is stored.
        GameObject pan_go = Resources.Load<GameObject>(path);
        GameObject go = Instantiate(pan_go);
        PlayerInputBehaviour component = go.GetComponent<PlayerInputBehaviour>();
        component.Initialize(playerId);
        handlers.Add(component);
        // The stored index is handlers.Count - 1 after the append, so the third handler gets index
        // 2. Dictionary.Add throws on an id that is already mapped, and GetOrCreateHandler calls
        // this method only for an unmapped id.
        handlerIndices.Add(playerId, handlers.Count - 1);
        currentMethod = inputMethod;
        // Creating a handler also writes the method to the settings and raises InputDeviceChanged.
        SettingsManager.Settings.Data.Input.Mode = currentMethod;
        EventBus.Trigger(GameEvent.InputDeviceChanged);
        return component;
    }

    private void ClearHandlers()
    {
        // Every handler is deinitialized before both collections are emptied.
        for (int k = 0; k < handlers.Count; k++)
        {
            handlers[k].Deinitialize();
        }

        handlers.Clear();
        handlerIndices.Clear();
    }
}
