// One run of the game: options, the first scene, and the command loop.
using System;
using System.Globalization;
using System.IO;
using StandIn;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Writes everything to the given writer: the start line, scene and audio events, and command
    /// output.
    /// </summary>
    public sealed class Session
    {
        readonly TextWriter output;

        public Session(TextWriter output) { this.output = output; }

        /// <summary>Starts the game with the given options, then runs each command line until quit or the end of input.</summary>
        public void Run(string[] args, TextReader input)
        {
            bool portrait = false, mobile = false;
            string scene = "PresceneLoader";
            int seed = 0;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--portrait": portrait = true; break;
                    case "--mobile": mobile = true; break;
                    // Arg reads the value at the pre-incremented index, so the loop skips past
                    // that value on its next step.
                    case "--scene": scene = Arg(args, ++i); break;
                    case "--seed": seed = int.Parse(Arg(args, ++i), CultureInfo.InvariantCulture); break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            Start(portrait, mobile, seed, scene);
            string line;
            // Stops when the engine asks to quit, when input runs out, or when a command returns
            // false.
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                // Trimming comes first, so indented comment lines and lines of only spaces are
                // skipped as well.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (!Commands.Execute(line, output)) break;
            }
            // Printed only when the engine itself asked to quit, not when input simply ran out.
            if (Engine.QuitRequested) output.WriteLine("[quit]");
            output.Flush();
        }

        /// <summary>
        /// With args ["--seed"], Arg(args, 1) throws "missing value for --seed", and Main reports
        /// that as a usage error.
        /// </summary>
        static string Arg(string[] args, int i)
        {
            if (i >= args.Length) throw new ArgumentException("missing value for " + args[i - 1]);
            return args[i];
        }

        void Start(bool portrait, bool mobile, int seed, string scene)
        {
            Engine.Reset();
            Engine.Log = output;
            Settings.Apply(portrait, mobile);
            // The same --seed, which defaults to 0, gives the same random sequence from one run to
            // the next.
            UnityEngine.Random.InitState(seed);
            Scenes.RegisterAll();
            // Static handlers on static events: removing before adding keeps exactly one
            // subscription, even when Start runs again in the same process.
            Engine.SceneLoaded -= PrintScene;
            Engine.SceneLoaded += PrintScene;
            AudioEvents.Played -= PrintAudio;
            AudioEvents.Played += PrintAudio;
            // Screen is read here and by the scene builders only after Settings.Apply has run.
            output.WriteLine("[start] " + Screen.width + "x" + Screen.height + (mobile ? " mobile" : "") + ", saves in " + Application.persistentDataPath);
            Engine.LoadSceneNow(scene);
        }

        /// <summary>
        /// These are static methods, so they write to Engine.Log, which Start has set to this
        /// session's output.
        /// </summary>
        static void PrintScene(string name) => Engine.Log.WriteLine("[scene] " + name);
        static void PrintAudio(string clip) => Engine.Log.WriteLine("[audio] " + clip);
    }
}
