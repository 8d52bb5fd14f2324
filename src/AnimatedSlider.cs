using System.Collections;
using UnityEngine;

/// <summary>
/// A HUD panel that slides in from an offset and fades in (Appear), and back out (Disappear). Its
/// resting place is where it sits when Initialize is called; it starts hidden.
/// </summary>
public class AnimatedSlider : MonoBehaviour
{
    [SerializeField]
    private Vector2 m_hiddenOffset = new Vector2(-64f, 0f);

    private RectTransform m_rectTransform;
    private CanvasGroup m_group;
    private Vector2 m_restPosition;
    private float m_shown;

    public void Initialize()
    {
        m_rectTransform = GetComponent<RectTransform>();
        m_group = GetComponent<CanvasGroup>();
        if (m_group == null)
        {
            m_group = gameObject.AddComponent<CanvasGroup>();
        }
        m_restPosition = m_rectTransform.anchoredPosition;
        Apply(0f);
    }

    public void Appear(float duration)
    {
        StopAllCoroutines();
        StartCoroutine(AnimateTo(1f, duration));
    }

    public void Disappear(float duration)
    {
        StopAllCoroutines();
        StartCoroutine(AnimateTo(0f, duration));
    }

    private IEnumerator AnimateTo(float target, float duration)
    {
        float from = m_shown;
        float elapsed = 0f;
        while (elapsed < duration)
        {
            Apply(Mathf.Lerp(from, target, elapsed / duration));
            yield return null;
            elapsed += Time.unscaledDeltaTime;
        }
        Apply(target);
    }

    private void Apply(float shown)
    {
        m_shown = shown;
        m_group.alpha = shown;
        m_rectTransform.anchoredPosition = m_restPosition + m_hiddenOffset * (1f - shown);
    }
}
