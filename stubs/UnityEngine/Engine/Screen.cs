// Stand-in for UnityEngine (engine): Screen, Resolution, FullScreenMode, ScreenCapture. The screen is a
// plain holder: 1920x1080 windowed at 60 Hz until SetResolution changes it; the available resolutions
// are a fixed list for this machine.
using System;

namespace UnityEngine
{
    public enum FullScreenMode
    {
        FullScreenWindow = 1,
        Windowed = 3
    }

    [Serializable]
    public struct Resolution
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;
        [SerializeField] private int m_RefreshRate;

        public int width { get => m_Width; set => m_Width = value; }
        public int height { get => m_Height; set => m_Height = value; }
        public int refreshRate { get => m_RefreshRate; set => m_RefreshRate = value; }

        public override string ToString()
        {
            return m_Width + " x " + m_Height + " @ " + m_RefreshRate + "Hz";
        }
    }

    public static class Screen
    {
        private static int s_width;
        private static int s_height;
        private static int s_refreshRate;
        private static FullScreenMode s_mode;

        static Screen()
        {
            Clear();
            EngineLoop.OnReset += Clear;
        }

        private static void Clear()
        {
            s_width = 1920;
            s_height = 1080;
            s_refreshRate = 60;
            s_mode = FullScreenMode.Windowed;
        }

        public static int width => s_width;

        public static int height => s_height;

        public static Resolution currentResolution =>
            new Resolution { width = s_width, height = s_height, refreshRate = s_refreshRate };

        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        public static bool fullScreen
        {
            get => s_mode != FullScreenMode.Windowed;
            set => s_mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // The new size takes effect at once here, whereas Unity applies a resolution change
            // when the current frame ends; a refresh rate of zero or below keeps the previous
            // rate.
            s_width = width;
            s_height = height;
            if (preferredRefreshRate > 0)
            {
                s_refreshRate = preferredRefreshRate;
            }
            fullScreen = fullscreen;
        }
    }

    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture()
        {
            // Always a blank (transparent black) texture at the screen size, since nothing is
            // rendered; Unity's call returns the captured frame.
            return new Texture2D(Screen.width, Screen.height);
        }
    }
}
