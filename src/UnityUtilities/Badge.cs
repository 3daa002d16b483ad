/*
 * Static facade that forwards service start, badge number display and badge removal straight to
 * AndroidBadge, with no platform check or argument handling of its own.
 */
using UnityEngine;
using UnityUtilities.Android;

namespace UnityUtilities
{
    public class Badge
    {
        public Badge()
        {
        }

        public static void StartService(int interval)
        {
            AndroidBadge.StartService(interval);
        }

        public static void StartService(int hour, int minute, int second)
        {
            AndroidBadge.StartService(hour, minute, second);
        }

        public static void ShowNumber(int number)
        {
            AndroidBadge.ShowNumber(number);
        }

        public static void RemoveNumber()
        {
            AndroidBadge.RemoveNumber();
        }
    }
}
