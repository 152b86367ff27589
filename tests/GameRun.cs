// Runs the game through the host as a player would: options, a fresh save folder and typed commands.
using System;
using System.IO;
using Host;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class GameRun : IDisposable
    {
        static int runs;
        public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + "-" + ++runs);
        public string Output { get; private set; } = "";

        public GameRun() { Directory.CreateDirectory(SaveDir); }

        /// <summary>Starts the game with the given options, runs the commands and returns what the host printed.</summary>
        public string Play(string commands, params string[] args)
        {
            Settings.DataDir = SaveDir;
            var writer = new StringWriter();
            new Session(writer).Run(args, new StringReader(commands));
            Output = writer.ToString();
            return Output;
        }

        /// <summary>Runs more commands in the running game, without restarting it.</summary>
        public string More(string commands)
        {
            var writer = new StringWriter();
            Engine.Log = writer;
            foreach (string line in commands.Split('\n'))
                if (line.Trim().Length > 0) Commands.Execute(line.Trim(), writer);
            return writer.ToString();
        }

        public void Dispose()
        {
            Settings.DataDir = null;
            try { Directory.Delete(SaveDir, true); } catch (IOException) { }
        }
    }
}
