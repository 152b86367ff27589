// Stand-in for Unity's 2D rendering components (Renderer, SpriteRenderer, SpriteMask, LineRenderer), SortingLayer, LayerMask,
// Gizmos and the webcam texture: own code, written from the documented behaviour. Nothing is drawn; the state is held for the
// game's code and the host's dump.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    /// <summary>Base of the renderers: enabled flag, material and sorting.</summary>
    public class Renderer : Component
    {
        static Material defaultMaterial;
        static Renderer() { Engine.Resetting += () => defaultMaterial = null; }

        Material mat;
        [NonSerialized] bool ownsInstance;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => sortingLayerID = SortingLayer.NameToID(value); }

        /// <summary>The material this renderer shares with others (by default one on "Sprites/Default").</summary>
        public Material sharedMaterial
        {
            get => mat ??= defaultMaterial ??= new Material(Shader.Find("Sprites/Default"));
            set { mat = value; ownsInstance = false; }
        }
        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownsInstance)
                {
                    Material shared = sharedMaterial;
                    mat = new Material(shared) { name = shared.name + " (Instance)" };
                    ownsInstance = true;
                }
                return mat;
            }
            set { mat = value; ownsInstance = false; }
        }

        /// <summary>World-space axis-aligned bounds: zero size at the transform position unless a subclass knows its shape.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        /// <summary>An axis-aligned box around the local box's corners carried into world space by the transform.</summary>
        protected Bounds WorldBox(Vector3 centre, Vector3 size)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 e = size * 0.5f;
            Bounds b = new Bounds(m.MultiplyPoint3x4(centre - e), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint3x4(centre + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
            return b;
        }
    }

    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

    public class SpriteRenderer : Renderer
    {
        Sprite spriteField;
        Vector2 sizeField;
        bool sizeSet;

        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Sprite sprite
        {
            get => spriteField;
            set { spriteField = value; if (drawMode == SpriteDrawMode.Simple) sizeSet = false; }
        }
        /// <summary>The drawn size in local units: the sprite's size until set (sliced and tiled sprites are drawn at this size).</summary>
        public Vector2 size
        {
            get => sizeSet ? sizeField : spriteField != null ? (Vector2)spriteField.bounds.size : Vector2.zero;
            set { sizeField = value; sizeSet = true; }
        }

        /// <summary>The sprite's local box (flipped as drawn), carried into world space; zero size at the position without a sprite.</summary>
        public override Bounds bounds
        {
            get
            {
                if (spriteField == null) return base.bounds;
                Bounds local = spriteField.bounds;
                Vector3 c = local.center, s = local.size;
                if (drawMode != SpriteDrawMode.Simple && sizeSet)
                {
                    // A sliced or tiled sprite keeps its pivot and stretches to the set size.
                    c = new Vector3(c.x / s.x * sizeField.x, c.y / s.y * sizeField.y, c.z);
                    s = new Vector3(sizeField.x, sizeField.y, s.z);
                }
                if (flipX) c.x = -c.x;
                if (flipY) c.y = -c.y;
                return WorldBox(c, s);
            }
        }
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }

    /// <summary>A polyline: its points, colours and gradient.</summary>
    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        Gradient gradient = new Gradient();

        /// <summary>Number of points; growing adds points at the origin, shrinking drops the last ones.</summary>
        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, Math.Max(0, value));
        }
        /// <summary>Copies up to positionCount points from the array (set positionCount first, as in Unity).</summary>
        public void SetPositions(Vector3[] points) => Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
        public int GetPositions(Vector3[] points)
        {
            int n = Math.Min(points.Length, positions.Length);
            Array.Copy(positions, points, n);
            return n;
        }

        /// <summary>A copy of the colour gradient along the line; assigning stores a copy.</summary>
        public Gradient colorGradient { get => Copy(gradient); set => gradient = Copy(value); }
        /// <summary>The colour at the start: the gradient's first keys.</summary>
        public Color startColor { get => gradient.Evaluate(0f); set => SetEnd(value, true); }
        /// <summary>The colour at the end: the gradient's last keys.</summary>
        public Color endColor { get => gradient.Evaluate(1f); set => SetEnd(value, false); }

        void SetEnd(Color c, bool start)
        {
            GradientColorKey[] ck = gradient.colorKeys;
            GradientAlphaKey[] ak = gradient.alphaKeys;
            if (ck.Length == 0) ck = new[] { new GradientColorKey(c, start ? 0f : 1f) };
            if (ak.Length == 0) ak = new[] { new GradientAlphaKey(c.a, start ? 0f : 1f) };
            int i = start ? 0 : ck.Length - 1, j = start ? 0 : ak.Length - 1;
            ck[i].color = new Color(c.r, c.g, c.b, 1f);
            ak[j].alpha = c.a;
            gradient.SetKeys(ck, ak);
        }

        static Gradient Copy(Gradient g)
        {
            var copy = new Gradient();
            if (g != null) { copy.mode = g.mode; copy.SetKeys(g.colorKeys, g.alphaKeys); }
            return copy;
        }
    }

    /// <summary>Sorting layers by name: each name gets a stable id on first use ("Default" is 0).</summary>
    public struct SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int i = names.IndexOf(name ?? "Default");
            if (i < 0) { names.Add(name); i = names.Count - 1; }
            return i;
        }
        public static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "";
    }

    /// <summary>A set of layers as bits; layer names get a stable index on first use.</summary>
    public struct LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };

        /// <summary>The layer index for a name; built-in names keep Unity's indices, others are numbered from 8 as first asked for.</summary>
        public static int NameToLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            int i = layers.IndexOf(name);
            if (i >= 0) return i;
            if (layers.Count >= 32) return -1;
            layers.Add(name);
            return layers.Count - 1;
        }
    }

    /// <summary>Editor-only drawing: does nothing in a player.</summary>
    public static class Gizmos
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>A camera feed. This machine has no camera: the device list is empty and Play starts nothing.</summary>
    public class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName) { this.deviceName = deviceName; }
        public static WebCamDevice[] devices => new WebCamDevice[0];
        public string deviceName { get; set; }
        public int videoRotationAngle => 0;
        public void Play() { }
        public void Stop() { }
    }

    public struct WebCamDevice
    {
        public string name { get; }
        public bool isFrontFacing { get; }
    }
}
