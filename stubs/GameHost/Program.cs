/*
 * The start: loads the world file (default world.xml beside the program, or --world <path>),
 * starts the plug-in through the host and runs each line read from standard input, printing what
 * it returns. --debug turns debug mode on.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GameHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var worldIndex = Array.IndexOf(args, "--world");
            var world = worldIndex >= 0 && worldIndex + 1 < args.Length ? args[worldIndex + 1] : Path.Combine(AppContext.BaseDirectory, "world.xml");
            Host.Start(XDocument.Load(world), args.Contains("--debug"));
            Console.WriteLine($"Debug mode {(Host.DebugMode ? "on" : "off")}. Commands: /{string.Join(" /", Host.CommandNames)}");

            string line;
            while ((line = Console.ReadLine()) != null)
                foreach (var output in Host.Run(line))
                    Console.WriteLine(output);
        }
    }
}
