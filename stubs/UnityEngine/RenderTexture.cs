// Stand-in of Unity's RenderTexture: a render target whose pixels are what Camera.Render (background colour) or Graphics.Blit left.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        Color[] m_Pixels;

        /// <summary>Target of ReadPixels; null means the screen.</summary>
        public static RenderTexture active;

        static RenderTexture() { EngineLoop.OnReset += () => active = null; }

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }

        public bool Create() { return true; }

        internal Color[] Pixels
        {
            get
            {
                if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color[m_Width * m_Height];
                return m_Pixels;
            }
        }

        internal override Color[] PixelData => Pixels;

        internal void Fill(Color c)
        {
            Color[] p = Pixels;
            for (int i = 0; i < p.Length; i++) p[i] = c;
        }
    }
}
