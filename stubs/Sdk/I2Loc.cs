// Stand-in for the rest of the I2 Localization library (I2.Loc), whose pieces are in src/I2/Loc:
// LocalizationManager over one language source read from Resources/I2Languages.csv (a Key column,
// then one column per language headed "Name [code]"), the current language (kept in PlayerPrefs;
// setting it relocalizes and raises OnLocalizeEvent), {[PARAM]} parameters and the Localize component.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }

    public class LanguageSourceData
    {
        internal readonly List<(string name, string code)> languages = new List<(string, string)>();
        internal readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

        /// <summary>
        /// This stub ignores forceUpdate and reads a local file, whereas I2 Localization's
        /// Import_Google downloads the source's linked Google spreadsheet.
        /// </summary>
        public void Import_Google(bool forceUpdate = false)
        {
            languages.Clear();
            terms.Clear();
            var rows = ParseCsv(File.ReadAllText(Path.Combine(Resources.Folder, "I2Languages.csv")));
            foreach (var head in rows[0].Skip(1))
            {
                var m = Regex.Match(head, @"^(.*?)\s*\[(.*)\]$");
                languages.Add(m.Success ? (m.Groups[1].Value, m.Groups[2].Value) : (head, string.Empty));
            }
            foreach (var row in rows.Skip(1).Where(r => r.Count > 0 && r[0].Length > 0))
                terms[row[0]] = row.Skip(1).ToArray();
        }

        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>> { new List<string>() };
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { rows[rows.Count - 1].Add(cell.ToString()); cell.Clear(); }
                else if (c == '\n') { rows[rows.Count - 1].Add(cell.ToString()); cell.Clear(); rows.Add(new List<string>()); }
                else if (c != '\r') cell.Append(c);
            }
            if (cell.Length > 0) rows[rows.Count - 1].Add(cell.ToString());
            return rows;
        }
    }

    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();
        public static event OnLocalizeCallback OnLocalizeEvent;
        public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();
        static readonly List<LanguageSourceData> sources = new List<LanguageSourceData>();
        static string current;
        static bool changeCulture;

        public static List<LanguageSourceData> Sources
        {
            get { if (sources.Count == 0) UpdateSources(); return sources; }
        }

        public static void UpdateSources()
        {
            sources.Clear();
            var source = new LanguageSourceData();
            source.Import_Google();
            sources.Add(source);
        }

        static LanguageSourceData Source { get { return Sources[0]; } }

        public static string CurrentLanguage
        {
            get
            {
                if (current == null) current = PlayerPrefs.GetString("I2 Language", Source.languages[0].name);
                return current;
            }
            set
            {
                if (!HasLanguage(value) || value == CurrentLanguage) return;
                current = value;
                PlayerPrefs.SetString("I2 Language", value);
                if (changeCulture) SetCulture();
                LocalizeAll(true);
            }
        }

        /// <summary>
        /// Always false in this stub, whereas I2 Localization reports true when the current
        /// language is written right to left.
        /// </summary>
        public static bool IsRight2Left { get { return false; } }

        static void SetCulture()
        {
            var code = Source.languages.First(l => l.name == CurrentLanguage).code;
            CultureInfo.CurrentCulture = string.IsNullOrEmpty(code) ? CultureInfo.InvariantCulture : new CultureInfo(code);
        }

        public static void EnableChangingCultureInfo(bool bEnable)
        {
            changeCulture = bEnable;
            if (bEnable) SetCulture();
        }

        public static List<string> GetAllLanguages() { return Source.languages.Select(l => l.name).ToList(); }
        public static bool HasLanguage(string language) { return Source.languages.Any(l => l.name == language); }

        /// <summary>The term in the current language; null when the term or its translation is missing.</summary>
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
        {
            if (Term == null || !Source.terms.TryGetValue(Term, out var row)) return null;
            int index = Source.languages.FindIndex(l => l.name == CurrentLanguage);
            return index < row.Length && row[index].Length > 0 ? row[index] : null;
        }

        /// <summary>Fills each {[NAME]} from the local parameters first, then from the global ones.</summary>
        public static void ApplyLocalizationParams(ref string translation, ILocalizationParamsManager localParams)
        {
            if (translation == null) return;
            translation = Regex.Replace(translation, @"\{\[(.+?)\]\}", m =>
            {
                var value = localParams?.GetParameterValue(m.Groups[1].Value);
                foreach (var manager in ParamManagers)
                    value = value ?? manager.GetParameterValue(m.Groups[1].Value);
                return value ?? m.Value;
            });
        }

        public static void LocalizeAll(bool Force = false)
        {
            foreach (var localize in Object.FindObjectsOfType<Localize>())
                localize.OnLocalize(Force);
            OnLocalizeEvent?.Invoke();
        }
    }

    /// <summary>Puts its term's translation, with parameters filled, into the text beside it.</summary>
    public class Localize : MonoBehaviour
    {
        public string Term;

        void OnEnable() { OnLocalize(); }

        /// <summary>
        /// Force is ignored in this stub and every call reapplies the translation, whereas I2
        /// Localization uses it to relocalize even when nothing has changed.
        /// </summary>
        public void OnLocalize(bool Force = false)
        {
            var translation = LocalizationManager.GetTermTranslation(Term);
            LocalizationManager.ApplyLocalizationParams(ref translation, GetComponent<ILocalizationParamsManager>());
            var tmp = GetComponent<TMPro.TextMeshProUGUI>();
            if (tmp != null) tmp.text = translation;
            var text = GetComponent<UnityEngine.UI.Text>();
            if (text != null) text.text = translation;
        }
    }
}
