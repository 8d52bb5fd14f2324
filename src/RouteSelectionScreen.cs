/*
 * Screen for picking a mountain. Showing and hiding drive the screen animator, the preview display
 * and the information panel together, while opening and closing slide the route controls in or out
 * and move the preview aside. Next and previous step the selection in MountainManager, then
 * refresh the preview and slide the information panel in again.
 */
using Rewired;
using Pelnevia.Downhill.UI.Screens;
using UnityEngine;

public class RouteSelectionScreen : GameMenuSubScreen
{
    [SerializeField] private MountainPreviewDisplay m_routePreviewDisplay;
    [SerializeField] private MountainInfoDisplay m_routeInformationDisplay;
    [SerializeField] private RouteSelectionAnimation m_routeSelectionAnimation;
    [SerializeField] FadeGroup m_controls;

    public override void Show(System.Action onComplete)
    {
        RefreshTitle();

        gameObject.SetActive(true);
        m_screenAnimations.Show(onComplete);
        m_routePreviewDisplay.OnShow();
        m_routeInformationDisplay.AnimateIn(64f, 0.5f, DG.Tweening.Ease.Linear);
    }

    public override void Hide(System.Action onComplete)
    {
        m_screenAnimations.Hide(onComplete);
        m_routePreviewDisplay.OnHide();
        m_routeInformationDisplay.AnimateOut(0.25f, DG.Tweening.Ease.Linear);
    }

    public override void OnScreenOpened()
    {
        m_routeSelectionAnimation.SlideIn();
        m_routePreviewDisplay.MoveLeft();
        m_controls.SetVisible(true);
    }

    public override void OnScreenClosed()
    {
        m_routeSelectionAnimation.SlideOut();
        m_routePreviewDisplay.MoveRight();
        m_controls.SetVisible(false);
    }

    public void ShowNextMountain()
    {
        MountainManager.MoveSelection(1);
        m_routePreviewDisplay.ChangeRoute();
        // The offset sign mirrors the move: 64 for next, -64 in ShowPreviousMountain.
        m_routeInformationDisplay.SlideInFromOffset(64, 0.5f, DG.Tweening.Ease.Linear);
    }

    public void ShowPreviousMountain()
    {
        MountainManager.MoveSelection(-1);
        m_routePreviewDisplay.ChangeRoute();
        m_routeInformationDisplay.SlideInFromOffset(-64, 0.5f, DG.Tweening.Ease.Linear);
    }

    public void OnOpenHighscore()
    {
        // Requests the highscore screen by raising a screen-state event on the EventBus instead of
        // calling it directly.
        EventBus.Trigger(Pelnevia.Framework.EventSystem.EventType_ScreenState.SCREEN_GAMEMENU_HIGHSCORE);
    }

    void ForceDeactivate()
    {
        gameObject.SetActive(false);
    }

}
