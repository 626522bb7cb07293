// Stand-in of Unity's UnityEngine.SystemInfo: fixed graphics facts of the plain stand-in, real processor count.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string graphicsDeviceName { get { return "Stand-in"; } }
        public static string graphicsDeviceVersion { get { return "Stand-in"; } }
        public static int graphicsShaderLevel { get { return 50; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }

        [Obsolete("supportsRenderTextures always returns true, no need to call it")]
        public static bool supportsRenderTextures { get { return true; } }
    }
}
