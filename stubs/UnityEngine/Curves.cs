// Stand-in for Unity's animation curves (UnityEngine.AnimationCurve, Keyframe, WrapMode): own code, written from the documented behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    /// <summary>A key of an AnimationCurve: value at time, with incoming/outgoing slopes.</summary>
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    /// <summary>Piecewise cubic Hermite curve through keyframes.</summary>
    [Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> keyList = new List<Keyframe>();

        /// <summary>Wrap mode before the first key: Loop and PingPong repeat, anything else clamps.</summary>
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        /// <summary>Wrap mode after the last key: Loop and PingPong repeat, anything else clamps.</summary>
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() { }

        /// <summary>Copy of the keys, sorted by time; assign to replace them.</summary>
        public Keyframe[] keys
        {
            get => keyList.ToArray();
            set
            {
                keyList.Clear();
                if (value != null) foreach (var k in value) AddKey(k);
            }
        }

        public int length => keyList.Count;

        public Keyframe this[int index] => keyList[index];

        /// <summary>Inserts <paramref name="key"/> in time order; returns its index, or -1 if a key already exists at that time.</summary>
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < keyList.Count && keyList[i].time < key.time) i++;
            if (i < keyList.Count && keyList[i].time == key.time) return -1;
            keyList.Insert(i, key);
            return i;
        }

        /// <summary>Adds a key with a smooth tangent taken from its neighbours.</summary>
        public int AddKey(float time, float value)
        {
            int i = AddKey(new Keyframe(time, value));
            if (i >= 0)
            {
                int a = Math.Max(i - 1, 0), b = Math.Min(i + 1, keyList.Count - 1);
                float slope = b > a ? (keyList[b].value - keyList[a].value) / (keyList[b].time - keyList[a].time) : 0f;
                keyList[i] = new Keyframe(time, value, slope, slope);
            }
            return i;
        }



        /// <summary>Value at <paramref name="time"/>; 0 with no keys, clamped (or wrapped) outside the key range.</summary>
        public float Evaluate(float time)
        {
            int n = keyList.Count;
            if (n == 0) return 0f;
            if (n == 1) return keyList[0].value;

            Keyframe first = keyList[0], last = keyList[n - 1];
            float span = last.time - first.time;
            if (time < first.time) time = Wrap(preWrapMode, time, first.time, span);
            else if (time > last.time) time = Wrap(postWrapMode, time, first.time, span);
            if (time <= first.time) return first.value;
            if (time >= last.time) return last.value;

            int i = 1;
            while (keyList[i].time < time) i++;
            Keyframe k0 = keyList[i - 1], k1 = keyList[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value; // stepped (constant) segment

            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * m1;
        }

        static float Wrap(WrapMode mode, float time, float start, float span)
        {
            if (span <= 0f) return time;
            return mode switch
            {
                WrapMode.Loop => start + Mathf.Repeat(time - start, span),
                WrapMode.PingPong => start + Mathf.PingPong(time - start, span),
                _ => time,
            };
        }

        /// <summary>Straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        /// <summary>S-curve with flat tangents at both ends.</summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

    }
}
