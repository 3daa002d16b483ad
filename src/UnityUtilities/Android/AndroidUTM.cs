/*
 * Hands the current Android activity to a Java launch-analytics class and copies attribution
 * strings from a Java helper into a WWWForm. Each AddUTMFormField overload asks the helper for a
 * string by method name and adds it under formKey only when it is non-empty. The two-name overload
 * falls back to matching a campaign id in a second string.
 */
using UnityEngine;
using System;

namespace UnityUtilities.Android
{
    public class AndroidUTM
    {
        private static string launchAnalytics = "com.unityutilites.analytics.AppLaunchAnalytics";
        private static AndroidJavaObject _activityContext = null;

        /// <summary>
        /// Returns false off Android, when no current activity is found, or when the Java call
        /// raises UnityException.
        /// </summary>
        public static bool SetUtmActivity()
        {
            if (Application.platform != RuntimePlatform.Android)
                return false;

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                _activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            if (_activityContext == null)
            {
                Debugger.Error("Current activity not found.");
                return false;
            }

            try
            {
                using (AndroidJavaClass androidUnityUtilitiesJc = new AndroidJavaClass(launchAnalytics))
                {
                    androidUnityUtilitiesJc.CallStatic("onActivityCreate", _activityContext);
                    return true;
                }
            }
            catch (UnityException e)
            {
                Debugger.Error(e.Message);
                return false;
            }
        }

        public static string AddUTMFormField(ref WWWForm form, string formKey, string methodName)
        {
            var utmStr =  AndroidCall.JavaStaticCall<string>("com.unityutilites.analytics.AnalyticsHelper", methodName);
            if (!string.IsNullOrEmpty(utmStr))
                form.AddField(formKey, utmStr);
            // The raw string is returned even when null or empty, so callers can tell whether
            // anything was added.
            return utmStr;
        }

        public static string AddUTMFormField(ref WWWForm form, string formKey, string methodName1, string methodName2)
        {
            var utmStr =  AndroidCall.JavaStaticCall<string>("com.unityutilites.analytics.AnalyticsHelper", methodName1);
            if (!string.IsNullOrEmpty(utmStr))
            {
                form.AddField(formKey, utmStr);
                return utmStr;
            }

            // Reached only when the first method gave nothing; this second value is never added as
            // it stands.
            utmStr = AndroidCall.JavaStaticCall<string>("com.unityutilites.analytics.AnalyticsHelper", methodName2);
            if (!string.IsNullOrEmpty(utmStr))
            {
                // Each &-separated part is tested for two substrings anywhere in it, so
                // x=1&campaignid=317040654 matches on its second part and the fixed label is added
                // once.
                string[] strs = utmStr.Split('&');
                for (int i = 0; i < strs.Length; i++)
                {
                    if (strs[i].Contains("campaignid") && strs[i].Contains("317040654"))
                    {
                        form.AddField(formKey, "AdWords");
                        break;
                    }
                }
            }

            return utmStr;
        }
    }
}
