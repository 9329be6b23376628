/*
 * Stand-in for SideLoader: SL.Log writes the line to the console as SideLoader's log would.
 */
using System;

namespace SideLoader
{
    public static class SL
    {
        public static void Log(string log) => Console.WriteLine($"[SideLoader] {log}");
    }
}
