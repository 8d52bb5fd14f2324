using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A settings entry that steps through the choices of an option (name to value), shown by the
/// localized name of the current choice and previous/next buttons.
/// </summary>
public class EnumEntry : SettingsEntry
{
    [SerializeField]
    private TextMeshProUGUI m_valueText;
    [SerializeField]
    private Button m_previousButton;
    [SerializeField]
    private Button m_nextButton;

    private OptionChoices m_choices;
    private Func<int> m_getter;
    private Action<int> m_setter;

    public void Bind(OptionChoices choices, Func<int> getter, Action<int> setter)
    {
        m_choices = choices;
        m_getter = getter;
        m_setter = setter;
        m_previousButton.onClick.AddListener(Decrease);
        m_nextButton.onClick.AddListener(Increase);
        Refresh();
    }

    public override void Refresh()
    {
        int value = m_getter();
        string name = null;
        foreach (KeyValuePair<string, int> choice in m_choices.Choices)
        {
            if (choice.Value == value)
            {
                name = choice.Key;
                break;
            }
        }
        if (name == null)
        {
            m_valueText.text = value.ToString();
            return;
        }
        // Choice names are localization keys; a name without a text (a resolution, a language
        // code) is shown as it is.
        string text = LocalizationManager.Localize(name);
        m_valueText.text = text == "#" + name.ToUpper() ? name : text;
    }

    public override void Increase()
    {
        Step(1);
    }

    public override void Decrease()
    {
        Step(-1);
    }

    /// <summary>
    /// Moves to the neighbouring choice in list order, wrapping around; a value that is not in the
    /// list moves to the first choice.
    /// </summary>
    private void Step(int direction)
    {
        var values = new List<int>(m_choices.Choices.Values);
        if (values.Count == 0)
        {
            return;
        }
        int index = values.IndexOf(m_getter());
        index = index < 0 ? 0 : (index + direction + values.Count) % values.Count;
        m_setter(values[index]);
        Refresh();
    }
}
