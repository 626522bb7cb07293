// Stand-in of Unity's Texture2D: a real pixel array (row 0 at the bottom) with Get/SetPixel(s) and ReadPixels.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Init(width, height, textureFormat);
        }

        /// <summary>Copy (Object.Instantiate).</summary>
        Texture2D(Texture2D source)
        {
            Init(source.width, source.height, source.format);
            m_Pixels = (Color[])source.m_Pixels.Clone();
            filterMode = source.filterMode;
            wrapMode = source.wrapMode;
            anisoLevel = source.anisoLevel;
        }

        void Init(int w, int h, TextureFormat f)
        {
            m_Width = Math.Max(0, w);
            m_Height = Math.Max(0, h);
            format = f;
            m_Pixels = new Color[m_Width * m_Height];
        }

        internal override Color[] PixelData => m_Pixels;

        // What the format can hold: 8 bits per channel, no alpha for RGB24 (reads 1).
        Color Store(Color c)
        {
            switch (format)
            {
                case TextureFormat.RGB24: return new Color(Q(c.r), Q(c.g), Q(c.b), 1f);
                case TextureFormat.ARGB32:
                case TextureFormat.RGBA32: return new Color(Q(c.r), Q(c.g), Q(c.b), Q(c.a));
                default: return c;
            }
        }

        static float Q(float v) => (float)Math.Round(Mathf.Clamp01(v) * 255f) / 255f;

        int Wrap(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp) return Math.Min(Math.Max(v, 0), size - 1);
            v %= size;
            return v < 0 ? v + size : v;
        }

        /// <summary>Pixel (x, y), y from the bottom; out-of-range coordinates wrap or clamp by wrapMode.</summary>
        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.clear;
            return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Store(color);
        }

        /// <summary>All pixels, row by row from the bottom.</summary>
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();

        public void SetPixels(Color[] colors) => SetPixels(0, 0, m_Width, m_Height, colors);

        /// <summary>Writes a block (colors row by row from the block's bottom).</summary>
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    m_Pixels[(y + j) * m_Width + x + i] = Store(colors[j * blockWidth + i]);
        }

        void CheckBlock(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > m_Width || y + h > m_Height)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + w + " > " + m_Width + " or " + y + " + " + h + " > " + m_Height + ")");
        }

        /// <summary>Unity uploads the pixels to the GPU here; this stand-in keeps them in memory only, so there is nothing to send.</summary>
        public void Apply() { }

        /// <summary>Copies the source rect of RenderTexture.active (of the screen when null: the main camera's background) to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            Color[] src = rt != null ? rt.Pixels : null;
            int sw = rt != null ? rt.width : Screen.width, sh = rt != null ? rt.height : Screen.height;
            Color screen = Color.black;
            if (rt == null)
            {
                Camera cam = Camera.main;
                if (cam != null && cam.targetTexture == null) screen = cam.backgroundColor;
                screen.a = 1f;
            }
            int sx0 = (int)source.x, sy0 = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
            {
                int sy = sy0 + j, dy = destY + j;
                if (sy < 0 || sy >= sh || dy < 0 || dy >= m_Height) continue;
                for (int i = 0; i < w; i++)
                {
                    int sx = sx0 + i, dx = destX + i;
                    if (sx < 0 || sx >= sw || dx < 0 || dx >= m_Width) continue;
                    m_Pixels[dy * m_Width + dx] = Store(src != null ? src[sy * sw + sx] : screen);
                }
            }
        }

        /// <summary>Replaces size, format and pixels by a decoded image (rows already bottom first).</summary>
        internal void SetDecoded(int width, int height, TextureFormat decodedFormat, Color[] pixels)
        {
            Init(width, height, decodedFormat);
            m_Pixels = pixels;
        }
    }
}
