using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades and slides the active children of this object in or out one after another: each child
/// starts Delay + index × StaggerDelay seconds after the call and takes Duration seconds, moving
/// between its resting position and PositionOffset along x. Runs on unscaled time, so menus
/// animate while the game is paused. As an ICompletionNotifier, Add shows and Remove hides.
/// </summary>
public class AnimatedList : MonoBehaviour, ICompletionNotifier
{
    [SerializeField]
    private float m_positionOffset = -128f;
    [SerializeField]
    private float m_duration = 0.25f;
    [SerializeField]
    private float m_delay;
    [SerializeField]
    private float m_staggerDelay = 0.1f;

    private readonly Dictionary<Transform, Vector3> m_restPositions = new Dictionary<Transform, Vector3>();

    public float PositionOffset
    {
        set { m_positionOffset = value; }
    }

    public float Duration
    {
        set { m_duration = value; }
    }

    public float Delay
    {
        set { m_delay = value; }
    }

    public float StaggerDelay
    {
        set { m_staggerDelay = value; }
    }

    public void FadeIn(Action onComplete)
    {
        StopAllCoroutines();
        StartCoroutine(Animate(true, onComplete));
    }

    public void FadeOut(Action onComplete)
    {
        StopAllCoroutines();
        StartCoroutine(Animate(false, onComplete));
    }

    public void AddCompletionCallback(Action callback)
    {
        FadeIn(callback);
    }

    public void RemoveCompletionCallback(Action callback)
    {
        FadeOut(callback);
    }

    private IEnumerator Animate(bool fadeIn, Action onComplete)
    {
        var items = new List<Transform>();
        var groups = new List<CanvasGroup>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            if (!m_restPositions.ContainsKey(child))
            {
                m_restPositions.Add(child, child.localPosition);
            }
            CanvasGroup group = child.GetComponent<CanvasGroup>();
            if (group == null)
            {
                group = child.gameObject.AddComponent<CanvasGroup>();
            }
            items.Add(child);
            groups.Add(group);
        }

        float total = m_delay + Mathf.Max(0, items.Count - 1) * m_staggerDelay + m_duration;
        float elapsed = 0f;
        while (true)
        {
            for (int i = 0; i < items.Count; i++)
            {
                float start = m_delay + i * m_staggerDelay;
                float t = m_duration > 0f ? Mathf.Clamp01((elapsed - start) / m_duration) : (elapsed >= start ? 1f : 0f);
                // Ease out cubic: fast start, soft landing.
                float eased = 1f - (1f - t) * (1f - t) * (1f - t);
                float shown = fadeIn ? eased : 1f - eased;
                Vector3 rest = m_restPositions[items[i]];
                groups[i].alpha = shown;
                items[i].localPosition = new Vector3(rest.x + m_positionOffset * (1f - shown), rest.y, rest.z);
            }
            if (elapsed >= total)
            {
                break;
            }
            yield return null;
            elapsed += Time.unscaledDeltaTime;
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }
}
