// Stand-in for the Unity engine's built-in components and the Android bridge: plain headless
// versions that keep what the game sets. AndroidJavaClass/AndroidJavaObject stand for the device:
// calls do nothing and return the default value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera mainCamera;
        public static Camera main => mainCamera ? mainCamera : mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public class CanvasRenderer : Component { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { }
    }

    public class BoxCollider : Component
    {
        public Vector3 size;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public bool IsName(string name) => name == state;
    }

    public class Animator : Behaviour
    {
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = "", normalizedTime = 1 };
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Nothing<ReturnType>();
        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Nothing<ReturnType>();
        public FieldType GetStatic<FieldType>(string fieldName) => Nothing<FieldType>();
        public void Dispose() { }

        // A Java object asked for is another that does nothing; any other value is the default.
        static T Nothing<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { }
    }
}
