using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Partner look: the listed UI images take the skin colour.
/// </summary>
public class SkinManager : MonoBehaviour
{
    public List<Image> listeImages;
    public Color couleurSkin = Color.white;

    public void GenererSkinPelbetecLighting()
    {
        foreach (Image image in listeImages)
        {
            image.color = couleurSkin;
        }
    }
}
