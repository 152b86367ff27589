// The start: does the engine's part for the game's scripts. It builds each scene's objects in code, runs the frame loop and
// turns the commands read from standard input into input.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                new Session(Console.Out).Run(args, Console.In);
                return 0;
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("usage: Host [--portrait] [--mobile] [--scene NAME] [--seed N]   (commands on standard input)");
                return 2;
            }
        }
    }
}
