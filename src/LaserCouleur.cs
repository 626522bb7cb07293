/*
 * Applies preset colours to a projector's laser. Modifier stores the preset and DMX value. A
 * single-colour preset then puts couleur1 in both colour slots, and a half-colour preset puts
 * couleur1 and couleur2 in the two slots. Each change goes to the first volumetric material, if
 * there is one, and to the laser renderer, if present.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserCouleur : Effets
{
    public List<Color> listeCouleur;
    public float progression;
    public int index = 0;

    private PresetData mPreset;
    private int valeurDmx;

    public LaserCouleur()
    {
    }

	public override void Awake()
	{
		nameEffets = "LaserCouleur";
		base.Awake();
        listeCouleur = new List<Color>();
    }

	// Use this for initialization
	void Start ()
    {

    }
      
    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;

        valeurDmx = valeur;
        if (mPreset.type == lpPresetType.LP_PR_COLOR)
        {
            ChangeCouleur();
        }

        if (mPreset.type == lpPresetType.LP_PR_HALFCOLOR)
        {
            ChangeBiCouleur();
        }
    }
    /// <summary>
    /// Maps valeurDmx linearly from the preset's valeurMin..valeurMax range to LevelMin..LevelMax.
    /// For example, 128 in 0..255 with levels 0..1 gives about 0.502. With no preset it returns the
    /// value as a fraction of 255.
    /// </summary>
    private float getValeur()
    {
        if (mPreset != null)
        {
            return (((float)(valeurDmx - mPreset.valeurMin)) / ((float)(mPreset.valeurMax - mPreset.valeurMin))) * (mPreset.LevelMax - mPreset.LevelMin) + mPreset.LevelMin;
        }
        return (valeurDmx / 255f);
    }
    public void ChangeCouleur()
    {
        if (mPreset != null)
        {
            if (projecteur.listeMatVolumetric.Count > 0)
            {
                projecteur.listeMatVolumetric[0].SetColor("_Color", mPreset.couleur1);
                projecteur.listeMatVolumetric[0].SetColor("_Color2", mPreset.couleur1);
            }

            if (projecteur.laserRenderer)
            {
                projecteur.laserRenderer.ModifierCouleur(mPreset.couleur1, mPreset.couleur1);
            }
        }
    }
    /// <summary>
    /// Relies on mPreset, which Modifier stores before calling this.
    /// </summary>
    public void ChangeBiCouleur()
    {
        if (projecteur.listeMatVolumetric.Count > 0)
        {
            projecteur.listeMatVolumetric[0].SetColor("_Color", mPreset.couleur1);
            projecteur.listeMatVolumetric[0].SetColor("_Color2", mPreset.couleur2);
        }

        if (projecteur.laserRenderer)
        {
            projecteur.laserRenderer.ModifierCouleur(mPreset.couleur1, mPreset.couleur2);
        }
    }
}
