// Part of the Unity engine stand-in: console logging.
using System;

namespace UnityEngine;

public static class Debug
{
    /// <summary>
    /// Prints to standard output, not to a Unity console.
    /// </summary>
    public static void Log(object message) => Console.Out.WriteLine("[Debug] " + (message ?? "Null"));

    public static void LogError(object message) => Console.Out.WriteLine("[Error] " + (message ?? "Null"));

    internal static void LogException(Exception exception) => LogError(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
}
