// Stand-in for TextMeshPro (package): TMP_InputField. Keeps the text (a change raises onValueChanged)
// and the focus: a click (OnPointerClick) or selection focuses it, deselection ends the edit.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, IPointerClickHandler, ISelectHandler, IDeselectHandler
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] protected string m_Text = string.Empty;

        private bool m_Focused;

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text == v)
                {
                    return;
                }
                m_Text = v;
                onValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>True while the field takes typed input.</summary>
        public bool isFocused
        {
            get { return m_Focused; }
        }

        /// <summary>
        /// Any mouse button focuses the field here, while TextMeshPro reacts only to the left
        /// button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Activate();
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            Activate();
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            m_Focused = false;
        }

        protected override void OnDisable()
        {
            m_Focused = false;
            base.OnDisable();
        }

        /// <summary>
        /// Focus is set at once here, while TextMeshPro applies the activation on the field's next
        /// update.
        /// </summary>
        private void Activate()
        {
            if (IsActive() && IsInteractable())
            {
                m_Focused = true;
            }
        }
    }
}
