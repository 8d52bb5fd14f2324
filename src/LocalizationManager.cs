/*
 * Loads the strings for the language chosen in settings and looks them up by key. Initialize sets
 * the language to None and then refreshes, so the first refresh loads text unless the settings
 * also hold None. Every settings-game event refreshes again. Loading rebuilds a key-to-text map
 * from the localization table column for that language and turns escaped \n and \t sequences into
 * real line breaks and tabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : Singleton<LocalizationManager>
{
    [Serializable]
    public enum Language
    {
        None = -1,
        en,
        de
    }

    /// <summary>
    /// Static, so the value is shared across instances and readable without the singleton.
    /// </summary>
    private static Language currentLanguage;

    private Dictionary<string, string> entries = new Dictionary<string, string>();

    public static Language CurrentLanguage
    {
        get
        {
            return currentLanguage;
        }
        private set
        {
            currentLanguage = value;
        }
    }

    public static string Localize(string key)
    {
        return Singleton<LocalizationManager>.Instance.Lookup(key);
    }

    protected override void Initialize()
    {
        CurrentLanguage = Language.None;
        EventBus.AddListener(GameEvent.SETTINGS_GAME, RefreshLanguage);
        RefreshLanguage();
    }

    private void RefreshLanguage()
    {
        Language language = SettingsManager.Settings.Data.Game.Language;
        // Reloads and raises LanguageChanged only on a real change, so repeated settings events cost
        // nothing.
        if (CurrentLanguage != language)
        {
            LoadLanguage(language);
            EventBus.Trigger(GameEvent.LanguageChanged);
        }
    }

    private void LoadLanguage(Language language)
    {
        CurrentLanguage = language;
        entries.Clear();
        Google2u.LocalizationTableRow row = null;

        // Rows with a null or empty name are skipped. Each remaining row name becomes a key, so a
        // repeated name makes Dictionary.Add throw.
        for (int i = 0; i < Google2u.LocalizationTable.Instance.rowNames.Length; i++)
        {
            if (String.IsNullOrEmpty(Google2u.LocalizationTable.Instance.rowNames[i]))
            {
                continue;
            }
            row = Google2u.LocalizationTable.Instance.GetRow(Google2u.LocalizationTable.Instance.rowNames[i]);

            switch(CurrentLanguage)
            {
                case Language.en:
                    entries.Add(Google2u.LocalizationTable.Instance.rowNames[i], Unescape(row._en));
                    break;
                case Language.de:
                    entries.Add(Google2u.LocalizationTable.Instance.rowNames[i], Unescape(row._de));
                    break;
                // None reads the table's test column.
                case Language.None:
                    entries.Add(Google2u.LocalizationTable.Instance.rowNames[i], Unescape(row._test));
                    break;
            }
        }
    }

    private string Unescape(string text)
    {
        // Turns the two-character sequences backslash-n and backslash-t into a real newline and
        // tab. Other backslash sequences are left as they are.
        text = text.Replace("\\n", "\n");
        text = text.Replace("\\t", "\t");
        return text;
    }

    private string Lookup(string key)
    {
        // Keys are upper-cased before lookup, so only upper-case row names can match. A missing
        // key comes back marked with a leading #, so "title" gives "#TITLE".
        key = key.ToUpper();
        if (entries.ContainsKey(key))
        {
            return entries[key];
        }
        return "#" + key;
    }
}
