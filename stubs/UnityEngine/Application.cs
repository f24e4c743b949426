// Part of the Unity engine stand-in: the application, the device and its screen.
using System;

namespace UnityEngine;

public static class Application
{
    internal static bool smIsInternetReachable = true;

    public static int targetFrameRate { get; set; }

    public static NetworkReachability internetReachability =>
        smIsInternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

    // Nothing stops: EngineLoop.IsQuitRequested tells the host.
    public static void Quit()
    {
        EngineLoop.IsQuitRequested = true;
        Console.Out.WriteLine("[Application] Quit");
    }

    public static void OpenURL(string url) => Console.Out.WriteLine("[Application] OpenURL " + url);
}

public enum NetworkReachability
{
    NotReachable,
    ReachableViaLocalAreaNetwork = 2,
}

public static class Handheld
{
    public static void Vibrate() => Console.Out.WriteLine("[Handheld] Vibrate");
}

public static class Screen
{
    /// <summary>
    /// Fixed values in this stub, while Unity reports the device's actual screen size and dpi.
    /// </summary>
    public static int width => 1080;

    public static int height => 1920;

    public static float dpi => 160f;
}
