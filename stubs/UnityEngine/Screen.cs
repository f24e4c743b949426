// Part of the Unity engine stand-in: screen size and density, set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        private static int smWidth = 1080;
        private static int smHeight = 1920;
        private static float smDpi = 160f;

        public static int width => smWidth;

        public static int height => smHeight;

        public static float dpi => smDpi;

        internal static void Set(int width, int height, float dpi)
        {
            smWidth = width;
            smHeight = height;
            smDpi = dpi;
        }
    }
}
