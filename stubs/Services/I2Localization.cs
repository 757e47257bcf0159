// Stand-in for the I2 Localization plug-in (I2.Loc): terms come from Resources/I2Languages.csv,
// one row a term and one column a language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static List<LanguageSource> Sources = new List<LanguageSource>();

        // Filled from the terms file on first use.
        private static List<string> languages;
        private static Dictionary<string, List<string>> translations;
        private static string currentLanguage;

        public static string CurrentLanguage
        {
            get
            {
                LoadTerms();
                return currentLanguage;
            }
            set
            {
                LoadTerms();
                if (!languages.Contains(value) || value == currentLanguage)
                    return;
                currentLanguage = value;
                foreach (Localize localize in Object.FindObjectsOfType<Localize>())
                    localize.OnLocalize();
            }
        }

        // None of the shipped languages is written right to left.
        public static bool IsRight2Left
        {
            get { return false; }
        }

        public static void UpdateSources()
        {
            LoadTerms();
        }

        public static List<string> GetAllLanguages()
        {
            LoadTerms();
            return new List<string>(languages);
        }

        public static bool HasLanguage(string language)
        {
            LoadTerms();
            return languages.Contains(language);
        }

        /// <summary>
        /// The term's text in the current language, or null for an unknown term.
        /// </summary>
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreNumbers = false)
        {
            LoadTerms();
            List<string> row;
            if (Term == null || !translations.TryGetValue(Term, out row))
                return null;
            int column = languages.IndexOf(currentLanguage);
            if (column < 0 || column >= row.Count)
                return null;
            return row[column];
        }

        /// <summary>
        /// Reads the terms file once. The current language starts as the system language when
        /// the file has it, else as the file's first language.
        /// </summary>
        private static void LoadTerms()
        {
            if (languages != null)
                return;
            languages = new List<string>();
            translations = new Dictionary<string, List<string>>();
            currentLanguage = string.Empty;

            TextAsset asset = Resources.Load<TextAsset>("I2Languages");
            if (asset == null)
            {
                Debug.LogError("I2 Localization: Resources/I2Languages not found");
                return;
            }
            List<List<string>> records = ParseCsv(asset.text.TrimStart('\uFEFF'));
            if (records.Count == 0)
                return;
            languages = records[0].GetRange(1, records[0].Count - 1);
            for (int i = 1; i < records.Count; i++)
            {
                List<string> record = records[i];
                if (record[0].Length > 0)
                    translations[record[0]] = record.GetRange(1, record.Count - 1);
            }

            string system = Application.systemLanguage.ToString();
            if (languages.Contains(system))
                currentLanguage = system;
            else if (languages.Count > 0)
                currentLanguage = languages[0];
        }

        /// <summary>
        /// Splits CSV text into records of fields. A field may be double-quoted (RFC 4180), and
        /// then hold commas, line breaks and doubled quotes.
        /// </summary>
        private static List<List<string>> ParseCsv(string text)
        {
            var records = new List<List<string>>();
            var record = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                        field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                        quoted = false;
                }
                else if (c == '"' && field.Length == 0)
                    quoted = true;
                else if (c == ',')
                {
                    record.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    record.Add(field.ToString());
                    field.Clear();
                    records.Add(record);
                    record = new List<string>();
                }
                else
                    field.Append(c);
            }
            if (field.Length > 0 || record.Count > 0)
            {
                record.Add(field.ToString());
                records.Add(record);
            }
            return records;
        }
    }

    /// <summary>
    /// Marks the object that holds the game's terms; the terms themselves come from the file.
    /// </summary>
    public class LanguageSource : MonoBehaviour
    {
        void Awake()
        {
            if (!LocalizationManager.Sources.Contains(this))
                LocalizationManager.Sources.Add(this);
        }

        void OnDestroy()
        {
            LocalizationManager.Sources.Remove(this);
        }
    }

    /// <summary>
    /// Shows the translation of its term in the Text on its own GameObject.
    /// </summary>
    public class Localize : MonoBehaviour
    {
        [SerializeField]
        private string term;

        public string Term
        {
            get { return term; }
            set { SetTerm(value); }
        }

        public void SetTerm(string primary)
        {
            term = primary;
            OnLocalize();
        }

        void OnEnable()
        {
            OnLocalize();
        }

        void Start()
        {
            OnLocalize();
        }

        /// <summary>
        /// An unknown term leaves the text as it was.
        /// </summary>
        internal void OnLocalize()
        {
            Text text = GetComponent<Text>();
            string translation = LocalizationManager.GetTermTranslation(term);
            if (text != null && translation != null)
                text.text = translation;
        }
    }
}
