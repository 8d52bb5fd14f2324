/*
 * Animates a title card made of a background image and a localized header. Fading in resets both
 * alphas to their start values, then, after delays, fades the background in and fades and slides
 * the header in from the left to its resting x. Fading out fades both to zero and slides the
 * header off to the right. Every header move is relative to the x read once in Awake, and changing
 * the text replays a short slide from the left.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Collections;

public class TitleCard : MonoBehaviour
{
    [SerializeField] Image m_background;
    [SerializeField] TextMeshProUGUI m_header;

    LocalizedTextMeshPro localizedHeader;

    [SerializeField] float m_targetAlphaBackground = 1;
    [SerializeField] float m_targetAlphaHeader = 1;
    [SerializeField] float m_startAlphaBackground;
    [SerializeField] float m_startAlphaHeader;

    [SerializeField] float m_fadeInDelay = 0.25f;
    [SerializeField] float m_headerDelay = 0.5f;
    [SerializeField] float m_fadeInTimeBackground = 0.5f;
    [SerializeField] float m_fadeInTimeHeader = 0.5f;
    [SerializeField] Ease m_fadeInEaseBackground = Ease.OutExpo;
    [SerializeField] Ease m_fadeInEaseHeader = Ease.OutExpo;
    [SerializeField] float m_moveInAmount = 128;
    [SerializeField] float m_moveInTime = 0.5f;
    [SerializeField] Ease m_moveInEase = Ease.OutExpo;

    [SerializeField] float m_fadeOutTime = 0.5f;
    [SerializeField] Ease m_fadeOutEase = Ease.InExpo;
    [SerializeField] float m_fadeOutHeaderDelay = 0.25f;
    [SerializeField] float m_moveOutAmount = 128;
    [SerializeField] float m_moveOutTime = 0.5f;
    [SerializeField] Ease m_moveOutEase = Ease.InExpo;

    [SerializeField] float m_changeAmount = 64;
    [SerializeField] float m_changeTime = 0.25f;
    [SerializeField] Ease m_changeEase = Ease.OutExpo;

    float headerStartX;

    public string HeaderText
    {
        // Returns the localization key, not the displayed text.
        get { return localizedHeader.GetLocaKey(); }
    }

    private void Awake()
    {
        localizedHeader = m_header.GetComponent<LocalizedTextMeshPro>();
        // Resting x for all header moves; later changes to the header's layout position are not
        // picked up.
        headerStartX = m_header.rectTransform.localPosition.x;
    }

    public void FadeIn()
    {
        StartCoroutine(FadeInRoutine());
    }

    IEnumerator FadeInRoutine()
    {
        // Only alpha is replaced; the inspector-set RGB is kept.
        m_background.color = new Color(m_background.color.r, m_background.color.g, m_background.color.b, m_startAlphaBackground);
        m_header.color = new Color(m_header.color.r, m_header.color.g, m_header.color.b, m_startAlphaHeader);

        // With the defaults, the header starts at headerStartX - 128 and slides back to
        // headerStartX.
        m_header.rectTransform.localPosition = new Vector2(headerStartX - m_moveInAmount, m_header.rectTransform.localPosition.y);

        yield return new WaitForSeconds(m_fadeInDelay);
        m_background.DOFade(m_targetAlphaBackground, m_fadeInTimeBackground).SetEase(m_fadeInEaseBackground);
        // With the defaults, the background starts fading at 0.25s and the header at 0.75s.
        yield return new WaitForSeconds(m_headerDelay);

        m_header.DOFade(m_targetAlphaHeader, m_fadeInTimeHeader);
        m_header.rectTransform.DOLocalMoveX(headerStartX, m_moveInTime).SetEase(m_moveInEase);
    }

    public void FadeOut()
    {
        StartCoroutine(FadeOutRoutine());
    }

    IEnumerator FadeOutRoutine()
    {
        // Fades to zero rather than to the start alphas; the header follows after
        // m_fadeOutHeaderDelay and moves right by m_moveOutAmount.
        m_background.DOFade(0, m_fadeOutTime).SetEase(m_fadeOutEase);
        yield return new WaitForSeconds(m_fadeOutHeaderDelay);
        m_header.DOFade(0, m_fadeOutTime);
        m_header.rectTransform.DOLocalMoveX(headerStartX + m_moveOutAmount, m_moveOutTime).SetEase(m_moveOutEase);
    }

    public void SetTextAndSlideIn(string locaKey)
    {
        localizedHeader.SetLocaKey(locaKey);
        // Alpha is untouched, so the header keeps its current opacity; with the defaults it jumps
        // 64 left and returns in 0.25s.
        m_header.rectTransform.localPosition = new Vector2(headerStartX - m_changeAmount, m_header.rectTransform.localPosition.y);
        m_header.rectTransform.DOLocalMoveX(headerStartX, m_changeTime).SetEase(m_changeEase);
    }
}
