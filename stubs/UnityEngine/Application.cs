// Stand-in of Unity's UnityEngine.Application: data path, platform (settable hooks), quitting with OnApplicationQuit and CancelQuit.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13 }

    public static class Application
    {
        private static bool s_QuitCancelled;
        private static bool s_Quitting;

        /// <summary>Hook-settable; by default the nearest "app/Data" folder above the working or program directory.</summary>
        public static string dataPath { get; set; } = DefaultDataPath();

        /// <summary>Hook-settable; LinuxPlayer by default and after EngineLoop.Reset.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>Sends OnApplicationQuit to every live script; unless one calls CancelQuit, EngineLoop.QuitRequested becomes true.</summary>
        public static void Quit()
        {
            // A Quit called from inside OnApplicationQuit is the same quit: it is ignored, as in Unity.
            if (s_Quitting) return;
            s_Quitting = true;
            s_QuitCancelled = false;
            try
            {
                EngineLoop.SendToAll("OnApplicationQuit");
            }
            finally
            {
                s_Quitting = false;
            }
            if (!s_QuitCancelled) EngineLoop.QuitRequested = true;
            s_QuitCancelled = false;
        }

        [Obsolete("CancelQuit is deprecated. Use the wantsToQuit event instead.")]
        public static void CancelQuit() { s_QuitCancelled = true; }

        internal static void ResetState()
        {
            platform = RuntimePlatform.LinuxPlayer;
            s_QuitCancelled = false;
        }

        private static string DefaultDataPath()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "app", "Data");
                    if (Directory.Exists(p)) return p;
                }
            }
            return Path.Combine(AppContext.BaseDirectory, "Data");
        }
    }
}
