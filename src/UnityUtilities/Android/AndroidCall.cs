/*
 * Provides thin helpers for calling Java from C# through Unity's Android bridge, and they return
 * default values in the Windows, macOS and Linux editors. Instance calls read a static field from
 * a Java class, by default the current Unity activity, and invoke a method on that object. Static
 * calls invoke the method on the class directly. Every Java class and object handle is created per
 * call and released by using blocks, so nothing is cached between calls.
 */
using UnityEngine;

namespace UnityUtilities.Android
{
    /// <summary>
    /// android 调用
    /// </summary>
    public class AndroidCall
    {
        /// <summary>
        /// 调用java的方法
        /// </summary>
        /// <typeparam name="ReturnType">返回值类型</typeparam>
        /// <param name="className">类名</param>
        /// <param name="objectName">对象名</param>
        /// <param name="methodName">方法名</param>
        /// <param name="args">传入参数</param>
        public static ReturnType JavaCall<ReturnType>(string className, string objectName,  string methodName, params object[] args)
        {
            //在editor下运行不做处理
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor)
            {
                // The editors are short-circuited; every other platform goes on to the Java call.
                // The default is null for reference types and 0 for numbers.
                return default(ReturnType);
            }

            // The class handle and the fetched field value are both released when the method
            // returns, and a fresh lookup is made on every call.
            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(objectName))
                {
                    // A null field logs an error and yields the default value instead of throwing.
                    if (jo == null)
                    {
                        Debug.LogError("获得不到Java对象");
                        return default(ReturnType);
                    }

                    // ReturnType must be a type the Unity bridge can map, such as a primitive, a
                    // string or an AndroidJavaObject; args are passed in order to the Java method.
                    ReturnType result = jo.Call<ReturnType>(methodName, args);

                    return result;
                }
            }
        }

        /// <summary>
        /// 调用java的方法
        /// </summary>
        /// <param name="className">类名</param>
        /// <param name="objectName">对象名</param>
        /// <param name="methodName">方法名</param>
        /// <param name="args">传入参数</param>
        public static void JavaCall(string className, string objectName, string methodName, params object[] args)
        {
            //在editor下运行不做处理
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor)
            {
                return;
            }

            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(objectName))
                {
                    // Same null handling as the generic overload, without a return value.
                    if (jo == null)
                    {
                        Debug.LogError("获得不到Java对象");
                        return;
                    }

                    jo.Call(methodName, args);
                }
            }
        }

        /// <summary>
        /// 调用java的方法-基于当前Activity
        /// </summary>
        /// <typeparam name="ReturnType">返回值类型</typeparam>
        /// <param name="methodName">方法名</param>
        /// <param name="args">传入参数</param>
        public static ReturnType JavaCall<ReturnType>(string methodName, params object[] args)
        {
            // Targets the activity object held in UnityPlayer.currentActivity; for example,
            // JavaCall<string>("getPackageName") reads the package name from it.
            return JavaCall<ReturnType>("com.unity3d.player.UnityPlayer", "currentActivity", methodName, args);
        }

        /// <summary>
        /// 调用java的方法-基于当前Activity
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="args">传入参数</param>
        public static void JavaCall(string methodName, params object[] args)
        {
            // Void counterpart of the activity shortcut above.
            JavaCall("com.unity3d.player.UnityPlayer", "currentActivity", methodName, args);
        }

        /// <summary>
        /// 调用java的方法（静态方法）
        /// </summary>
        /// <typeparam name="ReturnType">返回值类型</typeparam>
        /// <param name="className">类名</param>
        /// <param name="methodName">方法名</param>
        /// <param name="args">传入参数</param>
        public static ReturnType JavaStaticCall<ReturnType>(string className, string methodName, params object[] args)
        {
            //在editor下运行不做处理
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor)
            {
                return default(ReturnType);
            }

            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                // There is no object lookup and no null check here, because the method is called
                // on the class itself; nothing here catches bridge exceptions, so they reach the
                // caller.
                ReturnType result = jc.CallStatic<ReturnType>(methodName, args);

                return result;
            }
        }

        /// <summary>
        /// 调用java的方法（静态方法）
        /// </summary>
        /// <param name="className">类名</param>
        /// <param name="methodName">方法名</param>
        /// <param name="args">传入参数</param>
        public static void JavaStaticCall(string className, string methodName, params object[] args)
        {
            //在editor下运行不做处理
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor)
            {
                return;
            }

            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                // Void static variant, which also lets bridge exceptions through to the caller.
                jc.CallStatic(methodName, args);
            }
        }
    }
}
