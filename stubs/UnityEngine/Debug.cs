// Part of the Unity engine stand-in: console logging.
using System;
using System.Linq;

namespace UnityEngine;

public static class Debug
{
    // Where the engine calls the game; the frames below say nothing about the game.
    private static readonly string[] DISPATCH_FRAME_MARKERS =
        { "System.Reflection.", "InvokeStub_", "UnityEngine.CoroutineScheduler.", "UnityEngine.EngineLoop." };

    public static void Log(object message) => Console.Out.WriteLine("[Debug] " + (message ?? "Null"));

    public static void LogError(object message) => Console.Out.WriteLine("[Error] " + (message ?? "Null"));

    internal static void LogException(Exception exception)
    {
        LogError(exception.GetType().Name + ": " + exception.Message);
        foreach (string line in (exception.StackTrace ?? string.Empty).Split('\n').TakeWhile(line => line.Length > 0 && !DISPATCH_FRAME_MARKERS.Any(line.Contains)))
        {
            Console.Out.WriteLine(line.TrimEnd('\r'));
        }
    }
}
