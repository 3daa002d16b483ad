/*
 * Shows an Android toast through a singleton object of a Java plugin class, which is created on
 * first use and cached with the current activity as its context.
 */
using UnityEngine;

namespace UnityUtilities.Android
{
    public class AndroidNativeToast
    {
        #region Fields

        private static AndroidJavaObject _androidNativeToast;
        private static AndroidJavaObject _activityContext;

        #endregion

        #region Public Methods

        public static void Show(string message)
        {
            if (_androidNativeToast == null)
            {
                using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    _activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }

                if (_activityContext == null)
                {
                    Debugger.Error("Current activity not found.");
                    return;
                }

                try
                {
                    using (var pluginClass = new AndroidJavaClass("com.unityutilites.AndroidNativeToast"))
                    {
                        _androidNativeToast = pluginClass.CallStatic<AndroidJavaObject>("instance");
                        _androidNativeToast.Call("setContext", _activityContext);
                    }
                }
                catch (UnityException ex)
                {
                    Debugger.Error(ex.Message);
                }
            }

            // Setup failed, so the message is dropped, and the next call tries the setup again.
            if (_androidNativeToast == null)
            {
                return;
            }

            // The show call is posted to the activity's UI thread instead of being made on Unity's
            // calling thread.
            _activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                _androidNativeToast.Call("show", message);
            }));
        }

        #endregion
    }
}
