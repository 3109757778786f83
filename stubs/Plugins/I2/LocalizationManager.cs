// Stand-in for the I2 Localization plug-in's LocalizationManager: term lookup in the current
// language. Terms come from a CSV table in Resources (see TermTable).
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// Answers term translations for the current language from the term table in Resources. Until
    /// a language is set (and again after the table is reloaded), the current language follows
    /// Application.systemLanguage when the table has a column for it, else the table's first
    /// language.
    /// </summary>
    public static class LocalizationManager
    {
        /// <summary>
        /// The language name as the table's header spells it, e.g. "English". Setting a language
        /// the table lacks logs a warning and keeps the current one.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                var table = TermTable.Current;
                if (table == null)
                {
                    return null;
                }

                return table.ChosenLanguage ?? table.FindLanguage(Application.systemLanguage.ToString()) ?? table.FirstLanguage;
            }
            set
            {
                var table = TermTable.Current;
                var language = table == null ? null : table.FindLanguage(value);
                if (language == null)
                {
                    Debug.LogWarning("LocalizationManager: no language named '" + value + "' in the term table");
                    return;
                }

                table.ChosenLanguage = language;
            }
        }

        /// <summary>
        /// The term's text in the current language. An unknown term gives null; a known term with
        /// no text for the language gives an empty string.
        /// </summary>
        public static string GetTermTranslation(string Term)
        {
            var table = TermTable.Current;
            if (table == null || Term == null)
            {
                return null;
            }

            return table.Translate(Term, CurrentLanguage);
        }
    }
}
