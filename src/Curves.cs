/*
 * Maps progress t onto a value from start toward end; each method bends that path differently, and
 * all return start at t = 0.
 */
using UnityEngine;

/// <summary>
/// Robert Penner's easing equations, each as (start, end, t) with t running 0..1. t is not
/// clamped, so a t past 1 carries on along the same formula.
/// </summary>
public static class Curves
{
    public static float linear(float start, float end, float t)
    {
        return start + (end - start) * t;
    }

    public static float easeInQuad(float start, float end, float t)
    {
        return (end - start) * t * t + start;
    }

    public static float easeOutQuad(float start, float end, float t)
    {
        // With start 0, end 10 and t 0.5 this gives -10 × 0.5 × -1.5 = 7.5, ahead of linear's 5.
        return -(end - start) * t * (t - 2f) + start;
    }

    public static float easeInOutQuad(float start, float end, float t)
    {
        float change = end - start;
        // Doubling t splits the run in halves: the first eases in to the midpoint, the second,
        // after t -= 1, eases out from it; t 0.75 with change 10 gives 8.75.
        t *= 2f;
        if (t < 1f)
        {
            return change / 2f * t * t + start;
        }
        t -= 1f;
        return -change / 2f * (t * (t - 2f) - 1f) + start;
    }

    public static float easeOutQuint(float start, float end, float t)
    {
        t -= 1f;
        return (end - start) * (t * t * t * t * t + 1f) + start;
    }

    public static float easeInSine(float start, float end, float t)
    {
        float change = end - start;
        return -change * Mathf.Cos(t * (Mathf.PI / 2f)) + change + start;
    }

    public static float easeOutSine(float start, float end, float t)
    {
        return (end - start) * Mathf.Sin(t * (Mathf.PI / 2f)) + start;
    }

    public static float easeInOutSine(float start, float end, float t)
    {
        return -(end - start) / 2f * (Mathf.Cos(Mathf.PI * t) - 1f) + start;
    }

    public static float easeOutExpo(float start, float end, float t)
    {
        // At t = 1 this yields start plus 1023/1024 of the change, since 2^-10 is 1/1024.
        return (end - start) * (-Mathf.Pow(2f, -10f * t) + 1f) + start;
    }

    public static float easeOutCirc(float start, float end, float t)
    {
        // Shifting t by one runs it from -1 to 0, so the root climbs from 0 to 1.
        t -= 1f;
        return (end - start) * Mathf.Sqrt(1f - t * t) + start;
    }

    public static float easeInOutCirc(float start, float end, float t)
    {
        float change = end - start;
        t *= 2f;
        if (t < 1f)
        {
            return -change / 2f * (Mathf.Sqrt(1f - t * t) - 1f) + start;
        }
        t -= 2f;
        return change / 2f * (Mathf.Sqrt(1f - t * t) + 1f) + start;
    }
}
