// Not part of the real plug-in: the I2 Localization stand-in's own term store. It reads the CSV
// text asset "LocalizationTerms" from Resources (Assets/Resources/LocalizationTerms.csv): a header
// row "Term,<language>,<language>,..." then one row per term with its text in each language.
// Fields follow the usual CSV rules: quoted fields may hold commas, line breaks and "" for a quote.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    internal sealed class TermTable
    {
        internal const string ResourceName = "LocalizationTerms";

        private static TermTable _current;
        private static TextAsset _currentAsset;
        private static bool _warnedMissing;

        private readonly List<string> _languages = new List<string>();
        private readonly Dictionary<string, string[]> _terms = new Dictionary<string, string[]>();

        /// <summary>
        /// The table of the text asset Resources gives now, parsed again whenever that asset
        /// changes (so a reset of the engine's assets starts a fresh table). Null while the
        /// resource is missing: then every lookup misses and one warning is logged.
        /// </summary>
        internal static TermTable Current
        {
            get
            {
                var asset = Resources.Load<TextAsset>(ResourceName);
                if (asset == null)
                {
                    if (!_warnedMissing)
                    {
                        _warnedMissing = true;
                        Debug.LogWarning("LocalizationManager: term table Resources/" + ResourceName + " not found");
                    }

                    _current = null;
                    _currentAsset = null;
                    return null;
                }

                if (_current == null || !ReferenceEquals(asset, _currentAsset))
                {
                    _current = Parse(asset.text);
                    _currentAsset = asset;
                }

                return _current;
            }
        }

        /// <summary>The language set through LocalizationManager.CurrentLanguage, or null.</summary>
        internal string ChosenLanguage { get; set; }

        internal string FirstLanguage
        {
            get { return _languages.Count > 0 ? _languages[0] : null; }
        }

        /// <summary>
        /// The header's spelling of a language, matched by its words in any order and case, so
        /// "ChineseSimplified" finds "Chinese (Simplified)" or "SimplifiedChinese". Null when absent.
        /// </summary>
        internal string FindLanguage(string name)
        {
            if (name == null)
            {
                return null;
            }

            var wanted = Normalize(name);
            foreach (var language in _languages)
            {
                if (Normalize(language) == wanted)
                {
                    return language;
                }
            }

            return null;
        }

        internal string Translate(string term, string language)
        {
            string[] texts;
            if (!_terms.TryGetValue(term, out texts))
            {
                return null;
            }

            var column = language == null ? -1 : _languages.IndexOf(language);
            return column >= 0 && column < texts.Length ? texts[column] : string.Empty;
        }

        internal static TermTable Parse(string csv)
        {
            var table = new TermTable();
            var rows = ReadRows(csv ?? string.Empty);
            if (rows.Count == 0)
            {
                return table;
            }

            for (var i = 1; i < rows[0].Count; i++)
            {
                table._languages.Add(rows[0][i].Trim());
            }

            for (var r = 1; r < rows.Count; r++)
            {
                var row = rows[r];
                if (row.Count == 0 || row[0].Length == 0)
                {
                    continue;
                }

                var texts = new string[table._languages.Count];
                for (var i = 0; i < texts.Length; i++)
                {
                    texts[i] = i + 1 < row.Count ? row[i + 1] : string.Empty;
                }

                table._terms[row[0]] = texts;
            }

            return table;
        }

        /// <summary>
        /// The name's words, lower-cased and sorted, so "ChineseSimplified", "SimplifiedChinese"
        /// and "Chinese (Simplified)" all give "chinese simplified".
        /// </summary>
        private static string Normalize(string name)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            for (var i = 0; i < name.Length; i++)
            {
                var c = name[i];
                var startsWord = char.IsUpper(c) && i > 0 && char.IsLower(name[i - 1]);
                if (!char.IsLetterOrDigit(c) || startsWord)
                {
                    if (word.Length > 0)
                    {
                        words.Add(word.ToString());
                        word.Length = 0;
                    }
                }

                if (char.IsLetterOrDigit(c))
                {
                    word.Append(char.ToLowerInvariant(c));
                }
            }

            if (word.Length > 0)
            {
                words.Add(word.ToString());
            }

            words.Sort(string.CompareOrdinal);
            return string.Join(" ", words);
        }

        private static List<List<string>> ReadRows(string csv)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            var pos = csv.Length > 0 && csv[0] == '\uFEFF' ? 1 : 0;

            while (pos < csv.Length)
            {
                var c = csv[pos++];
                if (quoted)
                {
                    if (c == '"' && pos < csv.Length && csv[pos] == '"')
                    {
                        field.Append('"');
                        pos++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Length = 0;
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && pos < csv.Length && csv[pos] == '\n')
                    {
                        pos++;
                    }

                    row.Add(field.ToString());
                    field.Length = 0;
                    rows.Add(row);
                    row = new List<string>();
                }
                else
                {
                    field.Append(c);
                }
            }

            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }

            return rows;
        }
    }
}
