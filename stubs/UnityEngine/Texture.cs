// Stand-in of Unity's Texture: size and sampling settings shared by every texture kind.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width, m_Height;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
        public int anisoLevel = 1;

        /// <summary>The pixels a Blit or ReadPixels can copy from, bottom row first (null when the texture holds none).</summary>
        internal virtual Color[] PixelData => null;
    }
}
