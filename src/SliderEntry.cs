using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A settings entry for a number option between min and max in steps, shown by a Slider and a
/// value text.
/// </summary>
public class SliderEntry : SettingsEntry
{
    [SerializeField]
    private Slider m_slider;
    [SerializeField]
    private TextMeshProUGUI m_valueText;

    private int m_min;
    private int m_max;
    private int m_step;
    private Action<int> m_setter;
    private Func<int> m_getter;
    private bool m_isRefreshing;

    public void Bind(int min, int max, int step, Action<int> setter, Func<int> getter)
    {
        m_min = min;
        m_max = max;
        m_step = Mathf.Max(1, step);
        m_setter = setter;
        m_getter = getter;
        m_slider.minValue = min;
        m_slider.maxValue = max;
        m_slider.wholeNumbers = true;
        m_slider.onValueChanged.AddListener(OnSliderChanged);
        Refresh();
    }

    public override void Refresh()
    {
        int value = m_getter();
        m_isRefreshing = true;
        m_slider.value = value;
        m_isRefreshing = false;
        m_valueText.text = value.ToString();
    }

    public override void Increase()
    {
        Apply(m_getter() + m_step);
    }

    public override void Decrease()
    {
        Apply(m_getter() - m_step);
    }

    private void OnSliderChanged(float value)
    {
        if (!m_isRefreshing)
        {
            // Snapped to the step grid counted from min, e.g. 0..100 in steps of 5 turns 42 into 40.
            Apply(m_min + Mathf.RoundToInt((value - m_min) / m_step) * m_step);
        }
    }

    private void Apply(int value)
    {
        m_setter(Mathf.Clamp(value, m_min, m_max));
        Refresh();
    }
}
