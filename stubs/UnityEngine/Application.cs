// Stand-in for the Unity engine (UnityEngine.Application, NetworkReachability): the player's settings; OpenURL only logs.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataPath;

        /// <summary>Where saves go; the host and tests set it.</summary>
        public static string persistentDataPath
        {
            get { return dataPath ?? (dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RunnerGame")); }
            set { dataPath = value; }
        }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static string version { get { return "1.0"; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }
}
