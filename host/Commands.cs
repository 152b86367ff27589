// The host's commands: each line read from standard input becomes frames of game time and input.
using System;
using System.Globalization;
using System.IO;
using StandIn;
using UnityEngine;

namespace Host
{
    public static class Commands
    {
        /// <summary>Runs one command line; false when the session should end.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (w[0].ToLowerInvariant())
                {
                    case "wait": Engine.Run(F(w, 1)); break;
                    case "tap": Tap(new Vector2(F(w, 1), F(w, 2))); break;
                    case "hold": Hold(new Vector2(F(w, 1), F(w, 2)), F(w, 3)); break;
                    case "drag": Drag(w, p => p); break;
                    case "tapw": Tap(ToScreen(F(w, 1), F(w, 2))); break;
                    case "holdw": Hold(ToScreen(F(w, 1), F(w, 2)), F(w, 3)); break;
                    case "dragw": Drag(w, p => ToScreen(p.x, p.y)); break;
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), w.Length > 2 ? F(w, 2) : 0f); break;
                    case "click": Report(output, UIInput.Click(Rest(w, 1)), line); Engine.Step(); break;
                    case "slider": Report(output, UIInput.SetSlider(w[1], F(w, 2)), line); Engine.Step(); break;
                    case "dropdown": Report(output, UIInput.SetDropdown(w[1], (int)F(w, 2)), line); Engine.Step(); break;
                    case "dump": Dump.Print(output, w.Length > 1 ? Rest(w, 1) : null); break;
                    case "state": Dump.State(output); break;
                    case "quit": return false;
                    default: output.WriteLine("[host] unknown command: " + line); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                output.WriteLine("[host] bad command: " + line);
            }
            return !Engine.QuitRequested;
        }

        static float F(string[] w, int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        static string Rest(string[] w, int i) => string.Join(" ", w, i, w.Length - i);
        static void Report(TextWriter output, bool done, string line)
        {
            if (!done) output.WriteLine("[host] nothing to " + line);
        }

        static Vector2 ToScreen(float x, float y)
        {
            Camera cam = Camera.main;
            if (cam == null) throw new ArgumentException("no main camera");
            Vector3 s = cam.WorldToScreenPoint(new Vector3(x, y, 0));
            return new Vector2(s.x, s.y);
        }

        static void Press(Vector2 p) { Touch.Down(p); UIInput.PointerDown(p); }
        static void Move(Vector2 p) { Touch.Move(p); UIInput.PointerMove(p); }
        static void Release(Vector2 p) { Touch.Up(); UIInput.PointerUp(p); }

        static void Tap(Vector2 p)
        {
            Press(p);
            Engine.Step();
            Release(p);
            Engine.Step();
        }

        static void Hold(Vector2 p, float seconds)
        {
            Press(p);
            Engine.Run(seconds);
            Release(p);
            Engine.Step();
        }

        /// <summary>drag X1 Y1 X2 Y2 S [X3 Y3 S3 ...]: the finger goes down at the first point and moves through each next
        /// point over its seconds, then lifts.</summary>
        static void Drag(string[] w, Func<Vector2, Vector2> at)
        {
            if (w.Length < 6 || w.Length % 3 != 0) throw new ArgumentException("drag needs a start and then x y seconds per leg");
            Vector2 from = at(new Vector2(F(w, 1), F(w, 2)));
            Press(from);
            Engine.Step();
            for (int k = 3; k + 2 < w.Length; k += 3)
            {
                Vector2 to = at(new Vector2(F(w, k), F(w, k + 1)));
                int frames = Math.Max(1, (int)Math.Round(F(w, k + 2) / Engine.FrameTime));
                for (int i = 1; i <= frames && !Engine.QuitRequested; i++)
                {
                    Move(Vector2.Lerp(from, to, i / (float)frames));
                    Engine.Step();
                }
                from = to;
            }
            Release(from);
            Engine.Step();
        }

        static void Key(KeyCode k, float seconds)
        {
            InputState.PressKey(k);
            if (seconds > 0) Engine.Run(seconds); else Engine.Step();
            InputState.ReleaseKey(k);
            Engine.Step();
        }
    }
}
