using UnityEngine;
using System.Collections.Generic;
using TMPro;

[AddComponentMenu("UI/TextMeshPro - Localizer", 10)]
[RequireComponent(typeof(TextMeshProUGUI))]
public class LocalizedTextMeshPro : MonoBehaviour, ILocalizable {

    // optional replacements for the placeholders {a} to {e}
    [SerializeField] List<string> m_replacementStrings = null;
    bool hasReplacements;
    TextMeshProUGUI textComponent;

    // localization key
    [Tooltip("No manual change should be required here. Selecting a value from the drop down menu will update this string!")]
    [SerializeField] string m_locaKeyString = string.Empty;

    void Start() {
        // Replacements filled in the inspector apply from the start.
        hasReplacements = m_replacementStrings != null && m_replacementStrings.Count > 0;
        SetLocaKey(m_locaKeyString);

        if (Application.isPlaying) {
            EventBus.AddListener(GameEvent.LanguageChanged, this.RefreshText);
        }
    }

    void OnDestroy() {
        if (Application.isPlaying) {
            EventBus.RemoveListener(GameEvent.LanguageChanged, this.RefreshText);
        }
    }

    public void SetLocaKey(string key) {
        m_locaKeyString = key;
        RefreshText();
    }

    public string GetLocaKey() {
        return m_locaKeyString;
    }

    // pass argument to formatted localization string
    public void SetReplacement(int index, string replacement) {
        // Pads the list with nulls up to the index. Null and empty entries are skipped in
        // ApplyReplacements, so their placeholders remain visible. A null list throws here.
        while (index >= m_replacementStrings.Count) {
            m_replacementStrings.Add(null);
        }
        m_replacementStrings[index] = replacement;

        // Start sets this flag too, for entries filled in the inspector.
        hasReplacements = m_replacementStrings.Count > 0;
        RefreshText();
    }

    // get string for current language and display in UI
    public void RefreshText() {

        // Looked up lazily because SetLocaKey can run before Start.
        if (textComponent == null) {
            textComponent = this.GetComponent<TextMeshProUGUI>();
        }

        string text = LocalizationManager.Localize(m_locaKeyString);

        ApplyReplacements(ref text);

        textComponent.text = text;
    }

    void ApplyReplacements(ref string text) {

        // replace each placeholder that has a replacement string set
        if (hasReplacements) {
            int count = m_replacementStrings.Count;

            for (int i = 0; i < count; i++) {
                if (string.IsNullOrEmpty(m_replacementStrings[i]) == false) {
                    // Replacements are applied in index order, so a replacement that contains a
                    // later placeholder gets substituted too.
                    text = text.Replace(GetPlaceholder(i), m_replacementStrings[i]);
                }
            }
        }
    }

    string GetPlaceholder(int index) {
        switch (index) {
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
        }
        return "{z}";
    }
}
