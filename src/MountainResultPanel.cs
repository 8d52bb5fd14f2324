/*
 * Animates a result panel and reports completion through ICompletionNotifier.
 * AddCompletionCallback activates the panel and fades it in, and RemoveCompletionCallback fades it
 * out; each invokes its callback once its 0.5 second wait ends. m_isTransitioning is shared by
 * both sequences, so a call made while either runs is ignored and its callback is never invoked.
 * Header and subheader text are set and slid in separately, and a dark overlay fades on request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MountainResultPanel : MonoBehaviour, ICompletionNotifier
{
    private bool m_isTransitioning;

    [SerializeField]
    private Image m_background;

    [SerializeField]
    private Image m_darkbackground;

    [SerializeField]
    private TextMeshProUGUI m_header;

    [SerializeField]
    private TextMeshProUGUI m_subheader;

    [SerializeField]
    private TextMeshProUGUI m_mountainScore;

    [SerializeField]
    private Image m_mountainScoreIcon;

    [SerializeField]
    private List<Image> m_navigation;

    /// <summary>
    /// Zeroes alpha on the background, header, score, icon and dark overlay while keeping their
    /// RGB; subheader and navigation are not reset here.
    /// </summary>
    private void Awake()
    {
        m_background.color = new Color(m_background.color.r, m_background.color.g, m_background.color.b, 0);
        m_header.color = new Color(m_header.color.r, m_header.color.g, m_header.color.b, 0);
        m_mountainScore.color = new Color(m_mountainScore.color.r, m_mountainScore.color.g, m_mountainScore.color.b, 0);
        m_mountainScoreIcon.color = new Color(m_mountainScoreIcon.color.r, m_mountainScoreIcon.color.g, m_mountainScoreIcon.color.b, 0);
        m_darkbackground.color = new Color(m_darkbackground.color.r, m_darkbackground.color.g, m_darkbackground.color.b, 0);
    }

    public void AddCompletionCallback(Action onComplete)
    {
        if (!m_isTransitioning)
        {
            m_background.DOFade(0, 0);
            m_header.DOFade(0, 0);
            m_mountainScore.DOFade(0, 0);
            m_mountainScoreIcon.DOFade(0, 0);
            // The object is activated before StartCoroutine, because a coroutine cannot be started
            // on an inactive GameObject.
            gameObject.SetActive(true);
            StartCoroutine(ShowSequence(onComplete));
        }
    }

    public void RemoveCompletionCallback([NotNull] Action onComplete)
    {
        if (!m_isTransitioning)
        {
            StartCoroutine(HideSequence(onComplete));
        }
    }

    [NotNull]
    private IEnumerator ShowSequence(Action onComplete)
    {
        // StartCoroutine runs this up to the first yield at once, so the flag is set before
        // AddCompletionCallback returns.
        m_isTransitioning = true;
        for (int a = 0; a < m_navigation.Count; a++)
        {
            m_navigation[a].DOFade(0, 0);
        }

        // The header is not faded in here; SetHeader does that.
        m_background.DOFade(1f, 0.5f).SetEase(Ease.Linear);
        m_mountainScore.DOFade(1f, 0.5f);
        m_mountainScoreIcon.DOFade(1f, 0.5f);
        for (int a = 0; a < m_navigation.Count; a++)
        {
            m_navigation[a].DOFade(1f, 0.5f);
        }

        // A scaled-time wait matching the 0.5 second fades, so the callback fires as they finish.
        yield return new WaitForSeconds(0.5f);
        m_isTransitioning = false;
        onComplete();
        yield break;
    }

    [NotNull]
    private IEnumerator HideSequence(Action onComplete)
    {
        m_isTransitioning = true;
        for (int a = 0; a < m_navigation.Count; a++)
        {
            m_navigation[a].DOFade(0f, 0.5f);
        }

        // Also fades the background and subheader.
        FadeOutHeaders();
        m_mountainScore.DOFade(0f, 0.5f);
        m_mountainScoreIcon.DOFade(0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        m_isTransitioning = false;
        onComplete();
        yield break;
    }

    public void SetHeader([NotNull] string locaKey)
    {
        m_header.GetComponent<LocalizedTextMeshPro>().SetLocaKey(locaKey);
        // Snaps the header to x 64 and alpha 0, then over 0.5 seconds slides it to x 128 while
        // fading in, a 64 unit move to the right.
        m_header.rectTransform.DOAnchorPosX(64, 0);
        m_header.DOFade(0, 0);
        m_header.rectTransform.DOAnchorPosX(128, 0.5f);
        m_header.DOFade(1f, 0.5f);
    }

    private void FadeOutHeaders()
    {
        m_header.DOFade(0f, 0.5f).SetEase(Ease.Linear);
        m_background.DOFade(0f, 0.5f).SetEase(Ease.Linear);
        m_subheader.DOFade(0f, 0.5f).SetEase(Ease.Linear);
    }

    public void SetSubheader([NotNull] string text)
    {
        m_subheader.GetComponent<TextMeshProUGUI>().text = text;
        m_subheader.gameObject.SetActive(true);
        m_subheader.rectTransform.DOAnchorPosX(64, 0);
        m_subheader.DOFade(0, 0);
        m_subheader.rectTransform.DOAnchorPosX(128, 0.5f);
        m_subheader.DOFade(1f, 0.5f);
    }

    /// <summary>
    /// True dims the view with the overlay at alpha 0.6; false fades it back to 0.
    /// </summary>
    public void SetDarkBackground(bool dark)
    {
        if (dark)
        {
            m_darkbackground.DOFade(0.6f, 0.5f).SetEase(Ease.Linear);
        }
        else
        {
            m_darkbackground.DOFade(0, 0.5f).SetEase(Ease.Linear);
        }
    }
}
