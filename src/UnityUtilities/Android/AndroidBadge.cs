/*
 * Starts a badge service in a Java plugin class and sets or clears the number on the app icon
 * through it. The plugin class is looked up only on the first start attempt that reaches it, and
 * it is kept in a static field. Both StartService overloads skip all work once that field is set,
 * and ShowNumber and RemoveNumber do nothing until then.
 */
using System;
using UnityEngine;
using UnityUtilities.Models;

namespace UnityUtilities.Android
{
    public class AndroidBadge
    {
        #region Fields

        /// <summary>
        /// Set on the first start attempt that reaches the plugin class, and it also serves as the
        /// started flag.
        /// </summary>
        private static AndroidJavaObject _androidBadgeMainClass;
        private static AndroidJavaObject _activityContext;

        #endregion

        #region Public Methods

        /// <summary>
        /// 从现在开始指定的时间段内，启动推送小红点服务
        /// </summary>
        /// <param name="interval">推送时间间隔，单位：豪秒</param>
        public static void StartService(int interval)
        {
            if (_androidBadgeMainClass == null)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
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
                    _androidBadgeMainClass = new AndroidJavaClass("com.unityutilites.badge.Main");
                    // If startService throws here, the class is already cached, so later
                    // StartService calls do not retry.
                    _androidBadgeMainClass.CallStatic("startService", _activityContext, interval);
                }
                catch (Exception e)
                {
                    Debugger.Error(e.Message);
                }
            }
        }

        public static void StartService(int hour, int minute, int second)
        {
            // Only upper bounds are checked; the values are sent as a zero-padded clock string, so
            // 9, 5, 0 becomes "09:05:00".
            if (hour > 23)
            {
                throw new ArgumentOutOfRangeException("hour");
            }
            if (minute > 59)
            {
                throw new ArgumentOutOfRangeException("minute");
            }
            if (second > 59)
            {
                throw new ArgumentOutOfRangeException("second");
            }

            // Same one-time setup as the interval overload; whichever overload runs first wins,
            // and the other then becomes a no-op.
            if (_androidBadgeMainClass == null)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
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
                    _androidBadgeMainClass = new AndroidJavaClass("com.unityutilites.badge.Main");
                    _androidBadgeMainClass.CallStatic("startService", _activityContext, string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second));
                }
                catch (Exception e)
                {
                    Debugger.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// 为App显示指定数字的红点
        /// </summary>
        /// <param name="number"></param>
        public static void ShowNumber(int number)
        {
            // Silently ignored until a StartService call has cached the plugin class.
            if (_androidBadgeMainClass == null)
            {
                return;
            }

            _androidBadgeMainClass.CallStatic("showNumber", number);
        }

        /// <summary>
        /// 去掉App本身显示的红点
        /// </summary>
        public static void RemoveNumber()
        {
            if (_androidBadgeMainClass == null)
            {
                return;
            }

            _androidBadgeMainClass.CallStatic("removeNumber");
        }

        #endregion
    }
}
