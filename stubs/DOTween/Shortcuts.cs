// Stand-in for DOTween's shortcut extensions (DG.Tweening, with its UI and TextMeshPro modules): own code, written from the
// documented behaviour. Each shortcut is a value tween on its component (the tween's target), built on DOTween.Make.
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Float(UnityEngine.Object target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
            => DOTween.Make(target, true, get, set, end, duration, DOTween.LerpF, (a, b) => a + b);

        static Tweener Vector(UnityEngine.Object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration, bool snapping = false)
            => DOTween.Make(target, true, get, set, end, duration, snapping ? (s, e, f) => Snap(DOTween.LerpV(s, e, f)) : DOTween.LerpV, (a, b) => a + b);

        // One component of a vector: the other components stay live.
        static Tweener Axis(UnityEngine.Object target, DOGetter<Vector3> get, DOSetter<Vector3> set, int axis, float end, float duration)
            => Float(target, () => get()[axis], x => { Vector3 v = get(); v[axis] = x; set(v); }, end, duration);

        // The alpha of a colour: the other channels stay live.
        static Tweener Fade(UnityEngine.Object target, DOGetter<Color> get, DOSetter<Color> set, float end, float duration)
            => Float(target, () => get().a, a => { Color c = get(); c.a = a; set(c); }, end, duration);

        static Vector3 Snap(Vector3 v) => new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));

        // ---------------- Transform ----------------
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
            => Axis(target, () => target.position, v => target.position = v, 2, endValue, duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);

        /// <summary>Rotates to the given Euler angles (world); Fast takes the shortest way unless the tween is relative.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tween tween = null;
            tween = DOTween.Make(target, true, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, (s, e, f) =>
            {
                if (mode == RotateMode.Fast && !tween.relative)
                    e = s + new Vector3(Mathf.DeltaAngle(s.x, e.x), Mathf.DeltaAngle(s.y, e.y), Mathf.DeltaAngle(s.z, e.z));
                return DOTween.LerpV(s, e, f);
            }, (a, b) => a + b);
            return (Tweener)tween;
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity, false);
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
            => Punch(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity, snapping);

        // A decaying oscillation around the start: out by the punch, back past the start by elasticity, and so on, ending at the start.
        static Tweener Punch(Transform target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            elasticity = Mathf.Clamp01(elasticity);
            Vector3 Waypoint(int k) => k <= 0 || k >= n ? Vector3.zero : punch * ((n - k + 1f) / n) * (k % 2 == 1 ? 1f : -elasticity);
            return DOTween.Make(target, true, get, set, Vector3.zero, duration, (s, e, f) =>
            {
                if (f >= 1f) return s;
                float seg = Mathf.Clamp01(f) * n;
                int k = (int)seg;
                Vector3 v = s + Vector3.LerpUnclamped(Waypoint(k), Waypoint(k + 1), seg - k);
                return snapping ? Snap(v) : v;
            }, null);
        }

        /// <summary>A sequence: a straight move to endValue plus numJumps parabolic arcs of height jumpPower.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration, snapping);
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration, snapping);

        static Sequence Jump(Transform target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float power, int numJumps, float duration, bool snapping)
        {
            int jumps = Math.Max(1, numJumps);
            Tweener arc = DOTween.Make(target, true, get, set, end, duration, (s, e, f) =>
            {
                if (f == 1f) return e;
                float u = f * jumps;
                u -= Mathf.Floor(u);
                Vector3 v = Vector3.LerpUnclamped(s, e, f) + Vector3.up * (power * 4f * u * (1f - u));
                return snapping ? Snap(v) : v;
            }, null).SetEase(Ease.Linear);
            Sequence seq = DOTween.Sequence();
            seq.target = target;
            seq.bound = true;
            return seq.Append(arc);
        }

        /// <summary>Moves through the waypoints, from the position the tween starts at.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
            => PathTween(target, () => target.position, v => target.position = v, path, duration, pathType);
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
            => PathTween(target, () => target.localPosition, v => target.localPosition = v, path, duration, pathType);

        /// <summary>
        /// Both path shortcuts drop pathMode and resolution before this call, so neither has any
        /// effect here, whereas in DOTween resolution sets how finely a curved path is sampled and
        /// pathMode sets how the target is oriented along it. Time is shared out by the straight
        /// lengths between waypoints, so a CatmullRom path does not move at the constant speed that
        /// DOTween gives it.
        /// </summary>
        static TweenerCore<Vector3, Path, PathOptions> PathTween(Transform target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3[] waypoints,
            float duration, PathType type)
        {
            var path = new Path(type, (Vector3[])waypoints?.Clone());
            return new TweenerCore<Vector3, Path, PathOptions>
            {
                target = target, bound = true, getter = get, setter = set, duration = Math.Max(0f, duration),
                lerp = (s, e, f) => path.Point(s, f)
            };
        }

        // ---------------- other components ----------------
        /// <summary>Kills the tweens whose target (or id) is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
            => Float(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
            => Float(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => DOTween.Make(target, true, () => target.color, c => target.color = c, endValue, duration, DOTween.LerpC, (a, b) => a + b);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
            => Fade(target, () => target.color, c => target.color = c, endValue, duration);
    }
}
