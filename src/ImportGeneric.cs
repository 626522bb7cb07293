using UnityEngine;
using System.IO;

/// <summary>
/// Import dialog: loads an image file into thetexture and hands it to the scene settings; its preview
/// camera turns with the arrow buttons.
/// </summary>
public class ImportGeneric : MonoBehaviour
{
    public enum TypeImport
    {
        _Texture
    }

    public TypeImport typeImport;
    public Texture2D thetexture;
    public ReglageScene reglage;
    public Camera cameraPreview;
    public float vitesseRot = 1f;

    public void afficherImporter()
    {
        thetexture = null;
    }

    /// <summary>
    /// The dialog's OK: an unreadable or undecodable file leaves everything as it was.
    /// </summary>
    public void importer(string chemin)
    {
        if (!File.Exists(chemin))
        {
            Debug.LogWarning("Fichier introuvable : " + chemin);
            return;
        }
        Texture2D tex = new Texture2D(2, 2);
        if (!tex.LoadImage(File.ReadAllBytes(chemin)))
        {
            Debug.LogWarning("Image illisible : " + chemin);
            return;
        }
        thetexture = tex;
        if (typeImport == TypeImport._Texture)
        {
            reglage.changeTexture();
        }
        gameObject.SetActive(false);
    }

    // Same turns as ObjetSimpleScript: vitesseRot * 0.05 degrees about the preview point.
    public void TournerCamHaut()
    {
        cameraPreview.transform.RotateAround(new Vector3(0f, -200f, 0f), Vector3.left, -vitesseRot * 0.05f);
    }

    public void TournerCamBas()
    {
        cameraPreview.transform.RotateAround(new Vector3(0f, -200f, 0f), Vector3.left, vitesseRot * 0.05f);
    }

    public void TournerCamGauche()
    {
        cameraPreview.transform.RotateAround(new Vector3(0f, -200f, 0f), Vector3.up, vitesseRot * 0.05f);
    }

    public void TournerCamDroite()
    {
        cameraPreview.transform.RotateAround(new Vector3(0f, -200f, 0f), Vector3.up, -vitesseRot * 0.05f);
    }
}
