using System.Collections.Generic;
using UnityEngine;

public class ScreenManager2 : Singleton<ScreenManager2>
{
    CameraRigAnimator menuCameraRig;
    CameraController playCameraRig;

    bool postEffectsEnabled = true;

    readonly List<ScreenFitPlane> screenPlanes = new List<ScreenFitPlane>();

    public static ICameraSway Menu { get { return Instance.menuCameraRig; } }
    public static CameraReference PlayCamera { get { return Instance.playCameraRig; } }
    public static CameraController CameraRig { get { return Instance.playCameraRig; } }
    public static ICameraUpdate ActiveCameraRig { get; private set; }
   
    /// <summary>
    /// Post effects are applied once at startup, then again on every graphics settings change.
    /// </summary>
    protected override void Initialize()
    {
        EventBus.AddListener(ActorEventId.ShowMenu, showMenuCameraRig);
        EventBus.AddListener(ActorEventId.ShowOptions, showPlayCameraRig);
        EventBus.AddListener(GameEvent.OnUpdateGraphics, refreshCameraPostToggle);
        refreshCameraPostToggle();
    }

    private void refreshCameraPostToggle()
    {
        postEffectsEnabled = SettingsManager.Settings.Data.Graphics.PostEffects;
        applyPostEffects();
    }

    /// <summary>
    /// The two rigs are exclusive: showing one deactivates the other. Each rig is instantiated from
    /// Resources only on first use. Its screen planes are added to screenPlanes at that point,
    /// and only then, so they are never listed twice.
    /// </summary>
    void showMenuCameraRig()
    {
        if (playCameraRig != null)
        {
            playCameraRig.gameObject.SetActive(false);
        }

        if (menuCameraRig == null)
        {
            menuCameraRig = LaunchPrefab<CameraRigAnimator>(CameraPaths.MenuCameraPath);
            screenPlanes.AddRange(menuCameraRig.GetComponentsInChildren<ScreenFitPlane>(true));
        }
        menuCameraRig.gameObject.SetActive(true);
        // Initialize runs on every show, not only on the first.
        menuCameraRig.Initialize();
        // A freshly created rig has to receive the current post-effect setting before it becomes
        // the active camera rig.
        applyPostEffects();
        ActiveCameraRig = menuCameraRig;
    }

    void showPlayCameraRig()
    {
        if (menuCameraRig != null)
        {
            menuCameraRig.gameObject.SetActive(false);
        }

        if (playCameraRig == null)
        {
            playCameraRig = LaunchPrefab<CameraController>(CameraPaths.PlayCameraPath);
            screenPlanes.AddRange(playCameraRig.GetComponentsInChildren<ScreenFitPlane>(true));
        }
        playCameraRig.gameObject.SetActive(true);
        playCameraRig.Initialize();
        applyPostEffects();
        ActiveCameraRig = playCameraRig;
    }

    /// <summary>
    /// Instantiates a copy of the prefab each call. Returns null if the prefab lacks a T component.
    /// </summary>
    T LaunchPrefab<T>(string path) where T: Component
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        GameObject product = GameObject.Instantiate(prefab);
        return product.GetComponent<T>();
    }

    private void applyPostEffects()
    {
        // The rigs are told the setting once, also when no screen planes were collected.
        for(int i = 0; i <  screenPlanes.Count; ++i)
        {
            screenPlanes[i].SetVisible(postEffectsEnabled);
        }
        if (menuCameraRig != null)
        {
            menuCameraRig.SetPostEffectsEnabled(postEffectsEnabled);
        }

        if (playCameraRig != null)
        {
            playCameraRig.SetPostEffectsEnabled(postEffectsEnabled);
        }
    }
}
