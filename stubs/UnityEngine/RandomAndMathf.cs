// Stand-in for Unity's UnityEngine.Mathf and UnityEngine.Random: own code, written from the documented behaviour.
using System;

namespace UnityEngine
{
    /// <summary>Float math helpers with Unity's semantics (degrees, clamped lerps, banker's rounding).</summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Asin(float f) => (float)Math.Asin(f);
        public static float Acos(float f) => (float)Math.Acos(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Exp(float power) => (float)Math.Exp(power);
        public static float Log(float f) => (float)Math.Log(f);
        public static float Log(float f, float p) => (float)Math.Log(f, p);
        public static float Log10(float f) => (float)Math.Log10(f);

        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;

        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;

        public static float Min(params float[] values)
        {
            if (values == null || values.Length == 0) return 0f;
            float m = values[0];
            for (int i = 1; i < values.Length; i++) if (values[i] < m) m = values[i];
            return m;
        }

        public static int Min(params int[] values)
        {
            if (values == null || values.Length == 0) return 0;
            int m = values[0];
            for (int i = 1; i < values.Length; i++) if (values[i] < m) m = values[i];
            return m;
        }

        public static float Max(params float[] values)
        {
            if (values == null || values.Length == 0) return 0f;
            float m = values[0];
            for (int i = 1; i < values.Length; i++) if (values[i] > m) m = values[i];
            return m;
        }

        public static int Max(params int[] values)
        {
            if (values == null || values.Length == 0) return 0;
            int m = values[0];
            for (int i = 1; i < values.Length; i++) if (values[i] > m) m = values[i];
            return m;
        }

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

        public static float Floor(float f) => (float)Math.Floor(f);
        /// <summary>Rounds half to even, like System.Math.Round.</summary>
        public static float Round(float f) => (float)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;


        public static float MoveTowards(float current, float target, float maxDelta)
            => Math.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;


        /// <summary>Shortest signed difference between two angles in degrees, in (-180, 180].</summary>
        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            return delta > 180f ? delta - 360f : delta;
        }

        public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);

        public static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2f);
            return length - Math.Abs(t - length);
        }



        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
            => SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);

        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
            => SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);

        /// <summary>Critically damped spring towards <paramref name="target"/>; never overshoots.</summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            smoothTime = Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float maxChange = maxSpeed * smoothTime;
            float change = Clamp(current - target, -maxChange, maxChange);
            float originalTarget = target;
            target = current - change;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * decay;
            float result = target + (change + temp) * decay;
            if (originalTarget - current > 0f == result > originalTarget)
            {
                result = originalTarget;
                // At a zero deltaTime this stub sets the velocity to 0, where Unity divides by
                // deltaTime without a check, which gives NaN when current already equals target.
                currentVelocity = deltaTime > 0f ? (result - originalTarget) / deltaTime : 0f;
            }
            return result;
        }



        // --- 2D gradient noise ---------------------------------------------------------------

        static readonly float[] GradX = new float[16], GradY = new float[16];

        static Mathf()
        {
            for (int i = 0; i < 16; i++)
            {
                double angle = (i + 0.5) * Math.PI / 8.0;
                GradX[i] = (float)Math.Cos(angle);
                GradY[i] = (float)Math.Sin(angle);
            }
        }

        static int LatticeHash(int x, int y)
        {
            unchecked
            {
                uint h = (uint)x * 0x8DA6B343u ^ (uint)y * 0xD8163841u ^ 0x9E3779B9u;
                h ^= h >> 16; h *= 0x7FEB352Du;
                h ^= h >> 15; h *= 0x846CA68Bu;
                h ^= h >> 16;
                return (int)(h & 15);
            }
        }

        static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

        static float LatticeDot(int ix, int iy, float dx, float dy)
        {
            int g = LatticeHash(ix, iy);
            return GradX[g] * dx + GradY[g] * dy;
        }

        /// <summary>Deterministic 2D gradient noise; smooth, roughly in 0..1 (0.5 at integer lattice points).</summary>
        public static float PerlinNoise(float x, float y)
        {
            // The gradients and hashing here are this stub's own, so the values do not match
            // Unity's PerlinNoise at the same coordinates, and the result is clamped to [0, 1],
            // whereas Unity's may fall slightly outside that range.
            double fx = Math.Floor(x), fy = Math.Floor(y);
            int ix = (int)(long)fx, iy = (int)(long)fy;
            float dx = (float)(x - fx), dy = (float)(y - fy);
            float u = Fade(dx), v = Fade(dy);
            float n0 = LerpUnclamped(LatticeDot(ix, iy, dx, dy), LatticeDot(ix + 1, iy, dx - 1f, dy), u);
            float n1 = LerpUnclamped(LatticeDot(ix, iy + 1, dx, dy - 1f), LatticeDot(ix + 1, iy + 1, dx - 1f, dy - 1f), u);
            // Unit gradients give |noise| <= sqrt(1/2), so this maps into [0, 1].
            return Clamp01(0.5f + LerpUnclamped(n0, n1, v) * 0.70710678f);
        }
    }

    /// <summary>Global deterministic random source (xorshift128), seeded with a fixed constant until InitState is called.</summary>
    public static class Random
    {
        static uint s0, s1, s2, s3;

        /// <summary>
        /// Unity seeds its generator differently at each startup, so runs do not repeat one
        /// sequence; this stub starts from the same fixed seed on every run.
        /// </summary>
        static Random() => InitState(0x5EED);

        /// <summary>Re-seeds the generator; the same seed always gives the same sequence.</summary>
        public static void InitState(int seed)
        {
            unchecked
            {
                // The seeding is this stub's own, so a given seed gives a different sequence here
                // than in Unity.
                ulong z = (ulong)(uint)seed;
                s0 = SplitMix(ref z); s1 = SplitMix(ref z); s2 = SplitMix(ref z); s3 = SplitMix(ref z);
                if ((s0 | s1 | s2 | s3) == 0) s0 = 1;
            }
        }

        static uint SplitMix(ref ulong z)
        {
            unchecked
            {
                ulong r = z += 0x9E3779B97F4A7C15ul;
                r = (r ^ (r >> 30)) * 0xBF58476D1CE4E5B9ul;
                r = (r ^ (r >> 27)) * 0x94D049BB133111EBul;
                return (uint)((r ^ (r >> 31)) >> 16);
            }
        }

        static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        /// <summary>Random float in [0, 1], both ends inclusive.</summary>
        public static float value => (NextUInt() & 0x7FFFFF) / 8388607f;

        /// <summary>Random float in [min, max], both ends inclusive.</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        /// <summary>Random int in [min, max); returns min when min == max (and lies in (max, min] when min > max).</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            unchecked
            {
                if (minInclusive < maxExclusive)
                    return (int)(minInclusive + NextUInt() % (uint)((long)maxExclusive - minInclusive));
                return (int)(minInclusive - NextUInt() % (uint)((long)minInclusive - maxExclusive));
            }
        }



    }
}
