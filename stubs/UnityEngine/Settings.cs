// Stand-in for the Unity engine (UnityEngine.Screen/Resolution/SleepTimeout/SystemInfo/Caching): a fixed phone-like device that records what is set on it.
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi => 320f;
        public static bool fullScreen { get; private set; } = true;
        public static Resolution currentResolution => new Resolution { width = 1080, height = 1920, refreshRate = 60 };
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        /// <summary>
        /// These values change at once here, whereas Unity applies a new resolution only when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;
        public static int graphicsMemorySize => 1024;
        public static int processorFrequency => 2000;
    }

    public static class Caching
    {
        public static bool ready => true;
        public static bool CleanCache() => true;
    }
}
