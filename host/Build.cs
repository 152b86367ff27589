// Small helpers the scene builders use to make objects in code, with blank art.
using System;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Makes scene objects in code with blank art. Obj places a new object at a local position
    /// under an optional parent. Sprite, WorldText and MainCamera build on Obj. Rect, Image, Text
    /// and the control builders stack on one another for UI. Sprites always come from
    /// Placeholder.Sprite by name, so an object's name doubles as its art key. The curve helpers
    /// give a plain 0-to-1 ramp and a single rise-and-fall.
    /// </summary>
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            // Passing false keeps the local transform, so the position set next is relative to the
            // parent; with no parent it is a world position.
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>A blank sprite object named after its sprite.</summary>
        public static SpriteRenderer Sprite(string name, Transform parent, float x = 0, float y = 0, float z = 0, string sprite = null, int order = 0)
        {
            SpriteRenderer sr = Obj(name, parent, x, y, z).AddComponent<SpriteRenderer>();
            // With no sprite name given, the object's own name is the art key.
            sr.sprite = Placeholder.Sprite(sprite ?? name);
            sr.sortingOrder = order;
            return sr;
        }

        public static Camera MainCamera(float size = 5f)
        {
            // The z of -10 puts the camera in front of objects at z 0; Canvas reads this z back
            // for its plane distance.
            GameObject go = Obj("Main Camera", null, 0, 0, -10);
            go.tag = "MainCamera";
            Camera cam = go.AddComponent<Camera>();
            cam.orthographicSize = size;
            return cam;
        }

        /// <summary>A canvas: overlay (laid out in pixels) when no camera is given, else on that camera.</summary>
        public static Canvas Canvas(string name, Camera camera = null, Transform parent = null)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            Canvas c = go.AddComponent<Canvas>();
            // Without a camera the canvas is a screen overlay laid out in pixels; with one it
            // renders on that camera.
            c.renderMode = camera == null ? RenderMode.ScreenSpaceOverlay : RenderMode.ScreenSpaceCamera;
            c.worldCamera = camera;
            // The plane distance is the camera's distance to z 0: a camera at z -10 gives 10, so
            // the canvas lies on the same plane as the sprites.
            c.planeDistance = camera == null ? 100f : -camera.transform.position.z;
            return c;
        }

        public static RectTransform Rect(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            var rt = (RectTransform)go.transform;
            rt.anchoredPosition = new Vector2(x, y);
            rt.sizeDelta = new Vector2(w, h);
            return rt;
        }

        public static Image Image(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, float alpha = 1f)
        {
            // The image's sprite is looked up by the object's name, so two images with the same
            // name share art.
            Image img = Rect(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
            img.sprite = Placeholder.Sprite(name);
            img.color = new Color(1, 1, 1, alpha);
            return img;
        }

        public static TextMeshProUGUI Text(string name, Transform parent, string text = "", float x = 0, float y = 0, float alpha = 1f)
        {
            // Every screen text gets a fixed 300 by 60 box, whatever its content.
            TextMeshProUGUI t = Rect(name, parent, x, y, 300, 60).gameObject.AddComponent<TextMeshProUGUI>();
            t.text = text;
            t.color = new Color(1, 1, 1, alpha);
            return t;
        }

        public static TextMeshPro WorldText(string name, Transform parent, string text = "", float x = 0, float y = 0, float z = 0, float alpha = 1f)
        {
            TextMeshPro t = Obj(name, parent, x, y, z).AddComponent<TextMeshPro>();
            t.text = text;
            t.color = new Color(1, 1, 1, alpha);
            return t;
        }

        /// <summary>A button with a blank image and a text label child.</summary>
        public static Button Button(string name, Transform parent, float x = 0, float y = 0, string label = null)
        {
            // Buttons are 160 by 40, and the label falls back to the button's name when none is
            // given.
            Image img = Image(name, parent, x, y, 160, 40);
            Text("Label", img.transform, label ?? name);
            return img.gameObject.AddComponent<Button>();
        }

        public static Toggle Toggle(string name, Transform parent, float x = 0, float y = 0)
        {
            Image img = Image(name, parent, x, y, 40, 40);
            return img.gameObject.AddComponent<Toggle>();
        }

        public static Slider Slider(string name, Transform parent, float x = 0, float y = 0)
        {
            Image img = Image(name, parent, x, y, 200, 20);
            return img.gameObject.AddComponent<Slider>();
        }

        public static TMP_Dropdown Dropdown(string name, Transform parent, float x = 0, float y = 0)
        {
            Image img = Image(name, parent, x, y, 200, 40);
            Text("Label", img.transform);
            return img.gameObject.AddComponent<TMP_Dropdown>();
        }

        public static EventSystem EventSystem() => Obj("EventSystem").AddComponent<EventSystem>();

        /// <summary>An AudioSource that waits to be played, as a scene's sources do.</summary>
        public static AudioSource Source(GameObject go)
        {
            AudioSource s = go.AddComponent<AudioSource>();
            // Without this the source would start playing as soon as its object wakes.
            s.playOnAwake = false;
            return s;
        }

        public static AnimationCurve Linear01() => AnimationCurve.Linear(0, 0, 1, 1);
        /// <summary>
        /// The curve goes 0 at time 0, 1 at time 0.5 and 0 at time 1.
        /// </summary>
        public static AnimationCurve Bump() => new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
    }
}
