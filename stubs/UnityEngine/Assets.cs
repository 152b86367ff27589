// Stand-in for Unity's asset types (Sprite, Texture, Texture2D, Material, Shader, AudioClip) and the blank placeholders
// that stand for missing art and sound. Own code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 100;
        public virtual int height { get; set; } = 100;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Accepts any non-empty image data; the stand-in decodes no pixels, so the size stays as it was.</summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border => Vector4.zero;
        /// <summary>Local bounds in world units: the pixel size over pixels per unit, centred on the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f);
                Vector3 centre = new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0);
                return new Bounds(centre, size);
            }
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Holds named floats, colours, vectors and textures.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
        Material() { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out object v) && v is float f ? f : 0f;
        public void SetColor(string n, Color v) => props[n] = v;
        public Color GetColor(string n) => props.TryGetValue(n, out object v) && v is Color c ? c : Color.white;
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => props.TryGetValue(n, out object v) ? v as Texture : null;
    }

    /// <summary>A text file shipped in a Resources folder.</summary>
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        /// <summary>Makes a clip of the given name and length, as the host does for its sound assets.</summary>
        public static AudioClip Make(string name, float length) => new AudioClip { name = name, length = length };
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>Blank stand-ins for art and sound that the project does not ship.</summary>
    public static class Placeholder
    {
        public static bool Makes(Type t) => t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(Material);
        public static Object Make(Type t, string name)
        {
            if (t == typeof(Sprite)) return Sprite(name);
            if (t == typeof(AudioClip)) return AudioClip.Make(name, 1f);
            if (t == typeof(Material)) return new Material(Shader.Find("Sprites/Default")) { name = name };
            return new Texture2D(100, 100) { name = name };
        }
        /// <summary>A blank 100x100 pixel sprite (one world unit square) with the given name.</summary>
        public static Sprite Sprite(string name)
        {
            var tex = new Texture2D(100, 100) { name = name };
            Sprite s = UnityEngine.Sprite.Create(tex, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100f);
            s.name = name;
            return s;
        }
        public static void RegisterResource(string path, Object asset) => Resources.Register(path, asset);
    }
}
