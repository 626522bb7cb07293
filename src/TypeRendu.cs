/*
 * Sends the preset's nType as the render type to the first volumetric material's _TypeRendu and to
 * the laser renderer, both only when a volumetric material exists.
 */
using UnityEngine;

public class TypeRendu : Effets
{
	PresetData mPreset;
	
	public TypeRendu()
	{
		
	}
	
	public override void Awake()
	{
		nameEffets = "TypeRendu";
		base.Awake();
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	public override void Modifier(PresetData preset, int valeur)
	{
		mPreset = preset;
		if (projecteur.listeMatVolumetric.Count > 0)
		{
			projecteur.listeMatVolumetric[0].SetFloat("_TypeRendu", mPreset.nType);
			projecteur.laserRenderer.modifierTypeRendu(mPreset.nType);
		}
	}
}
