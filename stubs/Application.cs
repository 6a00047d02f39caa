// Stand-in for Unity (UnityEngine): the application and a plain fixed screen. Written for this
// project's scripts; it is not the engine.
using System;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Tells the host that the game has quit.
        /// </summary>
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen,
        Windowed
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static bool fullScreen;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = 1920, height = 1080 }; }
        }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            fullScreen = fullscreenMode != FullScreenMode.Windowed;
        }
    }
}
