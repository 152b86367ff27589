// Stand-in for DOTween (DG.Tweening): own code, written from the documented behaviour. The tween list ticked by the frame loop,
// DOTween's static entry points, the eases and the settings/control extension methods.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using StandIn;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        // Runs once, before the first tween is made: every frame ticks the tweens, Engine.Reset clears them.
        static DOTween()
        {
            Engine.AfterUpdate += Tick;
            Engine.Resetting += Clear;
        }

        internal static void Add(Tween t) => tweens.Add(t);

        static void Tick()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !t.playing || t.complete) continue;
                try
                {
                    t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                    if (t.complete) t.DoKill(false);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.DoKill(false);
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        static void Clear()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        public static Sequence Sequence() => new Sequence();

        /// <summary>
        /// DOTween returns TweenerCore&lt;float, float, FloatOptions&gt; from this overload, which
        /// allows float options such as snapping; this stub gives a plain Tweener with no such
        /// options.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Make(null, false, getter, setter, endValue, duration, LerpF, (a, b) => a + b);

        public static Tweener To(DOGetter<Rect> getter, DOSetter<Rect> setter, Rect endValue, float duration)
            => Make(null, false, getter, setter, endValue, duration,
                (a, b, f) => f == 1f ? b : new Rect(LerpF(a.x, b.x, f), LerpF(a.y, b.y, f), LerpF(a.width, b.width, f), LerpF(a.height, b.height, f)), null);

        /// <summary>Kills the top-level tweens whose id or target is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
            => targetOrId == null ? 0 : KillWhere(t => Is(t, targetOrId), complete);

        /// <summary>Kills every tween (a Unity object passed here converts to bool, so it means KillAll(true)).</summary>
        public static int KillAll(bool complete = false) => KillWhere(t => true, complete);

        static bool Is(Tween t, object x) => x != null && (ReferenceEquals(t.target, x) || t.id != null && t.id.Equals(x));

        static int KillWhere(Predicate<Tween> match, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !match(t)) continue;
                t.DoKill(complete);
                n++;
            }
            return n;
        }

        // ---------------- the value-tween core ----------------
        internal static TweenerCore<T, T, NoOptions> Make<T>(UnityEngine.Object target, bool bound, DOGetter<T> getter, DOSetter<T> setter,
            T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
            => new TweenerCore<T, T, NoOptions>
            {
                target = target, bound = bound, getter = getter, setter = setter, endValue = endValue,
                duration = Math.Max(0f, duration), lerp = lerp, add = add
            };

        internal static float LerpF(float a, float b, float f) => f == 1f ? b : a + (b - a) * f;
        internal static Vector3 LerpV(Vector3 a, Vector3 b, float f) => f == 1f ? b : Vector3.LerpUnclamped(a, b, f);
        internal static Color LerpC(Color a, Color b, float f) => f == 1f ? b : Color.LerpUnclamped(a, b, f);

        // ---------------- eases ----------------
        /// <summary>The eased fraction at x (0..1 of a loop): the curve when one was set, else the ease.</summary>
        internal static float EaseAt(Tween t, float x)
        {
            if (t.curve != null) return t.curve.Evaluate(x);
            if (x <= 0f) return 0f;
            if (x >= 1f) return 1f;
            if (t.ease <= Ease.Linear) return x;
            int i = t.ease - Ease.InSine, family = i / 3;
            switch (i % 3)
            {
                case 0: return In(family, x);
                case 1: return 1f - In(family, 1f - x);
                default: return x < 0.5f ? In(family, 2f * x) / 2f : 1f - In(family, 2f - 2f * x) / 2f;
            }
        }

        // The "in" form of each family (Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Elastic, Back, Bounce); out and in-out mirror it.
        static float In(int family, float x)
        {
            switch (family)
            {
                case 0: return 1f - MathF.Cos(x * MathF.PI / 2f);
                case 1: case 2: case 3: case 4: return MathF.Pow(x, family + 1);
                case 5: return MathF.Pow(2f, 10f * (x - 1f));
                case 6: return 1f - MathF.Sqrt(1f - x * x);
                case 7:
                {
                    // Amplitude and period are fixed here, and this stub has no SetEase overload
                    // that takes them, unlike DOTween, where SetEase(ease, amplitude, period)
                    // changes them.
                    const float amplitude = 1.70158f, period = 0.3f;
                    float s = period / (2f * MathF.PI) * MathF.Asin(1f / amplitude);
                    return -(amplitude * MathF.Pow(2f, 10f * (x - 1f)) * MathF.Sin((x - 1f - s) * 2f * MathF.PI / period));
                }
                // The overshoot is fixed at 1.70158, DOTween's default; this stub has no
                // SetEase(ease, overshoot) overload to change it.
                case 8: return x * x * (2.70158f * x - 1.70158f);
                default:
                {
                    float y = 1f - x;
                    const float n = 7.5625f, d = 2.75f;
                    if (y < 1f / d) return 1f - n * y * y;
                    if (y < 2f / d) { y -= 1.5f / d; return 1f - (n * y * y + 0.75f); }
                    if (y < 2.5f / d) { y -= 2.25f / d; return 1f - (n * y * y + 0.9375f); }
                    y -= 2.625f / d;
                    return 1f - (n * y * y + 0.984375f);
                }
            }
        }
    }

    /// <summary>Fluent settings; each returns the same tween, typed as it came.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) { t.ease = ease; t.curve = null; }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null) t.curve = animCurve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delayLeft = delay;
            return t;
        }

        /// <summary>
        /// Unlike DOTween, which ignores SetLoops once the tween has started, this stub applies the
        /// new count at any time.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null) t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null) t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && !t.started) t.relative = isRelative;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        /// <summary>true: the tween runs on unscaled time (Time.timeScale does not affect it).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
    }

    /// <summary>Control of a tween. A tween nested in a sequence is controlled by the sequence, so these ignore it.</summary>
    public static class TweenExtensions
    {
        static bool Free(Tween t) => t != null && t.active && t.parent == null;

        public static void Kill(this Tween t, bool complete = false)
        {
            if (Free(t)) t.DoKill(complete);
        }


        /// <summary>Sends the tween to a time position (delay skipped); it stays paused unless andPlay. Never kills it.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!Free(t)) return;
            t.delayLeft = 0;
            t.playing = andPlay;
            t.Render(Math.Max(0f, to));
        }

        public static T Pause<T>(this T t) where T : Tween { if (Free(t)) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (Free(t)) t.playing = true; return t; }
        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.complete;

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (includeLoops && t.loops > 0) return t.Total > 0 ? t.position / t.Total : 1f;
            if (t.duration <= 0) return 1f;
            return (t.complete ? t.duration : t.position % t.duration) / t.duration;
        }
    }
}
