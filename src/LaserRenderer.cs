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

    // ILDA default palette (64 colours, R G B) for the indexed formats 0 and 1.
    static readonly byte[] paletteIlda =
    {
        255,0,0, 255,16,0, 255,32,0, 255,48,0, 255,64,0, 255,80,0, 255,96,0, 255,112,0,
        255,128,0, 255,144,0, 255,160,0, 255,176,0, 255,192,0, 255,208,0, 255,224,0, 255,240,0,
        255,255,0, 224,255,0, 192,255,0, 160,255,0, 128,255,0, 96,255,0, 64,255,0, 32,255,0,
        0,255,0, 0,255,36, 0,255,73, 0,255,109, 0,255,146, 0,255,182, 0,255,219, 0,255,255,
        0,227,255, 0,198,255, 0,170,255, 0,142,255, 0,113,255, 0,85,255, 0,56,255, 0,28,255,
        0,0,255, 32,0,255, 64,0,255, 96,0,255, 128,0,255, 160,0,255, 192,0,255, 224,0,255,
        255,0,255, 255,32,255, 255,64,255, 255,96,255, 255,128,255, 255,160,255, 255,192,255, 255,224,255,
        255,255,255, 255,224,224, 255,192,192, 255,160,160, 255,128,128, 255,96,96, 255,64,64, 255,32,32
    };

    /// <summary>
    /// Loads the first frame of app/System/Ilda/&lt;nom&gt;.ild (".ild" added when nom has no extension).
    /// Coordinates go from -32768..32767 to -1..1; blanked points are black.
    /// </summary>
    public void chargerIlda(string nom)
    {
        string mac = Application.platform == RuntimePlatform.OSXPlayer ? "/.." : string.Empty;
        string chemin = Application.dataPath + mac + "/../System/Ilda/" + nom + (Path.HasExtension(nom) ? string.Empty : ".ild");
        if (!File.Exists(chemin))
        {
            Debug.LogWarning("Fichier ILDA introuvable : " + chemin);
            return;
        }
        byte[] d = File.ReadAllBytes(chemin);
        List<Points> figure = new List<Points>();
        int pos = 0;
        while (pos + 32 <= d.Length && d[pos] == 'I' && d[pos + 1] == 'L' && d[pos + 2] == 'D' && d[pos + 3] == 'A')
        {
            int format = d[pos + 7];
            int nb = (d[pos + 24] << 8) | d[pos + 25];
            pos += 32;
            if (nb == 0)
            {
                break;   // end-of-file header
            }
            bool troisD = format == 0 || format == 4;
            int taille = format == 0 ? 8 : format == 1 ? 6 : format == 2 ? 3 : format == 4 ? 10 : format == 5 ? 8 : -1;
            if (taille < 0 || pos + nb * taille > d.Length)
            {
                break;
            }
            if (format == 2)
            {
                pos += nb * taille;   // palette records: the default palette is used
                continue;
            }
            for (int i = 0; i < nb; i++, pos += taille)
            {
                Vector3 v = new Vector3(Coordonnee(d, pos), Coordonnee(d, pos + 2), troisD ? Coordonnee(d, pos + 4) : 0f);
                int s = pos + (troisD ? 6 : 4);
                Color c;
                if (format == 0 || format == 1)
                {
                    int k = (d[s + 1] % 64) * 3;
                    c = new Color(paletteIlda[k] / 255f, paletteIlda[k + 1] / 255f, paletteIlda[k + 2] / 255f);
                }
                else
                {
                    c = new Color(d[s + 3] / 255f, d[s + 2] / 255f, d[s + 1] / 255f);   // B, G, R
                }
                if ((d[s] & 0x40) != 0)
                {
                    c = Color.black;   // blanked
                }
                figure.Add(new Points(v, c));
            }
            break;   // first frame only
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
