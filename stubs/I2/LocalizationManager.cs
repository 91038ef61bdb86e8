// Stand-in for the I2 Localization runtime (I2.Loc.LocalizationManager): reads the game's plain language files
// (Resources/Localization/<Language>.txt beside the program, lines "Category/term=Text").
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // Folder of the language files; env MMA_LANGUAGES_PATH.
        public static string LanguagesFolder = Environment.GetEnvironmentVariable("MMA_LANGUAGES_PATH")
            ?? Path.Combine(AppContext.BaseDirectory, "Resources", "Localization");

        static readonly Dictionary<string, Dictionary<string, string>> loaded = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Setting the language here only stores the name. I2 Localization's setter also switches
        /// the loaded language and relocalizes what is on screen.
        /// </summary>
        public static string CurrentLanguage { get; set; } = "English";

        // The languages that have a file, by name.
        public static List<string> GetAllLanguages()
        {
            var languages = new List<string>();
            if (Directory.Exists(LanguagesFolder))
                foreach (var file in Directory.GetFiles(LanguagesFolder, "*.txt")) languages.Add(Path.GetFileNameWithoutExtension(file));
            languages.Sort(StringComparer.Ordinal);
            return languages;
        }

        // The term's text in the language (the current one if none is given), or null when the file lacks it.
        public static string GetTermTranslation(string term, string overrideLanguage = null)
        {
            var language = overrideLanguage ?? CurrentLanguage;
            if (!loaded.TryGetValue(language, out var terms))
            {
                terms = new Dictionary<string, string>();
                var file = Path.Combine(LanguagesFolder, language + ".txt");
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0 && !line.StartsWith("#")) terms[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
                    }
                loaded[language] = terms;
            }
            return terms.TryGetValue(term, out var text) ? text : null;
        }
    }
}
