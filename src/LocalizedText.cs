/*
 * A UI Text that shows the localized string for an upper-cased key, refreshing it on start, on
 * each key change and, in play mode, whenever the language changes.
 */
using UnityEngine;

[AddComponentMenu("UI/Localized Text", 10)]
public class LocalizedText : UnityEngine.UI.Text, ILocalizable {

    [SerializeField] string m_locaKeyString = string.Empty;

    public void SetLocaKey(string key) {
        m_locaKeyString = key.ToUpper();

        RefreshText();
    }

    protected override void Start() {
        // Runs the serialized key through the upper-casing and fills the text before subscribing.
        SetLocaKey(m_locaKeyString);

        // Guards the subscription because this Start can also run in the editor. OnDestroy removes
        // the listener.
        if (Application.isPlaying) {
            EventBus.AddListener(GameEvent.LanguageChanged, this.RefreshText);
        }

        base.Start();
    }

    protected override void OnDestroy() {
        if (Application.isPlaying) {
            EventBus.RemoveListener(GameEvent.LanguageChanged, this.RefreshText);
        }

        base.OnDestroy();
    }

    public void RefreshText() {
        this.text = LocalizationManager.Localize(m_locaKeyString);
    }
}
