/*
 * Tracks which menu layer is open and turns requests to open the menu or the options into bus
 * events. The state starts as Active and returns to Active when a game starts. OpenMenu moves it
 * to Suspended and OpenOptions moves it to Closed. Each of them first hides whatever the other had
 * shown.
 */
using UnityEngine;
using Pelnevia.Framework.EventSystem;

public class GameFlowManager2 : Singleton<GameFlowManager2>
{
    GameFlowState m_CurrentMenuMode;

    public static void OpenMenu()
    {
        // Read before ShowMainMenu overwrites the state. An open from Active, which includes the
        // pause path, raises the pause menu screen, and an open from any other state raises the
        // main menu screen.
        bool wasActive = Instance.m_CurrentMenuMode == GameFlowState.Active;
        if (Instance.m_CurrentMenuMode == GameFlowState.Closed)
        {
            EventBus.Trigger(ActorEventId.HideOptions);
        }
        Instance.ShowMainMenu();
        EventBus.Trigger(ActorEventId.ShowMenu);
        if (wasActive)
        {
            EventBus.Trigger(EventType_ScreenState.ShowPauseMenu);
        }
        else
        {
            EventBus.Trigger(EventType_ScreenState.ShowMainMenu);
        }
    }

    public static void OpenOptions()
    {
        // Suspended means the menu is showing, so it is hidden before the options appear.
        if (Instance.m_CurrentMenuMode == GameFlowState.Suspended)
        {
            EventBus.Trigger(ActorEventId.HideMenu);
        }
        Instance.ShowOptions();
        EventBus.Trigger(ActorEventId.ShowOptions);
    }

    public static GameFlowState State
    {
        get { return Instance.m_CurrentMenuMode; }
    }

    protected override void Initialize()
    {
        m_CurrentMenuMode = GameFlowState.Active;
        EventBus.AddListener(GameEvent.GameStarted, OnGameStarted);
        EventBus.AddListener(ArrowEventKind.QuitGame, QuitGame);
        // The HUD's pause prompt (the cancel action during a ride) opens the pause menu.
        EventBus.AddListener(ArrowEventKind.PAUSE_GAME, PauseGame);
    }

    private void ShowMainMenu()
    {
        m_CurrentMenuMode = GameFlowState.Suspended;
    }

    private void ShowOptions()
    {
        m_CurrentMenuMode = GameFlowState.Closed;
    }

    private void QuitGame()
    {
        Application.Quit();
    }

    private void PauseGame()
    {
        OpenMenu();
    }

    private void OnGameStarted()
    {
        m_CurrentMenuMode = GameFlowState.Active;
    }

    public enum GameFlowState
    {
        Active,
        Suspended = 10,
        Closed = 100,
    }
}
