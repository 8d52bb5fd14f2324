using System.Collections.Generic;
using UnityEngine;

public class ScreenManager2 : Singleton<ScreenManager2>
{
    CameraRigAnimator menuScripts;
    CameraController characterSelectScripts;

    bool postEffectsEnabled = true;

    readonly List<ScreenFitPlane> PPbinderList = new List<ScreenFitPlane>();

    public static ICameraSway Menu { get { return Instance.menuScripts; } }
    public static CameraReference Hud { get { return Instance.characterSelectScripts; } }
    public static CameraController CameraRig { get { return Instance.characterSelectScripts; } }
    public static ICameraUpdate ActiveScreen { get; private set; }
   
    /// <summary>
    /// Post effects are applied once at startup, then again on every graphics settings change.
    /// </summary>
    protected override void Initialize()
    {
        EventBus.AddListener(ActorEventId.ShowMenu, showMainMenu);
        EventBus.AddListener(ActorEventId.ShowOptions, showCharacterSelect);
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
    /// Resources only on first use. Its screen planes are added to the binder list at that point,
    /// and only then, so they are never listed twice.
    /// </summary>
    void showMainMenu()
    {
        if (characterSelectScripts != null)
        {
            characterSelectScripts.gameObject.SetActive(false);
        }

        if (menuScripts == null)
        {
            menuScripts = LaunchPrefab<CameraRigAnimator>(CameraPaths.MenuCameraPath);
            PPbinderList.AddRange(menuScripts.GetComponentsInChildren<ScreenFitPlane>(true));
        }
        menuScripts.gameObject.SetActive(true);
        // Initialize runs on every show, not only on the first.
        menuScripts.Initialize();
        // A freshly created rig has to receive the current post-effect setting before it becomes
        // the active screen.
        applyPostEffects();
        ActiveScreen = menuScripts;
    }

    void showCharacterSelect()
    {
        if (menuScripts != null)
        {
            menuScripts.gameObject.SetActive(false);
        }

        if (characterSelectScripts == null)
        {
            characterSelectScripts = LaunchPrefab<CameraController>(CameraPaths.PlayCameraPath);
            PPbinderList.AddRange(characterSelectScripts.GetComponentsInChildren<ScreenFitPlane>(true));
        }
        characterSelectScripts.gameObject.SetActive(true);
        characterSelectScripts.Initialize();
        applyPostEffects();
        ActiveScreen = characterSelectScripts;
    }

    /// <summary>
    /// Instantiates a copy of the prefab each call. Returns null if the prefab lacks a T component.
    /// </summary>
    T LaunchPrefab<T>(string objectReferenceName) where T: Component
    {
        GameObject objectReference = Resources.Load<GameObject>(objectReferenceName);
        GameObject product = GameObject.Instantiate(objectReference);
        return product.GetComponent<T>();
    }

    private void applyPostEffects()
    {
        // The rigs are told the setting once, also when no binders were collected.
        for(int i = 0; i <  PPbinderList.Count; ++i)
        {
            PPbinderList[i].SetVisible(postEffectsEnabled);
        }
        if (menuScripts != null)
        {
            menuScripts.SetPostEffectsEnabled(postEffectsEnabled);
        }

        if (characterSelectScripts != null)
        {
            characterSelectScripts.SetPostEffectsEnabled(postEffectsEnabled);
        }
    }
}
