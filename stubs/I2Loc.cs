/*
 * Stand-in for I2 Localization (I2.Loc): language sources read from tab-separated sheets, the
 * current language, and translation of terms. The first source is loaded from the I2Languages
 * text resource. A sheet's first row names the columns: Key, then optional Type and Desc, then
 * one column per language. Only the members the game calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }

    public class LanguageData
    {
        public string Name;
    }

    public class LanguageSourceData
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();
        readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

        public string Import_CSV(string Category, string CSVstring, eSpreadsheetUpdateMode UpdateMode = eSpreadsheetUpdateMode.Replace, char Separator = ',')
        {
            var rows = CSVstring.Replace("\r", "").Split('\n').Where(r => r.Length > 0).Select(r => r.Split(Separator)).ToList();
            if (rows.Count == 0) return "empty sheet";
            if (UpdateMode == eSpreadsheetUpdateMode.Replace)
            {
                mLanguages.Clear();
                terms.Clear();
            }
            var columns = Enumerable.Range(1, rows[0].Length - 1).Where(i => rows[0][i] != "Type" && rows[0][i] != "Desc").ToArray();
            mLanguages.AddRange(columns.Select(i => new LanguageData { Name = rows[0][i] }));
            foreach (var row in rows.Skip(1))
                terms[Category + row[0]] = columns.Select(i => i < row.Length ? row[i] : "").ToArray();
            return "";
        }

        internal string Translate(string term, string language)
        {
            int index = mLanguages.FindIndex(l => l.Name == language);
            return index >= 0 && terms.TryGetValue(term, out var texts) && texts[index] != "" ? texts[index] : null;
        }
    }

    public static class LocalizationReader
    {
        public static string ReadCSVfile(string Path, Encoding encoding) => File.ReadAllText(Path, encoding);
    }

    public static class LocalizationManager
    {
        static List<LanguageSourceData> sources;
        static string currentLanguage;

        public static List<LanguageSourceData> Sources
        {
            get
            {
                if (sources == null)
                {
                    var source = new LanguageSourceData();
                    var sheet = Resources.Load<TextAsset>("I2Languages");
                    if (sheet != null) source.Import_CSV(string.Empty, sheet.text, eSpreadsheetUpdateMode.Replace, '\t');
                    sources = new List<LanguageSourceData> { source };
                }
                return sources;
            }
        }

        /// <summary>Only a language that a source holds can become current; any other name leaves it as it was.</summary>
        public static string CurrentLanguage
        {
            get => currentLanguage ??= Sources.SelectMany(s => s.mLanguages).FirstOrDefault()?.Name ?? "";
            set
            {
                if (Sources.Any(s => s.mLanguages.Any(l => l.Name == value))) currentLanguage = value;
            }
        }

        /// <summary>A term with no text in the current language comes back as the term itself.</summary>
        public static string GetTranslation(string Term) =>
            Sources.Select(s => s.Translate(Term, CurrentLanguage)).FirstOrDefault(t => t != null) ?? Term;

        /// <summary>Would refresh the Localize components; the game has none, its scripts read GetTranslation themselves.</summary>
        public static void LocalizeAll() { }

        internal static void Reset()
        {
            sources = null;
            currentLanguage = null;
        }
    }
}
