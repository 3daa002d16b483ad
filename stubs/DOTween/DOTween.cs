// Replacement for DOTween (DG.Tweening): tweens run on the engine stand-in's frames, from the start
// value they read when they start to the end value, over the duration with the ease, after the
// delay, with loops, on scaled or unscaled time, and fire OnStart and OnComplete. Only what the game
// calls. A tween whose target is destroyed is killed without completing, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum Ease { Linear = 1, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InOutQuint = 15, InBack = 26, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum PathType { Linear, CatmullRom }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, started, killed;
        internal TweenCallback onStart, onComplete;
        internal Action begin;
        internal Action<float> apply;

        internal void Update(float dt)
        {
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started)
            {
                started = true;
                begin?.Invoke();
                onStart?.Invoke();
            }
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            // Incremental loops restart from the same start value here, as Restart does; DOTween
            // adds the change again on each loop.
            bool back = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
            apply(Evaluate(ease, back ? 1 - t : t));
            if (t < 1) return;
            loopsDone++;
            if (loops < 0 || loopsDone < loops) { elapsed = delay; return; }
            killed = true;
            onComplete?.Invoke();
        }

        /// <summary>
        /// Completes infinite loops too, leaving a Yoyo one at its start; DOTween's Complete has no
        /// effect on infinite loops.
        /// </summary>
        internal void Complete()
        {
            if (killed) return;
            if (!started) { started = true; begin?.Invoke(); onStart?.Invoke(); }
            apply(loopType == LoopType.Yoyo && (loops < 0 || loops % 2 == 0) ? 0 : 1);
            killed = true;
            onComplete?.Invoke();
        }

        internal static float Evaluate(Ease e, float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 5) / 2;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: { var u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.InOutBack:
                    return t < 0.5f ? (2 * t) * (2 * t) * ((s2 + 1) * 2 * t - s2) / 2 : ((2 * t - 2) * (2 * t - 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// The options are ignored here; DOTween's Init applies safe mode, recycling and log
        /// behaviour.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

        internal static Tweener Add(object target, float duration, Action begin, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        /// <summary>Advances every tween by one frame; the engine stand-in calls it each frame.</summary>
        internal static void Update()
        {
            foreach (var t in tweens.ToList())
                if (!t.killed) t.Update(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Clear() => tweens.Clear();

        internal static int Kill(object target, bool complete)
        {
            var hit = tweens.Where(t => !t.killed && Equals(t.target, target)).ToList();
            foreach (var t in hit)
                if (complete) t.Complete(); else t.killed = true;
            return hit.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The axis variants write the whole vector and hold the other axes at their start values;
        /// DOTween changes only the named axis.
        /// </summary>
        static Tweener V3(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = default, to = default;
            return DOTween.Add(target, duration, () => { from = get(); to = end(from); }, k => set(from + (to - from) * k));
        }

        /// <summary>
        /// snapping is ignored here; with it, DOTween rounds values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            V3(target, duration, () => target.position, v => target.position = v, _ => endValue);
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            V3(target, duration, () => target.position, v => target.position = v, f => new Vector3(endValue, f.y, f.z));
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            V3(target, duration, () => target.localPosition, v => target.localPosition = v, _ => endValue);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            V3(target, duration, () => target.localPosition, v => target.localPosition = v, f => new Vector3(endValue, f.y, f.z));
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            V3(target, duration, () => target.localPosition, v => target.localPosition = v, f => new Vector3(f.x, endValue, f.z));
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            V3(target, duration, () => target.localScale, v => target.localScale = v, _ => endValue);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            V3(target, duration, () => target.localScale, v => target.localScale = v, f => new Vector3(endValue, f.y, f.z));
        public static Tweener DOScaleZ(this Transform target, float endValue, float duration) =>
            V3(target, duration, () => target.localScale, v => target.localScale = v, f => new Vector3(f.x, f.y, endValue));

        static Tweener Euler(Transform target, float duration, bool local, Vector3 endValue, RotateMode mode)
        {
            Func<Quaternion> get = () => local ? target.localRotation : target.rotation;
            Action<Quaternion> set = q => { if (local) target.localRotation = q; else target.rotation = q; };
            if (mode == RotateMode.Fast) return Rotate(target, duration, get, set, () => Quaternion.Euler(endValue.x, endValue.y, endValue.z));
            Vector3 from = default, to = default;
            return DOTween.Add(target, duration, () =>
            {
                from = get().eulerAngles;
                to = mode == RotateMode.FastBeyond360 ? endValue : from + endValue;
            }, k => { var e = from + (to - from) * k; set(Quaternion.Euler(e.x, e.y, e.z)); });
        }

        static Tweener Rotate(Transform target, float duration, Func<Quaternion> get, Action<Quaternion> set, Func<Quaternion> end)
        {
            Quaternion from = default, to = default;
            return DOTween.Add(target, duration, () => { from = get(); to = end(); }, k => set(Quaternion.Slerp(from, to, k)));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Euler(target, duration, false, endValue, mode);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Euler(target, duration, true, endValue, mode);
        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            Rotate(target, duration, () => target.localRotation, q => target.localRotation = q, () => endValue);

        /// <summary>Moves along the waypoints from the current local position, in straight lines.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // CatmullRom also gives straight lines here, where DOTween curves through the points.
            var points = new List<Vector3>();
            return DOTween.Add(target, duration, () => { points.Clear(); points.Add(target.localPosition); points.AddRange(path); }, k =>
            {
                float pos = k * (points.Count - 1);
                int i = Math.Min((int)pos, points.Count - 2);
                target.localPosition = points.Count < 2 ? points[0] : points[i] + (points[i + 1] - points[i]) * (pos - i);
            });
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Kill(target, true);
    }

    public static class DOTweenModuleUI
    {
        static Tweener F(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            float from = 0;
            return DOTween.Add(target, duration, () => from = get(), k => set(from + (end - from) * k));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            F(target, duration, () => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue);
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            F(target, duration, () => target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue);
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            F(target, duration, () => target.alpha, v => target.alpha = v, endValue);
        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            F(target, duration, () => target.color.a, v => target.color = new Color(target.color.r, target.color.g, target.color.b, v), endValue);
        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            F(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue);

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color from = default;
            return DOTween.Add(target, duration, () => from = target.color, k => target.color = from + (endValue - from) * k);
        }
    }
}
