using UnityEngine;

/// <summary>
/// Generated textures shared by the light cookies, made on first use.
/// </summary>
public static class TextureManager
{
    static Texture2D mWashTex;
    static Texture2D mFlouTex;

    /// <summary>
    /// A soft round spot: white at the centre fading to black at the edge.
    /// </summary>
    public static Texture2D washTex
    {
        get
        {
            if (mWashTex == null)
            {
                mWashTex = genererDisque(64, 0f);
            }
            return mWashTex;
        }
    }

    /// <summary>
    /// 64x64 pixels: a white disc with a blurred edge on black.
    /// </summary>
    public static Texture2D flouTex
    {
        get
        {
            if (mFlouTex == null)
            {
                mFlouTex = genererDisque(64, 0.6f);
            }
            return mFlouTex;
        }
    }

    /// <summary>
    /// Full white inside rayonPlein (fraction of the radius), then a linear fade to black at the
    /// radius.
    /// </summary>
    static Texture2D genererDisque(int dim, float rayonPlein)
    {
        Texture2D tex = new Texture2D(dim, dim);
        float centre = (dim - 1) / 2f;
        for (int x = 0; x < dim; x++)
        {
            for (int y = 0; y < dim; y++)
            {
                float d = Mathf.Sqrt((x - centre) * (x - centre) + (y - centre) * (y - centre)) / (dim / 2f);
                float v = Mathf.Clamp01((1f - d) / (1f - rayonPlein));
                tex.SetPixel(x, y, new Color(v, v, v, 1f));
            }
        }
        tex.Apply();
        return tex;
    }
}
