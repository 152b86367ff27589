// Stand-in for DOTween (DG.Tweening): own code, written from the documented behaviour. Tweens, sequences, eases, paths.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    /// <summary>Base of tweeners and sequences: timing, delay, loops, ease, callbacks and the play state.</summary>
    public abstract class Tween
    {
        internal object id, target;
        internal bool bound;                       // made by a shortcut: its target must be alive
        internal float duration, delayLeft, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;         // the library's default ease
        internal AnimationCurve curve;
        internal bool relative, unscaled;
        internal bool active = true, playing = true, started, complete;
        internal Sequence parent;
        internal TweenCallback onStart, onUpdate, onComplete, onKill;

        internal Tween() { DOTween.Add(this); }

        internal float Total => loops < 0 ? float.PositiveInfinity : duration * loops;
        bool TargetGone => bound && (target as UnityEngine.Object) == null;

        /// <summary>Takes the start value (called once, when the tween starts).</summary>
        internal virtual void Startup() { }
        /// <summary>Applies the state at time t inside one loop (0..duration).</summary>
        internal abstract void ApplyAt(float t);

        internal void Advance(float dt)
        {
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            Render(position + dt);
        }

        /// <summary>Moves to pos (time after the delay, loops included) and applies the value there.</summary>
        internal void Render(float pos)
        {
            if (!active) return;
            if (TargetGone)
            {
                Finish();
                if (parent == null) DoKill(false);
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                DOTween.Fire(onStart);
                if (!active) return;
            }
            bool done = pos >= Total;
            position = Math.Max(0f, Math.Min(pos, Total));
            int k = 0;
            float t = 0f;
            if (done) { k = loops - 1; t = duration; }
            else if (duration > 0) { k = (int)(position / duration); t = position - k * duration; }
            if (loopType == LoopType.Yoyo && k % 2 == 1) t = duration - t;
            ApplyAt(t);
            DOTween.Fire(onUpdate);
            if (!active) return;
            if (done) Finish();
            else complete = false;
        }

        void Finish()
        {
            if (complete) return;
            complete = true;
            DOTween.Fire(onComplete);
        }

        internal void DoComplete()
        {
            if (!active || loops < 0) return;
            delayLeft = 0;
            Render(Total);
        }

        internal void DoKill(bool andComplete)
        {
            if (!active) return;
            if (andComplete) DoComplete();
            if (!active) return;
            active = false;
            DOTween.Fire(onKill);
            if (this is Sequence s) s.KillChildren();
        }
    }

    /// <summary>A tween that changes one value.</summary>
    public abstract class Tweener : Tween { }

    /// <summary>Sequences tweens, intervals and callbacks on one timeline; nested tweens are driven by the sequence only.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item { public float at; public Tween tween; public TweenCallback callback; public bool done; }
        readonly List<Item> items = new List<Item>();
        float last, lastInsert;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastInsert, t);
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || t.parent != null || !t.active) return this;
            t.parent = this;
            lastInsert = atPosition;
            atPosition += t.delayLeft;             // a nested tween's delay shifts it on the timeline
            t.delayLeft = 0;
            items.Add(new Item { at = atPosition, tween = t });
            duration = Math.Max(duration, atPosition + t.duration * Math.Max(1, t.loops));
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            foreach (Item it in items) it.at += interval;
            lastInsert += interval;
            duration += interval;
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            items.Add(new Item { at = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        internal override void ApplyAt(float t)
        {
            if (duration > 0) t = DOTween.EaseAt(this, t / duration) * duration;
            if (t < last)
            {
                // Going back (a loop restart or a Goto): rewind the started children, last first.
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (items[i].tween != null && items[i].tween.started) items[i].tween.Render(0f);
                    items[i].done = false;
                }
            }
            last = t;
            foreach (Item it in items.ToArray())
            {
                if (!active) return;
                if (it.done || t < it.at) continue;
                if (it.tween == null)
                {
                    it.done = true;
                    DOTween.Fire(it.callback);
                    continue;
                }
                it.tween.Render(Math.Min(t - it.at, it.tween.Total));
                it.done = it.tween.complete;
            }
        }

        internal void KillChildren()
        {
            foreach (Item it in items) it.tween?.DoKill(false);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The one value-tween core: a getter, a setter, the start and end values and a lerp over the eased fraction.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T1 startValue, endValue;
        internal Func<T1, T1, float, T1> lerp;     // (start, end, eased fraction)
        internal Func<T1, T1, T1> add;             // for SetRelative: end = start + value

        internal TweenerCore() { }

        internal override void Startup()
        {
            startValue = getter();
            if (relative && add != null) endValue = add(startValue, endValue);
        }

        internal override void ApplyAt(float t) => setter(lerp(startValue, endValue, duration > 0 ? DOTween.EaseAt(this, t / duration) : 1f));
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
    public struct PathOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>Waypoints that a path tween goes through, after the start position taken when it starts.</summary>
    public class Path
    {
        readonly PathType type;
        readonly Vector3[] wps;

        internal Path(PathType type, Vector3[] waypoints) { this.type = type; wps = waypoints ?? new Vector3[0]; }

        /// <summary>The point at fraction f of the path; segments share the time by their straight lengths.</summary>
        internal Vector3 Point(Vector3 start, float f)
        {
            int n = wps.Length;
            if (n == 0) return start;
            if (f >= 1f) return wps[n - 1];
            Vector3 P(int i) => i <= 0 ? start : wps[Math.Min(i, n) - 1];
            float total = 0f;
            for (int i = 1; i <= n; i++) total += Vector3.Distance(P(i - 1), P(i));
            float d = Mathf.Clamp01(f) * total;
            int seg = 1;
            for (; seg < n; seg++)
            {
                float len = Vector3.Distance(P(seg - 1), P(seg));
                if (d <= len) break;
                d -= len;
            }
            float l = Vector3.Distance(P(seg - 1), P(seg));
            float u = l > 0 ? Mathf.Clamp01(d / l) : 1f;
            if (type == PathType.Linear) return Vector3.LerpUnclamped(P(seg - 1), P(seg), u);
            Vector3 p0 = P(seg - 2), p1 = P(seg - 1), p2 = P(seg), p3 = P(seg + 1);
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
        }
    }
}
