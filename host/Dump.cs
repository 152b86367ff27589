// The host's dump and state commands: what a player would see, as text.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host
{
    /// <summary>
    /// Both commands write plain lines tagged "[dump]" or "[state]" to the given writer.
    /// </summary>
    public static class Dump
    {
        /// <summary>Prints the active objects (or the subtree of the named one): path, world position, screen pixel and each component's visible state.</summary>
        public static void Print(TextWriter output, string name)
        {
            output.WriteLine("[dump] scene " + Engine.ActiveScene + ", t=" + F(Time.time) + "s");
            // With no name, only active objects under every root are listed; with a name, that
            // object's whole subtree is listed, inactive parts included.
            if (name == null)
            {
                foreach (GameObject root in Engine.Roots()) Walk(output, root.transform, false);
                return;
            }
            GameObject go = Find(name);
            if (go == null) output.WriteLine("[dump] no object " + name);
            else Walk(output, go.transform, true);
        }

        static GameObject Find(string name)
        {
            // The search includes inactive objects and stops at the first match in root order,
            // parents before children, so a duplicate name yields the first one found.
            foreach (GameObject root in Engine.Roots())
                foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
                    if (t.name == name || t.GetPath().EndsWith("/" + name) || t.GetPath() == name) return t.gameObject;
            return null;
        }

        static void Walk(TextWriter output, Transform t, bool includeInactive)
        {
            // Returning here also skips the children, so an inactive parent hides its whole
            // subtree.
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            var line = new StringBuilder(t.GetPath());
            // This marker can appear only in a named dump, since other inactive objects were
            // skipped above.
            if (!t.gameObject.activeInHierarchy) line.Append(" (inactive)");
            Vector3 p = t.position;
            line.Append(" (").Append(F(p.x)).Append(", ").Append(F(p.y)).Append(", ").Append(F(p.z)).Append(")");
            Vector2? px = ScreenPixel(t);
            // Pixels are rounded to whole numbers; objects with no screen position simply omit
            // "px".
            if (px.HasValue) line.Append(" px(").Append(Mathf.RoundToInt(px.Value.x)).Append(", ").Append(Mathf.RoundToInt(px.Value.y)).Append(")");
            foreach (Component c in t.GetComponents<Component>())
            {
                string s = Describe(c);
                if (s != null) line.Append(" | ").Append(s);
            }
            output.WriteLine(line.ToString());
            foreach (Transform child in t) Walk(output, child, includeInactive);
        }

        static Vector2? ScreenPixel(Transform t)
        {
            // UI elements under a canvas are placed through RectTransformUtility: an overlay
            // canvas needs a null camera, other canvases use their own world camera.
            Canvas canvas = t.GetComponentInParent<Canvas>();
            if (canvas != null && t is RectTransform)
            {
                Camera cam = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
                return RectTransformUtility.WorldToScreenPoint(cam, t.position);
            }
            // Everything else is projected through the main camera; with none, no pixel is given.
            Camera main = Camera.main;
            if (main == null) return null;
            Vector3 s = main.WorldToScreenPoint(t.position);
            return new Vector2(s.x, s.y);
        }

        static string Describe(Component c)
        {
            // The first matching case wins, so Button and the others are handled before the
            // general Behaviour case, and every Transform, RectTransform included, prints nothing.
            switch (c)
            {
                case Transform _: return null;
                case SpriteRenderer sr: return "SpriteRenderer(" + (sr.sprite ? sr.sprite.name : "none") + " a=" + F(sr.color.a) + Off(sr.enabled) + ")";
                case TMP_Text tmp: return c.GetType().Name + "(\"" + tmp.text + "\" a=" + F(tmp.color.a) + Off(tmp.enabled) + ")";
                // The fill is shown only when the image is partly filled, below 1.
                case Image img: return "Image(" + (img.sprite ? img.sprite.name : "none") + " a=" + F(img.color.a) + (img.fillAmount < 1 ? " fill=" + F(img.fillAmount) : "") + Off(img.enabled) + ")";
                case Button b: return "Button" + (b.interactable ? "" : "(not interactable)");
                case Toggle tg: return "Toggle(" + (tg.isOn ? "on" : "off") + ")";
                case Slider sl: return "Slider(" + F(sl.value) + ")";
                // The option's text is added only when the value indexes an existing option.
                case TMP_Dropdown dd: return "Dropdown(" + dd.value + (dd.value < dd.options.Count ? " \"" + dd.options[dd.value].text + "\"" : "") + ")";
                case ScrollSnapBase snap: return c.GetType().Name + "(page " + snap.CurrentPage + ")";
                case AudioSource au: return "AudioSource(" + (au.clip ? au.clip.name : "none") + (au.isPlaying ? " playing" : "") + ")";
                case Camera cam: return "Camera(size " + F(cam.orthographicSize) + Off(cam.enabled) + ")";
                case Animator an: return "Animator(" + an.CurrentState + Off(an.enabled) + ")";
                case ParticleSystem ps: return "ParticleSystem(" + (ps.isPlaying ? "playing" : "stopped") + (ps.EmittedPoints.Count > 0 ? ", " + ps.EmittedPoints.Count + " emitted" : "") + ")";
                case Collider2D col: return c.GetType().Name + (col.enabled ? "" : "(off)");
                // Only behaviours whose type lies outside Engine's assembly are listed by type
                // name; other unmatched components print nothing.
                case Behaviour b when b.GetType().Assembly != typeof(Engine).Assembly: return c.GetType().Name + Off(b.enabled);
            }
            return null;
        }

        static string Off(bool enabled) => enabled ? "" : " off";
        /// <summary>
        /// Up to two decimals, invariant culture so the point is always ".", e.g. 2.346 gives
        /// "2.35" and 3 gives "3".
        /// </summary>
        static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>Prints the scene, the game state, the current puzzle key and the save folder.</summary>
        public static void State(TextWriter output)
        {
            output.WriteLine("[state] scene " + Engine.ActiveScene);
            GameStateController gsc = GameStateController.Get();
            // The game-state lines are written only when a controller is found.
            if (gsc != null)
            {
                output.WriteLine("[state] game state " + gsc.CurrentState);
                // A null current diorama leaves its type blank in the line instead of throwing.
                if (gsc.DioramaTransitionController != null)
                    output.WriteLine("[state] diorama " + gsc.CurrentDiorama?.DioramaType + ", puzzle key " + gsc.DioramaTransitionController.CurrentState);
            }
            output.WriteLine("[state] saves in " + Application.persistentDataPath);
        }
    }
}
