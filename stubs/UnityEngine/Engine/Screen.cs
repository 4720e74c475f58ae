// Stand-in for Unity (UnityEngine): Screen, Resolution, Cursor, QualitySettings — display settings kept as values.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Display, cursor and quality settings are only stored values here; unlike Unity, nothing
    /// changes a real window or display.
    /// </summary>
    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        static readonly (int w, int h)[] modes = { (800, 600), (1024, 768), (1280, 720), (1280, 1024), (1366, 768), (1600, 900), (1920, 1080), (2560, 1440), (3840, 2160) };
        static Resolution display = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        /// <summary>Set by the host: the size of its window (and of the display it stands for).</summary>
        public static void SetSize(int w, int h)
        {
            width = w;
            height = h;
            display.width = w;
            display.height = h;
        }

        public static Resolution currentResolution => display;

        /// <summary>The usual modes that fit the display, smallest first, ending with the display's own.</summary>
        public static Resolution[] resolutions
        {
            get
            {
                var list = new List<Resolution>();
                // The modes come from a fixed list of common sizes, unlike Unity, which reports
                // the display's own modes.
                foreach (var (w, h) in modes)
                    if (w <= display.width && h <= display.height && (w != display.width || h != display.height))
                        list.Add(new Resolution { width = w, height = h, refreshRate = display.refreshRate });
                list.Add(display);
                return list.ToArray();
            }
        }

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int masterTextureLimit { get; set; }
    }
}
