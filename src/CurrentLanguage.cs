/*
 * Holds the app-wide current language name, resolved from the system language on first read, and
 * lets callers change it. SetLanguage stores the new name first, then asks every LanguageText and
 * FontHelper it finds to refresh, so their updates see the new value.
 */
using System;
using Language;
using UnityEngine;
using Style;
using Object = UnityEngine.Object;

public class CurrentLanguage
{
    /// <summary>
    /// Empty means unresolved; the Language getter fills it on first read.
    /// </summary>
    static string language = String.Empty;

    public static string Language
    {
        get
        {
            // Setting an empty string through SetLanguage makes the next read fall back to the
            // system language again.
            if (String.IsNullOrEmpty(language))
            {
                language = Application.systemLanguage.ToString();
                // Only the first read maps a Chinese system language, so a language set later stays.
                if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    language = "Chinese";
                else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                    language = "Traditional";
            }
            return language;
        }
    }

    public static void SetLanguage(string value)
    {
        language = value;
        // FindObjectsOfType finds only active loaded objects, so inactive ones keep their old
        // text.
        LanguageText[] languageTexts = Object.FindObjectsOfType<LanguageText>();
        if (languageTexts == null)
            return;
        for (int i = 0; i < languageTexts.Length; i++)
        {
            languageTexts[i].SetText(languageTexts[i].File, languageTexts[i].Key, String.Empty, languageTexts[i].param);
        }
        FontHelper[] fontHelpers = Object.FindObjectsOfType<FontHelper>();
        if (fontHelpers == null)
            return;
        // FontHelper.Refresh reads Language, which already holds the new value assigned above.
        for (int i = 0; i < fontHelpers.Length; i++)
        {
            fontHelpers[i].Refresh();
        }
    }
}
