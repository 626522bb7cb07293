using UnityEngine;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Screenshot of the whole screen, written as a PNG into Media/Screenshots3D beside the program.
/// </summary>
public class captureEcran : MonoBehaviour
{
    public void capturer()
    {
        StartCoroutine(capturerFinImage());
    }

    /// <summary>
    /// The screen is read at the end of the frame, once everything is drawn.
    /// </summary>
    IEnumerator capturerFinImage()
    {
        yield return new WaitForEndOfFrame();
        int largeur = Screen.width;
        int hauteur = Screen.height;
        Texture2D image = new Texture2D(largeur, hauteur, TextureFormat.ARGB32, false);
        image.ReadPixels(new Rect(0, 0, largeur, hauteur), 0, 0);
        image.Apply();
        byte[] bytes = image.EncodeToPNG();
        Destroy(image);

        string mac = string.Empty;
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            mac = "/..";
        }
        string dossier = Application.dataPath + mac + "/../Media/Screenshots3D/";
        Directory.CreateDirectory(dossier);
        string fichier = dossier + "capture_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ".png";
        File.WriteAllBytes(fichier, bytes);
    }
}
