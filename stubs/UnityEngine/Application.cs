// Part of the Unity engine stand-in: application-wide settings and requests, printed to the console.
using System;

namespace UnityEngine
{
    public static class Application
    {
        private static int smTargetFrameRate = -1;
        private static bool smIsInternetReachable = true;

        public static int targetFrameRate
        {
            get { return smTargetFrameRate; }
            set { smTargetFrameRate = value; }
        }

        /// <summary>
        /// Wi-Fi when reachable. EngineLoop.SetInternetReachable switches it.
        /// </summary>
        public static NetworkReachability internetReachability =>
            smIsInternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>
        /// The game is an Android build.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static bool isEditor => false;

        public static bool isMobilePlatform => true;

        /// <summary>
        /// Nothing stops: the request is recorded in EngineLoop.IsQuitRequested for the host.
        /// </summary>
        public static void Quit()
        {
            EngineLoop.IsQuitRequested = true;
            Console.Out.WriteLine("[Application] Quit");
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[Application] OpenURL " + url);
        }

        internal static void SetInternetReachable(bool isReachable)
        {
            smIsInternetReachable = isReachable;
        }
    }
}
