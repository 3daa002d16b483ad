/*
 * Converts solver step lists to and from a compact string and stores or loads those strings per
 * deal. CreateSolutionString writes each StepAction as five '_'-separated fields joined by '|',
 * and CreateSolutionActionList parses that format back. SaveLocalSolution writes a file under the
 * project's Resources/Data folder, while LoadLocalSolution reads a TextAsset through
 * Resources.Load from a Data/Solution folder.
 */
namespace Assets.Scripts.Data
{
    using Assets.Scripts.Component.Element;
    using System;
    using System.IO;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityUtilities;

    public class ServerHelper
    {
        public ServerHelper() { }

        public void UploadGameSolution(string dealNo, string solutionString)
        {
        }

        public void SaveLocalSolution(bool isThree, string dealNo, string solutionString)
        {
            // Picks folder 3 or 1 by isThree; the folder must already exist, since File.CreateText
            // does not create directories.
            string path = Application.dataPath + "/Resources/Data/" + (isThree ? "3/" : "1/") + dealNo;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            StreamWriter sw = File.CreateText(path);
            sw.WriteLine(solutionString);
            sw.Close();
            sw.Dispose();
        }

        public static string LoadLocalSolution(bool isThree, string dealNo)
        {
            // Resources.Load paths are relative to a Resources folder and carry no file extension;
            // a missing asset yields an empty string rather than null.
            string path = string.Format("Data/Solution{0}/{1}", isThree ? "3" : "1", dealNo);
            Debug.Log("path: " + path);
            TextAsset textAsset = Resources.Load<TextAsset>(path);
            string solutionString = string.Empty;
            if (textAsset != null)
            {
                solutionString = textAsset.text;
            }
            Debug.Log(solutionString);
            return solutionString;
        }

        /// <summary>
        /// Example: IsResetWashedList false, From 2, To 5, PreCardIsBack true, CardCount 1 gives
        /// "0_2_5_1_1". Steps are joined by '|' with the trailing one trimmed, and an empty list
        /// gives an empty string.
        /// </summary>
        public static string CreateSolutionString(List<StepAction> actionList)
        {
            string solutionString = string.Empty;
            for (int i = 0; i < actionList.Count; i++)
            {
                solutionString += string.Format("{0}_{1}_{2}_{3}_{4}|", actionList[i].IsResetWashedList ? "1" : "0"
                    , actionList[i].From, actionList[i].To, actionList[i].PreCardIsBack ? "1" : "0", actionList[i].CardCount);
            }
            if (solutionString.Length > 0)
            {
                solutionString = solutionString.Substring(0, solutionString.Length - 1);
            }
            return solutionString;
        }

        /// <summary>
        /// Inverse of CreateSolutionString: null or empty input yields an empty list, and an entry
        /// with fewer than five fields or a non-numeric number throws.
        /// </summary>
        public static List<StepAction> CreateSolutionActionList(string solutionString)
        {
            List<StepAction> solutionActionList = new List<StepAction>();
            if (!string.IsNullOrEmpty(solutionString))
            {
                string[] solutions = solutionString.Split('|');
                for (int i = 0; i < solutions.Length; i++)
                {
                    string[] actions = solutions[i].Split('_');
                    StepAction action = new StepAction();
                    action.IsResetWashedList = actions[0] == "1";
                    action.From = int.Parse(actions[1]);
                    action.To = int.Parse(actions[2]);
                    action.PreCardIsBack = actions[3] == "1";
                    action.CardCount = int.Parse(actions[4]);
                    solutionActionList.Add(action);
                }
            }
            Debug.Log("Resolve Success >>> Action Num: " + solutionActionList.Count);
            return solutionActionList;
        }
    }
}
