/*
 * Answers device, app and store queries through a Java helper object on Android, with fixed
 * fallback values elsewhere. Each Android call first goes through initContext, which on first
 * success caches the activity and the Java singleton after handing it that activity, and later
 * calls reuse the cache. Off Android, or when setup fails, getters return placeholders such as
 * Unknown or 1.0.0.0. Action methods then either do nothing or fall back to opening a URL.
 */
using System;
using UnityEngine;

namespace UnityUtilities.Android
{
	public class AndroidPackageManager
    {
		private static AndroidJavaObject _androidPackageManager = null;
		private static AndroidJavaObject _activityContext = null;

        public AndroidPackageManager() {}

		public static string GetPackageName()
		{
			return initContext()? _androidPackageManager.Call<string>("packageName") : "Unknown";
		}
		public static string GetAppVersion()
		{
			return initContext()? _androidPackageManager.Call<string>("appVersion") : "1.0.0.0";
		}

		public static string GetCountry()
		{
			return initContext()? _androidPackageManager.Call<string>("getCountry") : "unknown";
		}

		public static string GetLanguage()
		{
			return initContext()? _androidPackageManager.Call<string>("getLanguage") : "unknown";
		}

		public static string GetAndroidOSVersion()
		{
			return initContext()? _androidPackageManager.Call<string>("getAndroidOSVersion") : "unknown";
		}

		public static string GetPhoneInfo()
		{
			// Joins four Java values with hyphens, so OS version 11, model M1, id D and software
			// version 2 give 11-M1-D-2.
			return initContext()? string.Format ("{0}-{1}-{2}-{3}", _androidPackageManager.Call<string>("getAndroidOSVersion"),
				                                                    _androidPackageManager.Call<string>("getAndroidOSModel"),
				                                                    _androidPackageManager.Call<string>("getDeviceId"),
				                                                    _androidPackageManager.Call<string>("getDeviceSoftwareVersion")) : "unknown";
		}

		public static bool CheckAmazonHandheld()
		{
			// Runs on any platform without the Java helper; the lowercased model is matched as a
			// plain substring, so any model name containing kf counts.
			return SystemInfo.deviceModel.ToLower().Contains("kf") || SystemInfo.deviceModel.ToLower().Contains("kindle fire");
		}
		public static string GetResolution()
		{
			return initContext()? _androidPackageManager.Call<string>("getResolution") : "unknown";
		}

		public static void RateUs()
		{
			// On Android the Java side handles the review. On other platforms the store page of the
			// app's own identifier is opened instead.
			if(Application.platform == RuntimePlatform.Android) {
				if(initContext()) {
					_androidPackageManager.Call("Review");
				}
			} else {
				Application.OpenURL("market://details?id=" + Application.identifier);
			}
		}

		/// <summary>
		/// On Android the Java side builds the mail. On other platforms the subject and body are
		/// escaped into a mailto URL.
		/// </summary>
		public static void ContactUs(string email, string subject, string body)
		{
			if(Application.platform == RuntimePlatform.Android) {
				if(initContext()) {
					_androidPackageManager.Call("Feedback", email, subject, body);
				}
			} else {
				Application.OpenURL("mailto:" + email + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
			}
		}

		/// <summary>
		/// Whether the system lets this app post notifications. Off Android there is no such
		/// switch, so the game's own setting decides.
		/// </summary>
		public static bool CheckSystemNotify()
		{
			return initContext()? _androidPackageManager.Call<bool>("checkSystemNotify") : true;
		}

		public static void OpenNotificationSetting()
		{
			if(initContext()) {
				_androidPackageManager.Call("openNotificationSetting");
			}
		}

		/// <summary>
		/// Returns true at once only after _androidPackageManager has been assigned; until then
		/// every call repeats the setup.
		/// </summary>
		private static bool initContext()
		{
			if(Application.platform != RuntimePlatform.Android) {
				return false;
			}
			if(_androidPackageManager != null) {
				return true;
			}
			// The activity is fetched before the Java helper is created because setContext needs
			// it.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				_activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}

			if(_activityContext == null) {
				Debugger.Error("Current activity not found.");
				return false;
			}

			try {
				using (AndroidJavaClass jcAndroidPackageManager = new AndroidJavaClass("com.unityutilites.AndroidPackageManager")) {
					// The object returned by the Java static instance method is kept in a static
					// field and reused by every later call.
					_androidPackageManager = jcAndroidPackageManager.CallStatic <AndroidJavaObject> ("instance");
					_androidPackageManager.Call("setContext", _activityContext);
					return true;
				}
			}
			catch (UnityException e)
			{
				Debugger.Error (e.Message);
				return false;
			}
		}
	}
}
