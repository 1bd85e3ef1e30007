/*
 * Stand-in for DOTween (DG.Tweening): tweens move their values over the frames Engine runs, with
 * delays, easing, loops (restart or yoyo), relative ends, OnStart and OnComplete; a tween whose
 * target was destroyed is dropped. The start value is read when the delay ends, as DOTween does.
 * Only the shortcuts and settings the game calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, OutQuad, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal object target;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, started, unscaled;
        internal TweenCallback onStart, onComplete;
        internal Action begin;
        internal Action<float> apply;
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>The stand-in keeps no pool, so there is nothing to size.</summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, (a, b, p) => (int)Math.Round(a + (b - a) * p), (a, b) => a + b);

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            Make(null, () => getter().a, a => setter(getter() with { a = a }), endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);

        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var t = new Tweener { target = target, duration = duration };
            T from = default, to = endValue;
            t.begin = () =>
            {
                from = getter();
                to = t.relative ? add(from, endValue) : endValue;
            };
            t.apply = p => setter(lerp(from, to, p));
            tweens.Add(t);
            return t;
        }

        internal static int Kill(object target)
        {
            return tweens.RemoveAll(t => ReferenceEquals(t.target, target));
        }

        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                if (t.target is UnityEngine.Object o && o == null) { tweens.Remove(t); continue; }
                t.elapsed += t.unscaled ? unscaledDeltaTime : deltaTime;
                if (t.elapsed < t.delay) continue;
                try
                {
                    if (!t.started)
                    {
                        t.started = true;
                        t.begin?.Invoke();
                        t.onStart?.Invoke();
                    }
                    float run = t.elapsed - t.delay;
                    int loop = t.duration > 0 ? (int)(run / t.duration) : int.MaxValue;
                    if (t.loops >= 0 && loop >= t.loops)
                    {
                        tweens.Remove(t);
                        t.apply?.Invoke(t.loopType == LoopType.Yoyo && (t.loops - 1) % 2 == 1 ? 0 : 1);
                        t.onComplete?.Invoke();
                        continue;
                    }
                    float p = (run - loop * t.duration) / t.duration;
                    if (t.loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
                    t.apply?.Invoke(Eased(t.ease, p));
                }
                catch (Exception)
                {
                    // A tween whose target went away is dropped quietly, as DOTween's safe mode does.
                    tweens.Remove(t);
                }
            }
        }

        static float Eased(Ease ease, float t)
        {
            const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1) / 2;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * MathF.Pow(t - 1, 3) + c1 * MathF.Pow(t - 1, 2);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? MathF.Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2) / 2
                        : (MathF.Pow(2 * t - 2, 2) * ((c2 + 1) * (t * 2 - 2) + c2) + 2) / 2;
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new Tween { delay = delay, unscaled = ignoreTimeScale, onComplete = callback };
            DOTween.tweens.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float p) => a + (b - a) * p;
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;
        static Vector2 Lerp(Vector2 a, Vector2 b, float p) => new Vector2(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p));

        static Tweener Move(Transform t, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration) =>
            DOTween.Make(t, getter, setter, end, duration, Lerp, (a, b) => a + b);

        static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration) =>
            DOTween.Make(target, getter, setter, end, duration, Lerp, (a, b) => a + b);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Float(target, () => target.color.a, a => target.color = target.color with { a = a }, endValue, duration);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Float(target, () => target.color.a, a => target.color = target.color with { a = a }, endValue, duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Move(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Move(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Move(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            target.DOLocalRotate(endValue, duration, mode);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localPosition.x, x => target.localPosition = target.localPosition with { x = x }, endValue, duration);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            DOTween.Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Lerp,
                (a, b) => new Vector2(a.x + b.x, a.y + b.y));

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Float(target, () => target.anchoredPosition.y, y => target.anchoredPosition = target.anchoredPosition with { y = y }, endValue, duration);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);

        /// <summary>Sends every started tween of the target back to its start value.</summary>
        public static int DORewind(this Component target)
        {
            var started = DOTween.tweens.FindAll(t => ReferenceEquals(t.target, target) && t.started);
            started.ForEach(t => t.apply?.Invoke(0));
            return started.Count;
        }
    }
}
