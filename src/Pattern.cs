/*
 * Loads an ILDA pattern, chosen by the preset's icone, into the laser renderer found on the
 * projector's pan pivot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pattern : Effets
{
    public List<string> ListeNomPattern;
    public List<string> listeIldaPattern;
    public LaserRenderer rendererLaser;

    private PresetData mPreset;

    public Pattern()
    {

    }

	// Use this for initialization
	void Start ()
    {
		
        if (projecteur.pivotPan)
        {
            rendererLaser = projecteur.pivotPan.GetComponent<LaserRenderer>();
        }

        if(rendererLaser==null)
		{
			Debug.LogWarning("rendererLaser == null");
		}
    }
    void Update()
    {
    }
    public override void Modifier(PresetData preset, int valeur)
	{
		mPreset = preset;
		
		// ListeNomPattern and listeIldaPattern are parallel lists. An unknown name gives -1 and
		// loads nothing.
		int i = getIndex(mPreset.icone);
		if(i>=0 && i < listeIldaPattern.Count)
		{
			if (rendererLaser)
			{
				rendererLaser.chargerIlda(listeIldaPattern[i]);
			}
		}
	}

    int getIndex(string name)
    {
        return ListeNomPattern.IndexOf(name);
    }
}
