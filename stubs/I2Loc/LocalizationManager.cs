// Stand-in for I2 Localization: the term table from Resources/I2Languages.csv (term, then a column a language), the current language (kept in PlayerPrefs) and its change event.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public delegate void OnLocalizeCallback();

    public static class LocalizationManager
    {
        static List<string> languages;
        static Dictionary<string, List<string>> terms;

        public static event OnLocalizeCallback OnLocalizeEvent;

        // setting it re-localises everything listening; the choice is kept in PlayerPrefs for the next start;
        // a saved language the table lacks is not taken, its first language (English) is
        public static string CurrentLanguage
        {
            get
            {
                if (terms == null) Load();
                string saved = PlayerPrefs.GetString("I2 Language", languages[1]);
                return languages.IndexOf(saved) > 0 ? saved : languages[1];
            }
            set
            {
                PlayerPrefs.SetString("I2 Language", value);
                if (OnLocalizeEvent != null) OnLocalizeEvent();
            }
        }

        // the term itself where the table has no text for it
        public static string GetTermTranslation(string term)
        {
            if (terms == null) Load();
            int column = languages.IndexOf(CurrentLanguage);
            List<string> row;
            if (term != null && column > 0 && terms.TryGetValue(term, out row) && column < row.Count && row[column] != "")
                return row[column];
            return term;
        }

        static void Load()
        {
            List<List<string>> rows = ReadCsv(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv")));
            languages = rows[0];
            terms = new Dictionary<string, List<string>>();
            for (int i = 1; i < rows.Count; i++) terms[rows[i][0]] = rows[i];
        }

        // fields split by commas; a quoted field may hold commas, line breaks and doubled quotes
        static List<List<string>> ReadCsv(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',' || c == '\n')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    if (c == '\n')
                    {
                        rows.Add(row);
                        row = new List<string>();
                    }
                }
                else if (c != '\r') field.Append(c);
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
