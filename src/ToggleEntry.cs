using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A settings entry for an on/off option, shown by a Toggle.
/// </summary>
public class ToggleEntry : SettingsEntry
{
    [SerializeField]
    private Toggle m_toggle;

    private Action<bool> m_setter;
    private Func<bool> m_getter;
    private bool m_isRefreshing;

    public void Bind(Action<bool> setter, Func<bool> getter)
    {
        m_setter = setter;
        m_getter = getter;
        m_toggle.onValueChanged.AddListener(OnToggleChanged);
        Refresh();
    }

    public override void Refresh()
    {
        // The toggle raises its event when set; the flag keeps that from writing the value back.
        m_isRefreshing = true;
        m_toggle.isOn = m_getter();
        m_isRefreshing = false;
    }

    public override void Increase()
    {
        m_toggle.isOn = !m_toggle.isOn;
    }

    public override void Decrease()
    {
        m_toggle.isOn = !m_toggle.isOn;
    }

    private void OnToggleChanged(bool isOn)
    {
        if (!m_isRefreshing)
        {
            m_setter(isOn);
            Refresh();
        }
    }
}
