/*
 * Extension methods used as small helpers: creating and parenting GameObjects with a reset local
 * transform, toggling active state down a whole hierarchy, reading six-digit hex strings into
 * Colors, appending lines to a text file, converting DateTime to seconds since the Unix epoch,
 * multiplying vectors per component, and splitting or joining separator-delimited string lists.
 * The methods share no state except the fixed epoch value and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Util
{
	public static class Extension
	{
	    /// <summary>
	    /// Builds a fresh GameObject, tagged "Game", under the parent with zeroed local position
	    /// and rotation and unit scale; an empty layer string copies the parent's layer, and any
	    /// other string is looked up by name.
	    /// </summary>
	    public static GameObject AddGo(this GameObject parent, string name = "Go",string layer = "")
        {
            GameObject go = new GameObject();
            go.layer = layer.Length>0?LayerMask.NameToLayer(layer):parent.layer;
            go.name = name;
            go.tag = "Game";
            go.transform.parent = parent.transform;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            return go;
        }        

        /// <summary>
        /// Reparents an existing object like the overload above, but leaves its local rotation as
        /// it was.
        /// </summary>
        public static GameObject AddGo(this GameObject parent, GameObject go, string name = "Go", string layer = "")
        {
            go.layer = layer.Length > 0 ? LayerMask.NameToLayer(layer) : parent.layer;
            go.name = name;
            go.tag = "Game";
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            return go;
        }

        public static void SetActiveForAllChildren(this GameObject go, bool state)
        {
            DeactivateChildren(go, state);
        }
        /// <summary>
        /// Sets the object first, then recurses depth-first into every child, so the whole subtree
        /// ends with the same state.
        /// </summary>
        static void DeactivateChildren(GameObject go, bool state)
        {
            go.SetActive(state);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Transform child = go.transform.GetChild(i);
                DeactivateChildren(child.gameObject, state);
            }
        }

        /// <summary>
        /// Reads the first six characters as hex pairs for red, green and blue, each divided by
        /// 255: "FF8000" gives (1, about 0.502, 0) with alpha 1. Characters after the sixth are
        /// ignored; shorter or non-hex input throws.
        /// </summary>
        public static Color ParseColor(this string txt)
        {
            float r = (float)int.Parse(txt.Substring(0, 2), NumberStyles.HexNumber) / 255;
            float g = (float)int.Parse(txt.Substring(2, 2), NumberStyles.HexNumber) / 255;
            float b = (float)int.Parse(txt.Substring(4, 2), NumberStyles.HexNumber) / 255;

            return new Color(r, g, b, 1f);
        }
        public static Color ParseColor(this string txt, float a)
        {
            float r = (float)int.Parse(txt.Substring(0, 2), NumberStyles.HexNumber) / 255;
            float g = (float)int.Parse(txt.Substring(2, 2), NumberStyles.HexNumber) / 255;
            float b = (float)int.Parse(txt.Substring(4, 2), NumberStyles.HexNumber) / 255;

            return new Color(r, g, b, a);
        }

        public static void CreateFile(string path, string name, string info)
        {
            StreamWriter sw;
            // Joins folder and file name with a double slash; a missing file is created, and an
            // existing one gets the line appended.
            FileInfo fi = new FileInfo(path + "//" + name);
            if (!fi.Exists)
            {
                sw = File.CreateText(path + "//" + name);
            }
            else //if file already exists, open file
            {
                sw = fi.AppendText();
            }
            sw.WriteLine(info);
            sw.Close();
            sw.Dispose();
        }
        static readonly DateTime BaseTime = new DateTime(1970, 1, 1);

        /// <summary>
        /// The difference ignores DateTime.Kind, so d is counted as given, with no time-zone
        /// conversion; fractional seconds are kept.
        /// </summary>
        public static double ToUnixTimestamp(this DateTime d)
        {
            return (d - BaseTime).TotalSeconds;
        }

        public static Vector2 Vector2Multiply(this Vector2 res, Vector2 des)
        {
            return new Vector2(res.x * des.x, res.y * des.y);
        }

        /// <summary>
        /// Returns the parts as strings; empty parts are kept, so "a__b" gives "a", "", "b", while
        /// null or empty input gives an empty list.
        /// </summary>
        public static List<string> ToListInt(this string src, char split = '_')
        {
            List<string> lstInt = new List<string>();
            if (string.IsNullOrEmpty(src))
            {
                return lstInt;
            }
            string[] srcInt = src.Split(split);
            for (int i = 0; i < srcInt.Length; i++)
            {
                lstInt.Add(srcInt[i]);
            }
            return lstInt;
        }

        public static string ListIntToString(this List<string> source, string split = "_")
        {
            string result = string.Empty;
            if(source != null && source.Count > 0)
            {
                for (int i = 0; i < source.Count; i++)
                {
                    result += source[i] + split;
                }
                // Drops the trailing separator: "a", "b" gives "a_b", and a null or empty list gives
                // an empty string.
                result = result.Substring(0, result.Length - split.Length);
            }
            return result;
        }
    }
}
