// Stand-in of Unity's ImageConversion: PNG/JPG decoding (StbImageSharp) and PNG encoding (StbImageWriteSharp) of a Texture2D.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class ImageConversion
    {
        /// <summary>Decodes a PNG (RGBA32) or JPG (RGB24) into tex, resized to the image; false when the bytes are not an image.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (tex == null || data == null || data.Length == 0) return false;
            ImageResult img;
            try
            {
                img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (System.Exception)
            {
                return false;
            }
            int w = img.Width, h = img.Height;
            var pixels = new Color[w * h];
            for (int y = 0; y < h; y++)
            {
                int row = (h - 1 - y) * w * 4;
                for (int x = 0; x < w; x++)
                {
                    int k = row + x * 4;
                    pixels[y * w + x] = new Color32(img.Data[k], img.Data[k + 1], img.Data[k + 2], img.Data[k + 3]);
                }
            }
            bool png = data.Length > 4 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
            tex.SetDecoded(w, h, png ? TextureFormat.RGBA32 : TextureFormat.RGB24, pixels);
            return true;
        }

        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);

        /// <summary>A PNG (RGBA, 8 bits) of the texture, top row first as image files are.</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            Color[] pixels = tex.GetPixels();
            var data = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
            {
                int row = (h - 1 - y) * w * 4;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    int k = row + x * 4;
                    data[k] = c.r;
                    data[k + 1] = c.g;
                    data[k + 2] = c.b;
                    data[k + 3] = c.a;
                }
            }
            using (var ms = new MemoryStream())
            {
                new ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
    }
}
