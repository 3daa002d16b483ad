/*
 * Picks the font of the UI Text on the same GameObject from its style and the current language.
 * Title labels get the FZLTCHK_GBK font for Chinese or Traditional and arialbd for any other
 * language; other styles take Res.DefaultFont. Refresh runs once at Start and again from
 * CurrentLanguage.SetLanguage.
 */
using System.Collections.Generic;
using Assets.Scripts.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Style
{
    public class FontHelper : MonoBehaviour
    {
        public TextStyle style;
        private Text label;
        /// <summary>
        /// Shared by every instance and keyed by resource path, so each font loads at most once; a
        /// failed load caches null.
        /// </summary>
        static Dictionary<string, Font> FontDic = new Dictionary<string, Font>();

        // Use this for initialization
        void Start()
        {
            Init();
            Refresh();
        }

        void Init()
        {
            if (label == null)
                label = GetComponent<Text>();
        }

        public void Refresh()
        {
            // SetLanguage can call Refresh before Start has run, so the label is looked up here
            // too.
            Init();
            if (style == TextStyle.Title)
            {
                switch (CurrentLanguage.Language)
                {
                    case "Chinese":
                        if (!FontDic.ContainsKey("Fonts/FZLTCHK_GBK"))
                            FontDic["Fonts/FZLTCHK_GBK"] = Resources.Load<Font>("Fonts/FZLTCHK_GBK");
                        label.font = FontDic["Fonts/FZLTCHK_GBK"];
                        break;
                    // Traditional reuses the same font as Simplified Chinese.
                    case "Traditional":
                        if (!FontDic.ContainsKey("Fonts/FZLTCHK_GBK"))
                            FontDic["Fonts/FZLTCHK_GBK"] = Resources.Load<Font>("Fonts/FZLTCHK_GBK");
                        label.font = FontDic["Fonts/FZLTCHK_GBK"];
                        break;
                    default:
                        if (!FontDic.ContainsKey("Fonts/arialbd"))
                            FontDic["Fonts/arialbd"] = Resources.Load<Font>("Fonts/arialbd");
                        label.font = FontDic["Fonts/arialbd"];
                        break;
                }
            }
            else
            {
                label.font = Res.DefaultFont;
            }
        }
    }
}
