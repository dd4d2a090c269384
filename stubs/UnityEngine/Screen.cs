// Stand-in for UnityEngine.Screen: the screen size and density that the host sets.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static float dpi = 326f;
    }
}
