// Stand-in of Unity's Graphics: Blit runs no shader; it copies the source's pixels (stretched) into the destination.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) => Blit(source, dest, mat, -1);

        /// <summary>dest null is the screen, which is the host's: nothing to keep.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            Color[] src = source != null ? source.PixelData : null;
            if (src == null || dest == null || source.width <= 0 || source.height <= 0) return;
            Color[] dst = dest.Pixels;
            int sw = source.width, sh = source.height, dw = dest.width, dh = dest.height;
            if (ReferenceEquals(src, dst)) return;
            for (int y = 0; y < dh; y++)
            {
                int sy = y * sh / dh;
                for (int x = 0; x < dw; x++) dst[y * dw + x] = src[sy * sw + x * sw / dw];
            }
        }
    }
}
