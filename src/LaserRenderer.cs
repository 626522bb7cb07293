using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The laser's current figure (points and colours, from a logo or an ILDA file), its two beam colours,
/// scale, X/Y roll angles and render mode. Z turns the pan pivot it sits on. Drawing is the engine's.
/// </summary>
public class LaserRenderer : MonoBehaviour
{
    public List<Points> listePoints = new List<Points>();
    public Color couleur1 = Color.white;
    public Color couleur2 = Color.white;
    public float echelle = 1f;
    public float angleX;
    public float angleY;
    public int typeRendu;

    Projecteur projecteur;

    /// <summary>
    /// Loads the first frame of app/System/Ilda/&lt;nom&gt;.ild, in the shipped files' format (5: 2D points,
    /// true colour). Coordinates go from -32768..32767 to -1..1; blanked points are black.
    /// </summary>
    public void chargerIlda(string nom)
    {
        string mac = Application.platform == RuntimePlatform.OSXPlayer ? "/.." : string.Empty;
        string chemin = Application.dataPath + mac + "/../System/Ilda/" + nom + ".ild";
        if (!File.Exists(chemin))
        {
            Debug.LogWarning("Fichier ILDA introuvable : " + chemin);
            return;
        }
        byte[] d = File.ReadAllBytes(chemin);
        int nb = (d[24] << 8) | d[25];
        List<Points> figure = new List<Points>();
        // 32-byte header, then 8 bytes a point: X, Y, status, B, G, R.
        for (int i = 0, pos = 32; i < nb; i++, pos += 8)
        {
            Color c = new Color(d[pos + 7] / 255f, d[pos + 6] / 255f, d[pos + 5] / 255f);
            if ((d[pos + 4] & 0x40) != 0)
            {
                c = Color.black;   // blanked
            }
            figure.Add(new Points(new Vector3(Coordonnee(d, pos), Coordonnee(d, pos + 2), 0f), c));
        }
        listePoints = figure;
    }

    static float Coordonnee(byte[] d, int i)
    {
        return ((short)((d[i] << 8) | d[i + 1])) / 32768f;
    }

    public void ChargerLogo(LogoLaser logo)
    {
        listePoints = new List<Points>(logo.listePoints);
    }

    public void ModifierCouleur(Color c1, Color c2)
    {
        couleur1 = c1;
        couleur2 = c2;
    }

    /// <summary>
    /// The figure scale follows projecteur.scaleZoom, between 1 and angleMax/angleMin.
    /// </summary>
    public void zoomer(float angleMin, float angleMax)
    {
        if (projecteur == null)
        {
            projecteur = GetComponentInParent<Projecteur>();
        }
        echelle = Mathf.Clamp(projecteur.scaleZoom, 1f, angleMax / angleMin);
    }

    public void transformationX(float a)
    {
        angleX = (angleX + a) % 360f;
    }

    public void transformationY(float a)
    {
        angleY = (angleY + a) % 360f;
    }

    public void transformationZ(float a)
    {
        transform.Rotate(0, 0, a, Space.Self);
    }

    public void reinitX()
    {
        angleX = 0f;
    }

    public void reinitY()
    {
        angleY = 0f;
    }

    public void reinitZ()
    {
        Vector3 e = transform.localEulerAngles;
        e.z = 0f;
        transform.localEulerAngles = e;
    }

    public void modifierTypeRendu(int type)
    {
        typeRendu = type;
    }
}
