/*
 * Fades three inspector-assigned groups of UI graphics (images plus left and right texts) as one
 * unit. Start hides them by zeroing alpha. FadeIn and FadeOut start one DOTween alpha tween per
 * element, using the shared durations and eases. SetVisible toggles the elements' GameObjects.
 * Alpha and active state are separate: fading never activates an object, and SetVisible leaves
 * alpha as it is.
 */
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FadeGroup : MonoBehaviour
{
    [SerializeField]
    [NotNull]
    private List<Image> m_images;

    [SerializeField]
    [NotNull]
    private List<TextMeshProUGUI> m_leftTexts;

    [SerializeField]
    [NotNull]
    private List<TextMeshProUGUI> m_rightTexts;

    /// <summary>
    /// Duration in seconds of each FadeIn tween; m_fadeOutTime is the FadeOut counterpart.
    /// </summary>
    [SerializeField]
    private float m_fadeInTime;

    [SerializeField]
    private float m_fadeOutTime;

    [SerializeField]
    private Ease m_fadeInEase;

    [SerializeField]
    private Ease m_fadeOutEase;

    /// <summary>
    /// Keeps each element's RGB and sets alpha to 0, so the first FadeIn starts from fully
    /// transparent.
    /// </summary>
    private void Start()
    {
        for (int b = 0; b < m_images.Count; b++)
        {
            m_images[b].color = new Color(m_images[b].color.r, m_images[b].color.g, m_images[b].color.b, 0);
        }

        for (int b = 0; b < m_leftTexts.Count; b++)
        {
            m_leftTexts[b].color = new Color(m_leftTexts[b].color.r, m_leftTexts[b].color.g, m_leftTexts[b].color.b, 0);
        }

        for (int b = 0; b < m_rightTexts.Count; b++)
        {
            m_rightTexts[b].color = new Color(m_rightTexts[b].color.r, m_rightTexts[b].color.g, m_rightTexts[b].color.b, 0);
        }
    }

    /// <summary>
    /// Every element gets its own tween to alpha 1, so an empty list is simply skipped.
    /// </summary>
    public void FadeIn()
    {
        for (int a = 0; a < m_images.Count; a++)
        {
            m_images[a].DOFade(1f, m_fadeInTime).SetEase(m_fadeInEase);
        }

        for (int b = 0; b < m_leftTexts.Count; b++)
        {
            m_leftTexts[b].DOFade(1f, m_fadeInTime).SetEase(m_fadeInEase);
        }

        for (int g = 0; g < m_rightTexts.Count; g++)
        {
            m_rightTexts[g].DOFade(1f, m_fadeInTime).SetEase(m_fadeInEase);
        }
    }

    public void FadeOut()
    {
        for (int a = 0; a < m_images.Count; a++)
        {
            m_images[a].DOFade(0, m_fadeOutTime).SetEase(m_fadeOutEase);
        }

        for (int b = 0; b < m_leftTexts.Count; b++)
        {
            m_leftTexts[b].DOFade(0, m_fadeOutTime).SetEase(m_fadeOutEase);
        }

        for (int g = 0; g < m_rightTexts.Count; g++)
        {
            m_rightTexts[g].DOFade(0, m_fadeOutTime).SetEase(m_fadeOutEase);
        }
    }

    /// <summary>
    /// Changes active state only, so a hidden element keeps whatever alpha the last fade left it
    /// with.
    /// </summary>
    public void SetVisible(bool visible)
    {
        for (int a = 0; a < m_images.Count; a++)
        {
            m_images[a].gameObject.SetActive(visible);
        }

        for (int b = 0; b < m_leftTexts.Count; b++)
        {
            m_leftTexts[b].gameObject.SetActive(visible);
        }

        for (int g = 0; g < m_rightTexts.Count; g++)
        {
            m_rightTexts[g].gameObject.SetActive(visible);
        }
    }
}
