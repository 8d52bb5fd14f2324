// Stand-in for TextMeshPro (package): TMP_Dropdown. Keeps the options and the chosen index; setting a
// different index (clamped to the options) raises onValueChanged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;

        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0)
                {
                    return;
                }
                // Unlike TextMeshPro, which also redraws the caption to show the chosen option,
                // this stub only stores the clamped index and raises the event.
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                m_Options.Add(new OptionData(option));
            }
        }

        /// <summary>Removes every option and resets the index to 0 without raising onValueChanged.</summary>
        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }
    }
}
