/*
 * Scales a raw value from 0..255 to 0..1 and writes it as _Focus on the first volumetric material
 * and the first projector material, whichever exist; the preset is ignored.
 */
using UnityEngine;

public class Focus : Effets
{
    private int valeurDmx;
    
    public override void Awake()
    {
        base.Awake();
        nameEffets = "Focus";
    }

    private void Start()
    {
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        valeurDmx = valeur;
        if (projecteur.listeMatVolumetric.Count > 0)
        {
            projecteur.listeMatVolumetric[0].SetFloat("_Focus", valeurDmx/255.0f);
            
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat("_Focus", valeurDmx / 255.0f);
        }
    }
}
