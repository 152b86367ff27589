// Stand-ins for small outside assets: ProCamera2D (+ its TopDownShooter ObjectRotate), 2DxFX sprite effects, the community
// HSBColor script and the AndroidRuntimePermissions plugin. Own code, written from the documented behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
        public Vector2 TargetOffset;
    }

    /// <summary>A 2D follow camera, stepped by hand: Move(dt) eases the camera's x and y toward the average of its targets (z kept).</summary>
    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        /// <summary>Smoothing times in seconds (0 follows at once).</summary>
        public float HorizontalFollowSmoothness = 0.15f;
        public float VerticalFollowSmoothness = 0.15f;
        [NonSerialized] float velocityX, velocityY;

        public CameraTarget AddCameraTarget(Transform target)
        {
            var t = new CameraTarget { TargetTransform = target };
            CameraTargets.Add(t);
            return t;
        }

        public void Move(float deltaTime)
        {
            Vector2 sum = Vector2.zero;
            int count = 0;
            foreach (CameraTarget t in CameraTargets)
            {
                if (t == null || t.TargetTransform == null) continue;
                sum += (Vector2)t.TargetTransform.position + t.TargetOffset;
                count++;
            }
            if (count == 0) return;
            Vector2 goal = sum / count;
            Vector3 p = transform.position;
            float x = HorizontalFollowSmoothness <= 0f ? goal.x : Mathf.SmoothDamp(p.x, goal.x, ref velocityX, HorizontalFollowSmoothness, Mathf.Infinity, deltaTime);
            float y = VerticalFollowSmoothness <= 0f ? goal.y : Mathf.SmoothDamp(p.y, goal.y, ref velocityY, VerticalFollowSmoothness, Mathf.Infinity, deltaTime);
            transform.position = new Vector3(x, y, p.z);
        }
    }

    /// <summary>ProCamera2D's cinematics component; the scripts only look it up.</summary>
    public class ProCamera2DCinematics : MonoBehaviour { }
}

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter
{
    /// <summary>Spins its object by Rotation (Euler degrees) every frame.</summary>
    public class ObjectRotate : MonoBehaviour
    {
        public Vector3 Rotation;
        void Update() => transform.Rotate(Rotation);
    }
}

/// <summary>2DxFX alpha-threshold effect: holds its setting (nothing is drawn).</summary>
public class _2dxFX_AlphaThreshold : MonoBehaviour
{
    public float Threshold = 0.5f;
}

/// <summary>2DxFX hologram effect: holds its setting (nothing is drawn).</summary>
public class _2dxFX_Hologram3 : MonoBehaviour
{
    public float _Alpha = 1f;
}

/// <summary>2DxFX RGB colour effect: holds its channel settings (nothing is drawn).</summary>
public class _2dxFX_ColorRGB : MonoBehaviour
{
    public float _ColorR, _ColorG, _ColorB;
}

/// <summary>A colour as hue, saturation, brightness and alpha, all 0..1.</summary>
[Serializable]
public struct HSBColor
{
    public float h, s, b, a;

    public HSBColor(float h, float s, float b, float a) { this.h = h; this.s = s; this.b = b; this.a = a; }
    public HSBColor(float h, float s, float b) : this(h, s, b, 1f) { }
    public HSBColor(Color col) { Color.RGBToHSV(col, out h, out s, out b); a = col.a; }

    public static HSBColor FromColor(Color color) => new HSBColor(color);
    public static Color ToColor(HSBColor hsb)
    {
        Color c = Color.HSVToRGB(hsb.h - (float)Math.Floor(hsb.h), Mathf.Clamp01(hsb.s), Mathf.Clamp01(hsb.b), false);
        c.a = hsb.a;
        return c;
    }
    public Color ToColor() => ToColor(this);

    /// <summary>Interpolates each channel; hue goes the short way round the colour wheel. A grey or black end has no hue of
    /// its own, so the other end's hue is kept.</summary>
    public static HSBColor Lerp(HSBColor a, HSBColor b, float t)
    {
        t = Mathf.Clamp01(t);
        float h;
        if (a.b <= 0f || a.s <= 0f) h = b.h;
        else if (b.b <= 0f || b.s <= 0f) h = a.h;
        else
        {
            float d = b.h - a.h;
            if (d > 0.5f) d -= 1f;
            else if (d < -0.5f) d += 1f;
            h = a.h + d * t;
            h -= (float)Math.Floor(h);
        }
        return new HSBColor(h, Mathf.Lerp(a.s, b.s, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
    }
}

/// <summary>The Android runtime-permission plugin. This machine grants nothing: every permission answers Denied.</summary>
public static class AndroidRuntimePermissions
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }

    public static Permission CheckPermission(string permission) => Permission.Denied;
    public static Permission RequestPermission(string permission) => Permission.Denied;
}
