/*
 * Animates the route selection controls. Show activates the object, fades in the previous and next
 * buttons, and after half a second fades in the control displays before reporting completion. Hide
 * fades the buttons and displays out over a quarter second before reporting completion, and the
 * controls are deactivated once the button fade ends. SlideIn and SlideOut move the route change
 * panel on and off the right edge by tweening its anchors.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class RouteSelectionAnimation : ScreenAnimator
{
    [SerializeField] RouteSelectionScreen m_routeSelectionScreen;
    [SerializeField] FadeGroup m_controlsDisplays;
    [SerializeField] Image m_nextButton;
    [SerializeField] Image m_previousButton;
    [SerializeField] RectTransform m_routeChangeControls;

    public override void Show(System.Action onComplete)
    {
        // Activated first because Unity cannot start a coroutine on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine(ShowRoutine(onComplete));
    }

    IEnumerator ShowRoutine(System.Action onComplete)
    {
        UpdateNavigationButtons();
        // Matches the 0.5 second button fade in UpdateNavigationButtons, so the displays appear
        // after it.
        yield return new WaitForSeconds(0.5f);
        m_controlsDisplays.FadeIn();
        onComplete.Invoke();
    }

    public override void Hide(System.Action onComplete)
    {
        StartCoroutine(HideRoutine(onComplete));
    }

    IEnumerator HideRoutine(System.Action onComplete)
    {
        FadeOutNavigationButtons();
        m_controlsDisplays.FadeOut();
        yield return new WaitForSeconds(0.25f);
        onComplete.Invoke();
    }

    public void UpdateNavigationButtons()
    {
        ShowRouteChangeControls();
        // The buttons are shown only when there is more than one mountain; the zero-duration fades
        // set alpha to 0 before activation, so they start transparent and then fade to 1.
        if (MountainManager.Count > 1)
        {
            DG.Tweening.ShortcutExtensions46.DOFade(m_nextButton, 0, 0);
            DG.Tweening.ShortcutExtensions46.DOFade(m_previousButton, 0, 0);
            m_nextButton.gameObject.SetActive(true);
            m_previousButton.gameObject.SetActive(true);
            DG.Tweening.ShortcutExtensions46.DOFade(m_nextButton, 1, 0.5f);
            DG.Tweening.ShortcutExtensions46.DOFade(m_previousButton, 1, 0.5f);
        }
        else
        {
            m_nextButton.gameObject.SetActive(false);
            m_previousButton.gameObject.SetActive(false);
        }
    }

    public void FadeOutNavigationButtons()
    {
        DG.Tweening.ShortcutExtensions46.DOFade(m_nextButton, 0, 0.25f);
        DG.Tweening.ShortcutExtensions46.DOFade(m_previousButton, 0, 0.25f).OnComplete(() =>
        {
            HideRouteChangeControls();
        });
    }

    public void SlideIn()
    {
        ShowRouteChangeControls();
        // Anchors from x 0.63 to 1 fill the right 37% of the parent; SlideOut keeps that width at
        // 1.1 to 1.47, fully past the right edge.
        m_routeChangeControls.DOAnchorMax(new Vector2(1, 1), 0.5f);
        m_routeChangeControls.DOAnchorMin(new Vector2(0.63f, 1), 0.5f);
    }

    public void SlideOut()
    {
        m_routeChangeControls.DOAnchorMax(new Vector2(1.47f, 1), 0.5f);
        m_routeChangeControls.DOAnchorMin(new Vector2(1.1f, 1), 0.5f).OnComplete(() =>
        {
            HideRouteChangeControls();
        });
    }

    void HideRouteChangeControls()
    {
        m_routeChangeControls.gameObject.SetActive(false);
        m_controlsDisplays.SetVisible(false);
    }

    void ShowRouteChangeControls()
    {
        m_routeChangeControls.gameObject.SetActive(true);
        m_controlsDisplays.SetVisible(true);
    }
}
