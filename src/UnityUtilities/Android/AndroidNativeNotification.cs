/*
 * Schedules, repeats and cancels Android notifications through a singleton object of a Java plugin
 * class. Each public method first runs initContext. On Android, initContext fetches the current
 * activity, gets the plugin instance and hands it the activity, then caches the instance so later
 * calls skip the setup. Off Android, or when setup fails, the call does nothing.
 */
using UnityEngine;

namespace UnityUtilities.Android
{
    public class AndroidNativeNotification
    {
        #region Constants

        private static string fullClassName = "com.unityutilites.AndroidNativeNotification";
        /// <summary>
        /// Passed to the plugin on every notification call as the activity class name.
        /// </summary>
        private static string unityClass = "com.unity3d.player.UnityPlayerActivity";

        #endregion

        #region Fields

        private static AndroidJavaObject _androidNativeNotification;
        private static AndroidJavaObject _activityContext;

        #endregion

        #region Public Methods

        public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "")
        {
            if (initContext())
            {
                //call plugin
                int color = bgColor.r * 256 * 256 + bgColor.g * 256 + bgColor.b;
                // The color packs RGB into one int and drops alpha, so (255, 128, 0) gives
                // 16711680 + 32768 + 0 = 16744448. Delay is multiplied by 1000, so 5 is sent as
                // 5000, and message fills two argument slots. The argument order must match the
                // Java method's parameters.
                _androidNativeNotification.Call("SetNotification", id, unityClass, delay * 1000, title, message, message,
                    sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "app_icon", color);
            }
        }

        public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "")
        {
            if (initContext())
            {
                //call plugin
                int color = bgColor.r * 256 * 256 + bgColor.g * 256 + bgColor.b;
                // Uses the same packing as SendNotification, with timeout also multiplied by 1000
                // and placed after the two message slots.
                _androidNativeNotification.Call("SetRepeatingNotification", id, unityClass, delay * 1000, title, message, message,
                    timeout * 1000, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "app_icon", color);
            }
        }

        public static void CancelNotification(int id)
        {
            if (initContext())
            {
                //call plugin
                _androidNativeNotification.Call("CancelNotification", id);
            }
        }

        #endregion

        #region Private Methods

        private static bool initContext()
        {
            // only works on android
            if (Application.platform != RuntimePlatform.Android)
            {
                return false;
            }

            // Cached after the first success, so the activity is fetched only once; a failed setup
            // leaves this null, and the next call retries it.
            if (_androidNativeNotification != null)
            {
                return true;
            }

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                _activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            if (_activityContext == null)
            {
                Debug.Log("Current activity not found.");
                return false;
            }

            try
            {
                using (var pluginClass = new AndroidJavaClass(fullClassName))
                {
                    // The plugin class handle is released after use, but the instance object stays
                    // cached in the static field.
                    _androidNativeNotification = pluginClass.CallStatic<AndroidJavaObject>("instance");
                    _androidNativeNotification.Call("setContext", _activityContext); //set the context for native plugin
                    return true;
                }
            }
            catch (UnityException ex)
            {
                Debug.Log(ex.Message);
                return false;
            }
        }

        #endregion
    }
}
