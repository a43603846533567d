// The library's start: plays the game's and the engine's part around the ads layer, on the engine
// stand-in in stubs/UnityEngine.
using System;

namespace TelmeNo.Mob.Example
{
    internal static class Program
    {
        private static void Main()
        {
            Console.WriteLine("started");
        }
    }
}
