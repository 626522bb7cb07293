// Stand-in of Unity's UnityEngine.WWW: reads a local file (file:// URL or plain path) at once; other hosts are not reached.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private MovieTexture m_Movie;

        public WWW(string url)
        {
            this.url = url;
            bytes = Array.Empty<byte>();
            if (url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                error = "Only local files can be read here: " + url;
                return;
            }
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string url { get; }
        public bool isDone { get { return true; } }
        public byte[] bytes { get; }

        /// <summary>null on success, else the reason the file couldn't be read.</summary>
        public string error { get; }

        /// <summary>The video as a MovieTexture (its frames are not decoded).</summary>
        public MovieTexture movie { get { return m_Movie ?? (m_Movie = new MovieTexture { name = Path.GetFileName(url) }); } }

        public override bool keepWaiting { get { return false; } }
    }
}
