// Stand-in for the Unity engine (UnityEngine): Screen, Application and their enums; host settings reset by ResetState.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Screen.width and height are settable by the host and stay 1920 by 1080 unless changed;
        /// in Unity they are read-only and follow the real display.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void ResetState()
        {
            width = 1920; height = 1080;
            orientation = ScreenOrientation.LandscapeLeft;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string identifier { get; set; } = "com.example.game";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        // Host: every address OpenURL was given, in order.
        public static readonly List<string> openedUrls = new List<string>();

        /// <summary>
        /// Only prints and records the address and opens nothing, unlike Unity, which hands the URL
        /// to the system.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            openedUrls.Add(url);
        }

        internal static void ResetState()
        {
            platform = RuntimePlatform.Android;
            identifier = "com.example.game";
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            openedUrls.Clear();
        }
    }
}
