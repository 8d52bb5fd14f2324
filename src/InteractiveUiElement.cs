/*
 * Turns a TextMeshPro label or an image into an input-driven control. An activation comes either
 * from the bus event of its mapped input action or from a Button click. It is gated by
 * SetInteractable and, for elements that require focus, by being the selected object; it then
 * triggers an optional bus event and invokes the activate callbacks. The text comes from a
 * localization key, with {0} replaced by the icon for the action and {a} to {e} replaced by
 * strings passed to SetReplacement. It is rebuilt whenever the language or the icons change.
 */
using Pelnevia.Downhill.UI.IconProvider;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

[ExecuteInEditMode]
[DisallowMultipleComponent]
[AddComponentMenu("UI/Interactive UI Element", 11)]
public class InteractiveUiElement : MonoBehaviour, ILocalizable, ISelectHandler
{
    public void AddActivateListener(System.Action delegateMethod)
    {
        // Each added delegate is wrapped so the event data is marked used after it runs.
        m_delegatesOnActivate.callback.AddListener((eventData) => { delegateMethod(); eventData.Use(); });

        // Only a positive action id gets the bus listener here. The flag makes every later
        // OnEnable register it again.
        if (m_rewiredActionID > 0)
        {
            EventBus.AddListener(InputActionMap.ToEventType(m_rewiredActionID), OnActivateInternal);
            m_activateWasSetByCode = true;
        }
    }

    public void AddSelectListener(System.Action delegateMethod)
    {
        m_delegatesOnSelect.callback.AddListener((eventData) => { delegateMethod(); eventData.Use(); });
        m_selectWasSetByCode = true;
    }

    public bool HasListeners
    {
        get
        {
            // A select bus event counts only for elements that require focus, because only those
            // act on selection.
            bool hasEvents = (m_eventOnActivate > ArrowEventKind.None || (m_requiresFocus && m_eventOnSelect > ArrowEventKind.None));
            if (hasEvents || m_activateWasSetByCode || m_selectWasSetByCode)
            {
                return true;
            }

            // GetPersistentEventCount counts only callbacks set in the inspector, so delegates
            // added at runtime are covered by the two flags above.
            if (m_delegatesOnActivate != null && m_delegatesOnActivate.callback != null && m_delegatesOnActivate.callback.GetPersistentEventCount() > 0)
            {
                return true;
            }

            if (m_requiresFocus && m_delegatesOnSelect != null && m_delegatesOnSelect.callback != null && m_delegatesOnSelect.callback.GetPersistentEventCount() > 0)
                return true;

            return hasEvents;
        }
    }

    public bool IsSelected
    {
        get
        {
            // Always false in edit mode, so focus-requiring elements never activate outside play
            // mode.
            return Application.isPlaying && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.Equals(gameObject);
        }
    }

    public void SetInteractable(bool interactable)
    {
        // Gates only this component's activate and select handling; it does not change the
        // Button's interactable state.
        m_canInvokeEvents = interactable;
    }
    public void SetLocaKey(string locaKey)
    {
        if (m_textComponent == null)
        {
            return;
        }

        // The key is stored in upper case. The icon and the localized text are refreshed before
        // RefreshText, because RefreshText reads both.
        m_locaKeyString = locaKey.ToUpper();
        UpdateIcon();
        GenerateLoca();
        RefreshText();
    }

    public string GetLocaKey()
    {
        return m_locaKeyString;
    }

    public void SetReplacement(int index, string replacement)
    {
        if (m_textComponent == null)
        {
            return;
        }

        // Pads the list with nulls, e.g. index 2 on an empty list adds three entries and then sets
        // the third. RefreshText skips null entries.
        while (index >= m_replacementStrings.Count)
        {
            m_replacementStrings.Add(null);
        }

        m_replacementStrings[index] = replacement;
        m_hasReplacement = m_replacementStrings.Count > 0;
        RefreshText();
    }

    private void Awake()
    {
        if (m_replacementStrings == null)
        {
            m_replacementStrings = new List<string>();
        }

        m_hasReplacement = m_replacementStrings.Count > 0;
        // Without a text component, all text handling (key, replacement and refresh) is skipped.
        m_textComponent = GetComponent<TextMeshProUGUI>();
        m_buttonImage = GetComponent<Image>();
        m_cachedLocalizedText = string.Empty;

        // Elements that need focus always use the submit action, replacing any value set in the
        // inspector.
        if (m_requiresFocus)
        {
            m_rewiredActionID = RewiredConsts.Action.UI_SUBMIT;
        }
    }

    private void Start()
    {
        if (m_textComponent != null)
        {
            SetLocaKey(m_locaKeyString);
        }

        if (Application.isPlaying)
        {
            EventBus.AddListener(GameEvent.LANGUAGE_UPDATED, OnLanguageUpdatedHandler);
            EventBus.AddListener(GameEvent.ICONS_UPDATED, OnIconsUpdatedHandler);
        }

        DefaultButtonIfNeeded();
    }

    private void OnEnable()
    {
        // Awake has already run, so elements that require focus are registered under the submit
        // action here.
        if (m_activateWasSetByCode || (HasListeners && m_rewiredActionID >= 0))
        {
            EventBus.AddListener(InputActionMap.ToEventType(m_rewiredActionID), OnActivateInternal);
        }
    }
    private void OnDisable()
    {
        // Removed without any condition, matching whichever registration OnEnable made.
        EventBus.RemoveListener(InputActionMap.ToEventType(m_rewiredActionID), OnActivateInternal);
    }
    public void OnSelect(BaseEventData eventData)
    {

        if (eventData.selectedObject.gameObject == this.gameObject)
        {
            OnSelectInternal();
        }
        else
        {
            Debug.LogError("If this happens, keep code and remove error. If not... remove error and if check above");
        }
    }

    private void OnActivateInternal()
    {
        if (!m_canInvokeEvents)
        {
            return;
        }

        // Every element that requires focus listens to submit, so this makes only the selected one
        // respond.
        if (m_requiresFocus && !IsSelected)
        {
            return;
        }

        if (m_eventOnActivate != ArrowEventKind.None)
        {
            EventBus.Trigger(m_eventOnActivate);
        }

        // Each activation gets fresh event data, which the listeners added by code also mark used.
        BaseEventData eventData = new BaseEventData(EventSystem.current);
        m_delegatesOnActivate.callback.Invoke(eventData);
        eventData.Use();
    }

    private void OnSelectInternal()
    {
        if (!m_canInvokeEvents)
        {
            return;
        }
        if (!IsSelected)
            return;

        if (m_eventOnSelect != ArrowEventKind.None)
        {
            EventBus.Trigger(m_eventOnSelect);
        }

        BaseEventData eventData = new BaseEventData(EventSystem.current);
        m_delegatesOnSelect.callback.Invoke(eventData);
        eventData.Use();
    }

    private void OnLanguageUpdatedHandler()
    {
        if (m_textComponent != null)
        {
            GenerateLoca();
            RefreshText();
        }
    }

    private void OnIconsUpdatedHandler()
    {
        if (m_textComponent != null)
        {
            UpdateIcon();
            RefreshText();
        }
    }

    private void UpdateIcon()
    {
        // Looks up the icon for the first player's slot and writes the tag and asset into the
        // fields that RefreshText uses.
        RewiredIconProvider.GetActionIcon(m_rewiredActionID, PlayerManager.FirstPlayer.SlotIndex, out m_spriteTag, out m_spriteAsset);
        // Marker strings such as "[?]" count as an icon here and end up in place of {0}.
        m_hasIcon = !string.IsNullOrEmpty(m_spriteTag);
    }

    private void GenerateLoca()
    {
        // If there is no translation (Localize answers "#KEY"), the text already on the component
        // stays as it is.
        m_cachedLocalizedText = LocalizationManager.Localize(m_locaKeyString);
        if (m_cachedLocalizedText == "#" + m_locaKeyString)
        {
            m_cachedLocalizedText = m_textComponent.text;
        }
    }
    private void RefreshText()
    {
        string text = string.Empty;

        // Otherwise the label is cleared. In edit mode IsJoystickActive is true, so the text
        // always shows there.
        if (RewiredIconProvider.IsJoystickActive || HasListeners)
        {
            text = m_cachedLocalizedText;

            if (m_hasIcon)
            {
                m_textComponent.spriteAsset = m_spriteAsset;
                // For example, "Press {0}" with the tag "<sprite=3>" becomes "Press <sprite=3>".
                text = text.Replace("{0}", m_spriteTag);
            }
            if (m_hasReplacement)
            {
                for (int i = 0; i < m_replacementStrings.Count; i++)
                {
                    if (!string.IsNullOrEmpty(m_replacementStrings[i]))
                    {
                        // Indices 5 and above all map to "{z}", so the first non-empty one of them
                        // fills every {z} and the later ones find nothing left to replace.
                        text = text.Replace(GetReplacementTag(i), m_replacementStrings[i]);
                    }
                }
            }
        }

        m_textComponent.text = text;
    }

    private string GetReplacementTag(int index)
    {
        switch (index)
        {
            case 0:
                return "{a}";
            case 1:
                return "{b}";
            case 2:
                return "{c}";
            case 3:
                return "{d}";
            case 4:
                return "{e}";
            default:
                return "{z}";
        }
    }
    private void DefaultButtonIfNeeded()
    {
        if (HasListeners)
        {
            Button button = gameObject.GetComponent<Button>(true);

            if (m_textComponent != null)
            {
                // The label is preferred as the Button's target graphic, and the Image is used
                // only when there is no text component.
                button.targetGraphic = m_textComponent;
            }
            else
            {
                button.targetGraphic = m_buttonImage;
            }
            // Clicks go through the same gate as bus activations, so SetInteractable and the focus
            // rule apply to them too.
            button.onClick.AddListener(OnActivateInternal);

            
        }
    }

    [SerializeField]
    [FormerlySerializedAs("m_event")]
    private ArrowEventKind m_eventOnActivate;

    [SerializeField]
    [FormerlySerializedAs("m_delegates")]
    private EventTrigger.Entry m_delegatesOnActivate;

    [SerializeField]
    private ArrowEventKind m_eventOnSelect;

    [SerializeField]
    private EventTrigger.Entry m_delegatesOnSelect;
    [SerializeField]
    private string m_locaKeyString = string.Empty;

    [SerializeField]
    private int m_currentLocaKeySpriteCount;

    /// <summary>
    /// -1 means no action mapped. Awake forces the submit action for elements that require focus.
    /// </summary>
    [SerializeField]
    private int m_rewiredActionID = -1;

    [SerializeField]
    private List<string> m_replacementStrings;
    [SerializeField]
    private bool m_requiresFocus;

    private bool m_canInvokeEvents = true;
    private string m_cachedLocalizedText;
    private string m_spriteTag;
    private TMP_SpriteAsset m_spriteAsset;
    private Image m_buttonImage;
    private TextMeshProUGUI m_textComponent;

    private bool m_hasIcon;
    private bool m_hasReplacement;
    /// <summary>
    /// These flags are set by AddActivateListener and AddSelectListener so that HasListeners counts
    /// listeners added at runtime.
    /// </summary>
    private bool m_activateWasSetByCode;
    private bool m_selectWasSetByCode;
}
