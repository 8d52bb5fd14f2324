// Stand-in for UnityEngine.UI (package): Selectable, ColorBlock, Button, Toggle and Slider. They keep
// their interactable state, colours and values; Toggle and Slider raise onValueChanged when their value
// changes, and Button/Toggle react to a click delivered by the stand-in call UIInput.Click. A move from the
// input module selects the nearest selectable in its direction (Unity's automatic navigation, with UI
// positions taken as the sum of the local and anchored positions up the parents); a submit clicks a Button.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        [SerializeField] private Color m_NormalColor;
        [SerializeField] private Color m_HighlightedColor;
        [SerializeField] private Color m_PressedColor;
        [SerializeField] private float m_ColorMultiplier;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
        public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
        public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }
    }

    public class Selectable : UIBehaviour, IMoveHandler
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;
        [SerializeField] private ColorBlock m_Colors;

        public bool interactable
        {
            get { return m_Interactable; }
            // Only stores the flag. Unity's setter also clears the event system's selection when
            // this object is selected and becomes non-interactable, which this stub does not.
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        /// <summary>
        /// Interactable, and no CanvasGroup on this object or above it blocks interaction.
        /// </summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                    {
                        continue;
                    }
                    if (!group.interactable)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        /// <summary>Makes this object the current selection of the event system.</summary>
        public virtual void Select()
        {
            EventSystem system = EventSystem.current;
            if (system == null || system.alreadySelecting)
            {
                return;
            }
            system.SetSelectedGameObject(gameObject);
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            Vector3 dir;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: dir = Vector3.left; break;
                case MoveDirection.Right: dir = Vector3.right; break;
                case MoveDirection.Up: dir = Vector3.up; break;
                case MoveDirection.Down: dir = Vector3.down; break;
                default: return;
            }
            Selectable next = FindSelectable(dir);
            if (next != null && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(next.gameObject, eventData);
            }
        }

        /// <summary>The active, interactable selectable that scores best in the direction (dot / squared distance).</summary>
        public Selectable FindSelectable(Vector3 dir)
        {
            Vector3 from = UIPosition(transform);
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            foreach (Selectable candidate in FindObjectsOfType<Selectable>())
            {
                if (candidate == this || !candidate.isActiveAndEnabled || !candidate.IsInteractable())
                {
                    continue;
                }
                Vector3 v = UIPosition(candidate.transform) - from;
                float dot = Vector3.Dot(dir, v);
                if (dot <= 0f)
                {
                    continue;
                }
                float score = dot / v.sqrMagnitude;
                if (score > bestScore)
                {
                    bestScore = score;
                    best = candidate;
                }
            }
            return best;
        }

        private static Vector3 UIPosition(Transform t)
        {
            Vector3 p = Vector3.zero;
            for (; t != null; t = t.parent)
            {
                p += t.localPosition;
                RectTransform rt = t as RectTransform;
                if (rt != null)
                {
                    p += (Vector3)rt.anchoredPosition;
                }
            }
            return p;
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Ignores which pointer button clicked, unlike Unity's Button, which reacts only to
            // the left button.
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting a different value raises onValueChanged.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Ignores which pointer button clicked, unlike Unity's Toggle, which flips only on a
            // left-button click.
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }

    /// <summary>
    /// Keeps Selectable's OnMove, so a move along the slider only changes the selection. Unity's
    /// Slider instead steps its value when no selectable lies in that direction.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;

        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { m_WholeNumbers = value; Set(m_Value); }
        }

        /// <summary>Clamped to minValue..maxValue (rounded with wholeNumbers); a change raises onValueChanged.</summary>
        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            // Orders the bounds before clamping, so min greater than max still gives a value
            // between them. Unity clamps against minValue and maxValue as set, which differs in
            // that case: for min 1, max 0 and input 0.5, this gives 0.5 and Unity gives 1.
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers)
            {
                v = Mathf.Round(v);
            }
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }
}
