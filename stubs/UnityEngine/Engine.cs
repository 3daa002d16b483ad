// Stand-in for the Unity engine's player loop: simulated, deterministic frames of 1/60 s. Calls the
// lifecycle messages by reflection as the engine does (private ones too), runs coroutines, delayed
// Destroy and the tweens, and ends when Application.Quit is called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every simulated frame lasts exactly this long, whatever the wall clock does, unlike
        /// Unity, where frame length follows real time.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        // Above zero while prefabs are read: objects made then are assets, not scene objects.
        internal static int Loading;
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        public static bool QuitRequested { get; internal set; }
        static bool launched;

        internal static void Register(GameObject go) => Scene.Add(go);

        internal static IEnumerable<Component> AllComponents() =>
            Scene.Where(g => !g.destroyed).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                var r = m.Invoke(mb, args);
                if (r is IEnumerator e && (message == "Start" || message == "Awake")) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError(message + " of " + mb.GetType().Name + ": " + Brief(ex.InnerException));
                if (RethrowErrors) throw;
            }
        }

        static string Brief(Exception e) =>
            e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection")).Take(4));

        // Tests set this so that an exception in the game's code fails them instead of being logged.
        public static bool RethrowErrors;

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Send(mb, "OnEnable"); }
        }

        // A hierarchy that became active wakes, one that became inactive is disabled.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var g in go.Tree().ToList())
            {
                if (nowActive && !g.activeInHierarchy) continue;
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive) Wake(mb);
                    else if (mb.enabledCalled) { mb.enabledCalled = false; StopCoroutine(mb, null, null); Send(mb, "OnDisable"); }
                }
            }
        }

        internal static void EnableChanged(MonoBehaviour mb, bool enabled)
        {
            if (enabled) Wake(mb);
            else if (mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable"); }
        }

        /// <summary>Makes a scene object of a prefab's asset tree: it joins the scene and wakes.</summary>
        internal static void Spawn(GameObject root)
        {
            foreach (var g in root.Tree().ToList())
            {
                if (g.inScene) continue;
                g.inScene = true;
                Scene.Add(g);
            }
            if (root.activeInHierarchy) ActiveChanged(root, true);
        }

        /// <summary>
        /// Loads a scene that the host builds in code: its objects are made as a loader makes
        /// them, the empty reference fields are filled with blank objects, then all wake.
        /// </summary>
        public static void LoadScene(Func<IEnumerable<GameObject>> build)
        {
            List<GameObject> roots;
            Loading++;
            try
            {
                roots = build().ToList();
                foreach (var r in roots) Prefabs.FillBlanks(r);
            }
            finally { Loading--; }
            foreach (var r in roots)
                foreach (var g in r.Tree()) { g.inScene = true; Scene.Add(g); }
            foreach (var r in roots) if (r.activeInHierarchy) ActiveChanged(r, true);
        }

        /// <summary>The scene object at a path of names from a root, e.g. "Main/UIParent/Bottom".</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split(new[] { '/' }, 2);
            foreach (var root in Scene.Where(g => !g.destroyed && g.transform.parent == null && g.name == parts[0]).ToList())
            {
                var t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static GameObject[] Roots() => Scene.Where(g => !g.destroyed && g.transform.parent == null).ToArray();

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            pendingDestroy.Add((obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var g in go.Tree().Reverse().ToList())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                    Scene.Remove(g);
                }
                go.transform.parentValue?.children.Remove(go.transform);
                go.transform.parentValue = null;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && c.gameObject.inScene)
            {
                if (mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable"); }
                StopCoroutine(mb, null, null);
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && (co == null && routine == null || c == co || c.root == routine)))
                c.done = true;
        }

        static bool Waiting(Coroutine co, bool endOfFrame)
        {
            switch (co.waitFor)
            {
                case null: return false;
                // No rendering happens here, so end of frame means after LateUpdate, unlike Unity,
                // which resumes these waits once the frame has been rendered.
                case WaitForEndOfFrame _: return !endOfFrame;
                case WaitForSeconds _: return Time.time < co.resumeAt;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup < co.resumeAt;
                case Coroutine inner: return !inner.done;
                case AsyncOperation op: return !op.isDone;
                case CustomYieldInstruction y: return y.keepWaiting;
                default: return false;
            }
        }

        // Runs a coroutine up to its next yield.
        static void Step(Coroutine co)
        {
            co.waitFor = null;
            while (!co.done && co.stack.Count > 0)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogError("Coroutine of " + co.owner.GetType().Name + ": " + Brief(ex));
                    co.done = true;
                    if (RethrowErrors) throw;
                    return;
                }
                if (!more) { co.stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                if (y is WaitForSecondsRealtime r) co.resumeAt = Time.realtimeSinceStartup + r.seconds;
                return;
            }
            co.done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                bool isEnd = co.waitFor is WaitForEndOfFrame;
                if (isEnd != endOfFrame || Waiting(co, endOfFrame)) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static List<MonoBehaviour> Live() =>
            AllComponents().OfType<MonoBehaviour>().Where(m => m.enabled && m.awoken && m.gameObject.activeInHierarchy).ToList();

        /// <summary>Runs one frame: Start, Update, coroutines, tweens, LateUpdate, end of frame.</summary>
        public static void Frame()
        {
            // Unlike Unity's loop, this frame sends no FixedUpdate and runs no physics step.
            Time.Advance();
            foreach (var mb in Live().Where(m => !m.started))
            {
                if (mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            // As on a phone, the app reports itself resumed once it has started.
            if (!launched) { launched = true; Pause(false); }
            foreach (var mb in Live()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, "Update");
            RunCoroutines(false);
            DG.Tweening.DOTween.Update();
            foreach (var mb in Live()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in pendingDestroy.Where(d => d.at <= Time.time).ToList())
            {
                pendingDestroy.Remove(d);
                DestroyNow(d.obj);
            }
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Pause(bool paused)
        {
            foreach (var mb in Live()) Send(mb, "OnApplicationPause", paused);
        }

        public static void Quit()
        {
            foreach (var mb in Live()) Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>Clears the scene and the clock, for a fresh start in the same process (tests).</summary>
        public static void Reset()
        {
            foreach (var g in Scene.ToList()) g.destroyed = true;
            Scene.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            DG.Tweening.DOTween.Clear();
            QuitRequested = false;
            launched = false;
            Time.Reset();
            Screen.current = ScreenOrientation.Portrait;
            PlayerPrefs.Reload();
            Resources.ClearCache();
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public static class Time
    {
        static double unscaled, scaled;
        public static float timeScale = 1;
        public static float time => (float)scaled;
        /// <summary>
        /// Always FrameTime times timeScale (1/60 s at scale 1), unlike Unity, where deltaTime is
        /// the measured length of the last frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        /// <summary>
        /// Grows only as simulated frames pass, by FrameTime each, unlike Unity, where it follows
        /// the real clock even while the game is paused.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaled;
        internal static void Advance() { unscaled += Engine.FrameTime; scaled += Engine.FrameTime * timeScale; }
        internal static void Reset() { unscaled = scaled = 0; timeScale = 1; }
    }
}
