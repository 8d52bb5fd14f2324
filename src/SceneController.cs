using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : Singleton<SceneController>
{
    private bool menuLoaded;
    private bool menuLoading;

    protected override void Initialize()
    {
        EventBus.AddListener(ActorEventId.ShowMenu, OnMenuOpened);
        EventBus.AddListener(ActorEventId.HideMenu, OnMenuClosed);
        EventBus.AddListener((ArrowEventKind)4250, ApplyLightSettings);
        EventBus.AddListener(GameEvent.PauseRequested, OnPauseRequested);
    }

    /// <summary>
    /// A form over the game (feedback) pauses game time; its ResumeRequested resumes it only if
    /// this request stopped it.
    /// </summary>
    private void OnPauseRequested()
    {
        if (GameTime.IsRunning())
        {
            EventBus.AddListener(GameEvent.ResumeRequested, OnResumeRequested);
        }
        GameTime.Pause();
        EventBus.Trigger(GameEvent.Paused);
    }

    private void OnResumeRequested()
    {
        EventBus.RemoveListener(GameEvent.ResumeRequested, OnResumeRequested);
        GameTime.Resume();
    }

    private void OnMenuOpened()
    {
        StartCoroutine(LoadMenuScene());
    }

    /// <summary>
    /// Raises LoadingStarted first, loads the menu scene additively only once, applies lighting,
    /// waits a frame, raises LoadingFinished, then pauses game time.
    /// </summary>
    private IEnumerator LoadMenuScene()
    {
        menuLoading = true;
        EventBus.Trigger(GameEvent.LoadingStarted);

        if (!menuLoaded)
        {
            // Loading priority is raised only during the load and set back to Normal after it.
            Application.backgroundLoadingPriority = ThreadPriority.High;

            yield return SceneManager.LoadSceneAsync(ScenePaths.MenuScenePath, LoadSceneMode.Additive);

            Application.backgroundLoadingPriority = ThreadPriority.Normal;

            menuLoaded = true;

            yield return null;
        }

        ApplyLightSettings();

        yield return null;

        EventBus.Trigger(GameEvent.LoadingFinished);

        GameTime.Pause();
        menuLoading = false;
    }

    private void OnMenuClosed()
    {
        StartCoroutine(UnloadMenuScene());
    }

    private IEnumerator UnloadMenuScene()
    {
        // A menu still loading is waited for, so that its scene is unloaded and its pause undone.
        while (menuLoading)
        {
            yield return null;
        }

        // Time resumes before the unload finishes, and the flag is cleared only after it completes
        // so a later open reloads the scene.
        GameTime.Resume();

        if (menuLoaded)
        {
            yield return SceneManager.UnloadSceneAsync(ScenePaths.MenuScenePath);
            menuLoaded = false;
        }
    }

    private void ApplyLightSettings()
    {
        // Throws if the scene holds no EnvironmentSettings.
        EnvironmentSettings environmentSettings = Object.FindObjectOfType<EnvironmentSettings>();
        environmentSettings.ApplyEnvironment();
        Logger.Log(LogLevel.Info, "ADD NIGHT MODE LIGHTSETTINGS HERE!");
    }
}
