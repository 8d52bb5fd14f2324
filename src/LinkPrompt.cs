/*
 * Shows a non-blocking link prompt. Start hides it and waits m_checkDelay. In the Boot link state
 * it then waits for the KS_OVERLAY event, and otherwise it shows at once if the link is enabled.
 * Begin activates the child canvas and fires the FadeIn trigger. After m_visibleDuration it fires
 * FadeOut and deactivates the canvas a second later. OpenLink opens the build's link and hides the
 * prompt.
 */
using System;
using System.Collections;
using Rewired;
using Pelnevia.Downhill.UI.Screens;
using UnityEngine;
using UnityEngine.UI;

public class LinkPrompt : MonoBehaviour, IRaceState
{
    #region Variables

    Animator _anim;
    CanvasGroup cg;

    bool wasShown;

    [Range(0, 3)]
    [SerializeField]
    private int m_priority = 3;

    [SerializeField]
    private float m_checkDelay = 5.0f;

    [SerializeField]
    private float m_visibleDuration = 10.0f;

    #endregion

    #region Properties

    public bool IsBlocking
    {
        get { return false; }
    }

    public bool IsVisible
    {
        get;
        private set;
    }

    public int Priority
    {
        get { return m_priority; }
    }

    #endregion

    IEnumerator Start()
    {
        cg = GetComponentInChildren<CanvasGroup>(true);
        _anim = GetComponent<Animator>();

        // cg must be found before this call, since End deactivates its object.
        End();

        yield return new WaitForSeconds(m_checkDelay);

        switch (BuildInfo.GetLinkState())
        {
            case LinkState.Boot:  EventBus.AddListener(FeedbackEvent.KS_OVERLAY, Begin);  break;
            default:
                if (BuildInfo.IsLinkEnabled())
                {
                    Begin();
                }

                break;
        }
    }

    void OnDestroy()
    {
        EventBus.RemoveListener(FeedbackEvent.KS_OVERLAY, Begin);
    }

    public void Begin()
    {
        IsVisible = true;
        wasShown = true;
        // Removing the listener here means one KS_OVERLAY event shows the prompt at most once.
        EventBus.RemoveListener(FeedbackEvent.KS_OVERLAY, Begin);
        cg.gameObject.SetActive(true);
        // The opposite trigger is cleared so a pending FadeOut cannot fire right after FadeIn.
        _anim.ResetTrigger("FadeOut");
        _anim.SetTrigger("FadeIn");
        StartCoroutine(WaitToFadeOut());
    }

    IEnumerator WaitToFadeOut()
    {
        yield return new WaitForSeconds(m_visibleDuration);

        _anim.ResetTrigger("FadeIn");
        _anim.SetTrigger("FadeOut");

        // Gives the FadeOut animation one second before the canvas object is deactivated.
        yield return new WaitForSeconds(1f);

        End();
    }

    public void End()
    {
        IsVisible = false;
        cg.gameObject.SetActive(false);
    }

    public void OpenLink()
    {
        Application.OpenURL(BuildInfo.GetLinkUrl());
        End();
    }
}
