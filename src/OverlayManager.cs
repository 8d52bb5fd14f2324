/*
 * Loads the master UI root from Resources, instantiates it and keeps its canvas. Overlay prefabs
 * are then loaded on demand, with one cached instance per overlay type. Show, Hide and Prepare
 * route to SetOverlayVisible and GetOrCreateOverlay, and showing compares priority against the
 * current blocking overlay. Event listeners drive a loading counter, so the loading overlay
 * appears on the first of nested LoadingStarted events and hides when the last LoadingFinished
 * arrives. Each overlay's asset path is read by reflection from a public static property of
 * Overlays named after the type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Pelnevia.Downhill.ResourceCollection.UI;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Reflection;
using Types = Pelnevia.Downhill.ResourceCollection.UI.Overlays.Types;
using CultureInfo = System.Globalization.CultureInfo;


public class OverlayManager : Singleton<OverlayManager>
{
    private Canvas m_canvas;

    private Transform m_root;

    public static Canvas OverlayCanvas => Instance.m_canvas;
    public static Transform Root => Instance.m_root;

    /// <summary>
    /// Sibling index of the ScreenPlaceholder child under the canvas, read once in Initialize.
    /// </summary>
    public static int PlaceholderIndex { get; private set; }

    /// <summary>
    /// True only when an active overlay exists and both IsBlocking and IsVisible hold; otherwise
    /// Show treats the slot as free.
    /// </summary>
    public static bool HasActiveOverlay => Instance.ActiveOverlay != null && Instance.ActiveOverlay.IsBlocking && Instance.ActiveOverlay.IsVisible;
    public static void Show(Types type) => Instance.SetOverlayVisible(type, true);

    public static void Hide(Types type) => Instance.SetOverlayVisible(type, false);

    public static void Prepare(Types type) => Instance.GetOrCreateOverlay(type);



    // members
    private Dictionary<Types, IRaceState> LoadedOverlays { get; set; }
    private IRaceState ActiveOverlay { get; set; }
    /// <summary>
    /// Nesting depth of loading events; it is reset to 0 whenever it would go negative.
    /// </summary>
    private int m_loadingCount;


    // Initializations
    protected override void Initialize()
    {
        m_root = Resources.Load<Transform>(UiPaths.UiRootPath);

        // A missing root is logged as an exception rather than thrown, and initialization carries
        // on.
        if (m_root == null)
        {
            Logger.LogException(new NullReferenceException("Master UI could not be created, not found in Resources. Check path in [ResourceCollection.UI.Base] and asset."));
        }
        LoadedOverlays = new Dictionary<Types, IRaceState>();


        // The loaded asset reference is replaced by its scene instance, so m_root refers to the
        // live copy from here on.
        m_root = Instantiate(m_root);
        m_canvas = m_root.GetComponentInChildren<Canvas>();


        // Requires a child named ScreenPlaceholder directly under the canvas transform.
        PlaceholderIndex = m_canvas.transform.Find("ScreenPlaceholder").GetSiblingIndex();


        EventBus.AddListener(ArrowEventKind.ApplicationStarted, OnApplicationStarted);
        EventBus.AddListener(GameEvent.LoadingStarted, OnLoadingStarted);
        EventBus.AddListener(GameEvent.LoadingFinished, OnLoadingFinished);

        // Sets en-US as the current culture, which governs culture-sensitive number and date
        // formatting done afterwards.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
    }


    //
    // EVENTS
    //

    private void OnApplicationStarted()
    {
        // instantiate UI elements that are MasterUI-wide (non-Screen)
        if (Pelnevia.Downhill.Config.GameConfig.ActiveConfig.feedbackUI)
        {
            GetOrCreateOverlay(Types.StomtUI);
            GetOrCreateOverlay(Types.FeedbackUI);
        }

        if (Pelnevia.Downhill.Config.GameConfig.ActiveConfig.updateNotification)
        {
            // The update notifier is shown five seconds after startup, through a game-time delay.
            GameTime.Delay(ShowUpdateNotifier, 5.0f);
        }
    }

    private void OnLoadingStarted()
    {
        // Only the first of nested loads shows the overlay. For example, start, start, finish
        // takes the count 0, 1, 2, then back to 1, and the overlay stays up.
        if (m_loadingCount == 0)
        {
            SetOverlayVisible(Types.LoadingScreenOverlay, true);
        }

        m_loadingCount++;
    }

    private void OnLoadingFinished()
    {
        if (m_loadingCount == 1)
        {
            SetOverlayVisible(Types.LoadingScreenOverlay, false);
        }

        m_loadingCount--;

        // An unmatched finish drives the count to -1; this is logged and the count reset to 0.
        if (m_loadingCount < 0)
        {
            Logger.Log("Inequal call to System->Loading events!");
            m_loadingCount = 0;
        }
    }


    //
    // OVERLAY MANGEMENT
    //
    private void SetOverlayVisible(Types type, bool visible)
    {
        if (visible)
        {
            var overlay = GetOrCreateOverlay(type);

            // Precedence by Priority: a higher value replaces the active overlay, an equal or
            // lower one is dropped without being shown.
            if (HasActiveOverlay)
            {
                if (overlay.Priority > ActiveOverlay.Priority)
                {
                    ActiveOverlay.End();
                }
                else
                {
                    return;
                }
            }

            overlay.Begin();

            ActiveOverlay = overlay;
        }
        else if (LoadedOverlays.ContainsKey(type))
        {
            LoadedOverlays[type].End();
        }
    }

    /// <summary>
    /// Forgets the active overlay only when it is the given one, so ending an older overlay cannot
    /// clear a newer one.
    /// </summary>
    private void ClearActiveOverlay(IRaceState overlay)
    {
        if (ActiveOverlay == overlay)
        {
            ActiveOverlay = null;
        }
    }

    private IRaceState GetOrCreateOverlay(Types type)
    {
        IRaceState result = null;

        // On a cache miss, the prefab is loaded, instantiated under Root with worldPositionStays
        // false, and its IRaceState component is stored; later calls return that same instance.
        if (!LoadedOverlays.TryGetValue(type, out result))
        {
            var prefab = Resources.Load<GameObject>(GetOverlayPath(type));
            var instance = Instantiate(prefab);

            var instanceTransform = instance.transform;
            instanceTransform.SetParent(Root.transform, false);

            result = instance.GetComponent<IRaceState>();

            LoadedOverlays.Add(type, result);
        }

        return result;
    }

    private static string GetOverlayPath(Types type)
    {
        var overlaysType = typeof(Overlays);
        // For example, Types.FeedbackUI looks up a public static property named FeedbackUI on
        // Overlays and returns its string value.
        var property = overlaysType.GetProperty(type.ToString(), BindingFlags.Static | BindingFlags.Public);

        if (property == null)
        {
            // A missing entry is logged rather than thrown before the property is read.
            Logger.LogException(new ArgumentException($"Could not find entry for {type.ToString()} asset in ResourceCollection.UI.Overlays"));
        }

        return (string)property.GetValue(null, null);
    }


    private void ShowUpdateNotifier()
    {
        // The notifier's text panel fetches the news and shows it.
        IFeaturePanel panel = ((Component)GetOrCreateOverlay(Types.UpdateNotifier)).GetComponentInChildren<IFeaturePanel>(true);
        // The panel is searched for including inactive children, and is initialized before it is
        // shown.
        panel.Initialize();
        panel.Show();
    }
}
