// Part of the Unity engine stand-in: device vibration, printed to the console.
using System;

namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.Out.WriteLine("[Handheld] Vibrate");
        }
    }
}
