using System;
using System.Collections.Generic;
using UnityEngine;

namespace Language
{
    /// <summary>
    /// The game's texts by file and key, read from the language tables in Resources
    /// ("Language/{language}/{file}": one "key=value" a line, "\n" standing for a line break).
    /// </summary>
    public class LanguageService
    {
        private static LanguageService instance;
        private readonly Dictionary<string, Dictionary<string, string>> files = new Dictionary<string, Dictionary<string, string>>();

        public static LanguageService Instance
        {
            get { return instance ?? (instance = new LanguageService()); }
        }

        public LanguageInfo Language
        {
            get { return new LanguageInfo(CurrentLanguage.Language); }
        }

        /// <summary>
        /// The text for the key, else the default, formatted with the arguments.
        /// </summary>
        public string GetFromFile(string file, string key, string defaultValue = "", params object[] args)
        {
            string text;
            if (!Table(file).TryGetValue(key, out text))
            {
                text = defaultValue;
            }
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }

        private Dictionary<string, string> Table(string file)
        {
            var path = string.Format("Language/{0}/{1}", Language.Name, file);
            Dictionary<string, string> table;
            if (files.TryGetValue(path, out table))
            {
                return table;
            }

            table = new Dictionary<string, string>();
            var asset = Resources.Load<TextAsset>(path) ?? Resources.Load<TextAsset>("Language/English/" + file);
            if (asset != null)
            {
                foreach (var line in asset.text.Split('\n'))
                {
                    var index = line.IndexOf('=');
                    if (index > 0)
                    {
                        table[line.Substring(0, index).Trim()] = line.Substring(index + 1).TrimEnd('\r').Replace("\\n", "\n");
                    }
                }
            }
            files[path] = table;
            return table;
        }
    }
}
