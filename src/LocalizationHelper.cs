using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The game's language: the I2 language chosen (saved in PlayerPrefs, else I2's own) and its storage code.
/// </summary>
public static class LocalizationHelper
{
    private const string LanguageKey = "Language";

    public static void InitLanguage()
    {
        string language = PlayerPrefs.GetString(LanguageKey, null);
        if (!string.IsNullOrEmpty(language))
        {
            LocalizationManager.CurrentLanguage = language;
        }
    }

    /// <summary>The languages the game has texts for: name → storage code.</summary>
    public static Dictionary<string, string> GetAvailableLanguages()
    {
        return LocalizationManager.GetAllLanguages().ToDictionary(language => language, language => GetStorageLanguage(language, false));
    }

    public static void SetLanguage(string language)
    {
        LocalizationManager.CurrentLanguage = language;
        PlayerPrefs.SetString(LanguageKey, language);
    }

    /// <summary>The language after the current one, the first after the last.</summary>
    public static void SetNextLanguage()
    {
        List<string> languages = LocalizationManager.GetAllLanguages();
        SetLanguage(languages[(languages.IndexOf(LocalizationManager.CurrentLanguage) + 1) % languages.Count]);
    }

    public static string GetCurrentStorageLanguage(bool upperCase = false)
    {
        return GetStorageLanguage(LocalizationManager.CurrentLanguage, upperCase);
    }

    /// <summary>The two-letter code of an I2 language name ("English" → "en").</summary>
    public static string GetStorageLanguage(string language, bool upperCase)
    {
        CultureInfo culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures).FirstOrDefault(c => c.EnglishName == language);
        string code = culture == null ? "en" : culture.TwoLetterISOLanguageName;
        return upperCase ? code.ToUpperInvariant() : code;
    }
}
