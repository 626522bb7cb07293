/*
 * For a pattern preset, turns the preset's icone into a logo name by dropping its first 16
 * characters and ".png", then loads that logo into the laser renderer.
 */
using UnityEngine;

public class PatternLogo : Effets
{
	PresetData mPreset;
	public int adresseDmx;
	
	public PatternLogo()
	{
	}
	
	public override void Awake()
	{
		nameEffets = "PatternLogo";
		base.Awake();
	}
	
	public override void Modifier(PresetData preset, int valeur)
	{
		mPreset = preset;
		adresseDmx = valeur;
		
		if (mPreset.type == lpPresetType.LP_PR_PATTERN)
		{
			// An icone shorter than 16 characters makes Remove throw.
			string nomFich = mPreset.icone.Remove(0,16);
			nomFich = nomFich.Replace(".png",string.Empty);
            var logo = PatternManager.getPattern(nomFich);
            if (logo!=null && projecteur.laserRenderer != null)
			{
				projecteur.laserRenderer.ChargerLogo(logo);
			}
        }
	}
}
