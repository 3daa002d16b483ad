/*
 * Maps the device's system language to a language-region tag and exposes its parts. Each property
 * looks up Application.systemLanguage in LanguageDict and splits the tag on '-', taking the first
 * part as the language and the second as the region. A language absent from the table gives the
 * fallbacks "xx", "XX" and "xx-XX". For example, French maps to fr-FR, so the language is fr and
 * the region is FR.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentInfo
{

    public static string PackageName
    {
        get { return "com.melrarel.games.solitaire.android"; }
    }

    public static string TwoLetterISORegionName
    {
        get
        {
            // Index 1 of the split is the region part; every tag in the table has exactly one
            // hyphen, so that index always exists.
            return LanguageDict.ContainsKey(Application.systemLanguage) ? LanguageDict[Application.systemLanguage].Split(new char[] { '-' })[1] : "XX";
        }
    }

    public static string TwoLetterISOLanguageName
    {
        get
        {
            return LanguageDict.ContainsKey(Application.systemLanguage) ? LanguageDict[Application.systemLanguage].Split(new char[] { '-' })[0] : "xx";
        }
    }

    public static string LanguageName
    {
        get
        {
            return LanguageDict.ContainsKey(Application.systemLanguage) ? LanguageDict[Application.systemLanguage] : "xx-XX";
        }
    }

    /// <summary>
    /// Tags for each listed SystemLanguage; Unknown maps to the same value as the fallback, so an
    /// unknown language gives xx-XX either way.
    /// </summary>
    static readonly Dictionary<SystemLanguage, string> LanguageDict = new Dictionary<SystemLanguage, string>
        { 
            { SystemLanguage.Afrikaans, "af-ZA" },
            { SystemLanguage.Arabic, "ar-EG" },
            { SystemLanguage.Basque, "eu-ES" },
            { SystemLanguage.Belarusian, "be-BY" },
            { SystemLanguage.Bulgarian, "bg-BG" },
            { SystemLanguage.Catalan, "ca-ES" },
            { SystemLanguage.Chinese, "zh-CN" },
            { SystemLanguage.Czech, "cs-CZ" },
            { SystemLanguage.Danish, "da-DK" },
            { SystemLanguage.Dutch, "nl-NL" },
            { SystemLanguage.English, "en-US" },
            { SystemLanguage.Estonian, "et-EE" },
            { SystemLanguage.Faroese, "fo-FO" },
            { SystemLanguage.Finnish, "fi-FI" },
            { SystemLanguage.French, "fr-FR" },
            { SystemLanguage.German, "de-DE" },
            { SystemLanguage.Greek, "el-GR" },
            { SystemLanguage.Hebrew, "he-IL" },
            { SystemLanguage.Hungarian, "hu-HU" },
            { SystemLanguage.Icelandic, "is-IS" },
            { SystemLanguage.Indonesian, "id-ID" },
            { SystemLanguage.Italian, "it-IT" },
            { SystemLanguage.Japanese, "ja-JP" },
            { SystemLanguage.Korean, "ko-KR" },
            { SystemLanguage.Latvian, "lv-LV" },
            { SystemLanguage.Lithuanian, "lt-LT" },
            { SystemLanguage.Norwegian, "nb-NO" },
            { SystemLanguage.Polish, "pl-PL" },
            { SystemLanguage.Portuguese, "pt-PT" },
            { SystemLanguage.Romanian, "ro-RO" },
            { SystemLanguage.Russian, "ru-RU" },
            { SystemLanguage.SerboCroatian, "un-UN" },
            { SystemLanguage.Slovak, "sk-SK" },
            { SystemLanguage.Slovenian, "sl-SI" },
            { SystemLanguage.Spanish, "es-ES" },
            { SystemLanguage.Swedish, "sv-SE" },
            { SystemLanguage.Thai, "th-TH" },
            { SystemLanguage.Turkish, "tr-TR" },
            { SystemLanguage.Ukrainian, "uk-UA" },
            { SystemLanguage.Vietnamese, "vi-VN" },
            { SystemLanguage.Unknown, "xx-XX" },           
        };
}
