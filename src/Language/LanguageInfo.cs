/*
 * Names a language, with shared English and Traditional instances whose equality compares only the
 * name.
 */
using UnityEngine;
using Assets.Scripts.Util;

namespace Language
{
    public class LanguageInfo : System.IEquatable<LanguageInfo>
    {
        public static readonly LanguageInfo English = new LanguageInfo("English");
        public string Name;

        public LanguageInfo()
        {
        }

        public LanguageInfo(string name)
        {
            this.Name = name;
        }

        public bool Equals(LanguageInfo other)
        {
            // A null other gives false; names compare with ordinal, case-sensitive string
            // equality.
            return other != null && other.Name == this.Name;
        }

        public static readonly LanguageInfo Traditional = new LanguageInfo("Traditional");
    }
}
