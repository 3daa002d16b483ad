using UnityEngine;
using UnityEngine.UI;

namespace Language
{
    /// <summary>
    /// Shows the text of a key from the language tables on this object's Text, again whenever the
    /// language changes.
    /// </summary>
    public class LanguageText : MonoBehaviour
    {
        public string File = "UI";
        public string Key;
        public object[] param;

        void Start()
        {
            if (!string.IsNullOrEmpty(Key))
            {
                SetText(File, Key, string.Empty, param);
            }
        }

        public void SetText(string file, string key, string defaultValue, params object[] args)
        {
            File = file;
            Key = key;
            param = args;
            var text = GetComponent<Text>();
            if (text != null)
            {
                text.text = LanguageService.Instance.GetFromFile(file, key, defaultValue, args);
            }
        }
    }
}
