using System.Collections;
using UnityEngine;

/// <summary>
/// The bar of a result row: its value (0..1) is the bar's horizontal extent, set through the
/// right anchor as ProgressBar does. SetMinValue and SetMaxValue animate the value up to at least
/// or down to at most the given value (compared with the value it is heading for); SetValue sets
/// it at once.
/// </summary>
public class AnimatedResultSlider : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_bar;
    [SerializeField]
    private float m_animationDuration = 0.25f;

    private float m_value = 1f;
    // The value the bar is heading for; equal to m_value when no animation runs.
    private float m_target = 1f;

    public void Initialize()
    {
        if (m_bar != null)
        {
            m_value = m_bar.anchorMax.x;
        }
        m_target = m_value;
    }

    public void SetValue(float value)
    {
        StopAllCoroutines();
        m_target = value;
        Apply(value);
    }

    public void SetMinValue(float value)
    {
        if (m_target < value)
        {
            AnimateTo(value);
        }
    }

    public void SetMaxValue(float value)
    {
        if (m_target > value)
        {
            AnimateTo(value);
        }
    }

    private void AnimateTo(float target)
    {
        StopAllCoroutines();
        m_target = target;
        if (!gameObject.activeInHierarchy || m_animationDuration <= 0f)
        {
            Apply(target);
            return;
        }
        StartCoroutine(AnimateRoutine(target));
    }

    private IEnumerator AnimateRoutine(float target)
    {
        float from = m_value;
        float elapsed = 0f;
        while (elapsed < m_animationDuration)
        {
            Apply(Mathf.Lerp(from, target, elapsed / m_animationDuration));
            yield return null;
            elapsed += Time.unscaledDeltaTime;
        }
        Apply(target);
    }

    private void Apply(float value)
    {
        m_value = value;
        if (m_bar != null)
        {
            m_bar.anchorMax = new Vector2(value, m_bar.anchorMax.y);
        }
    }
}
