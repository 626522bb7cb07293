/*
 * Sets the speed of another effect. Modifier finds the effect on the channel the preset targets.
 * For a pan or tilt movement it also finds the effect on the paired tilt or pan channel.
 * modifierVitesse then writes a speed, mapped from the DMX value, into their vitesseEffets.
 */
using UnityEngine;

public class Vitesse : Effets
{
	int valeurDmx;
	PresetData mPreset;
	public Effets target;
	public Effets target2;
	
	public Vitesse()
	{
	}
	
	public override void Awake()
	{
		base.Awake();
		nameEffets = "Vitesse";
	}
	
// Use this for initialization
	void Start ()
	{
	}
	
	public override void Modifier(PresetData preset, int valeur)
	{
		valeurDmx = valeur;
		mPreset = preset;

		// If Target is -1 or out of range, target keeps whatever an earlier call chose.
		if (mPreset.Target != -1)
		{
			if (mPreset.Target < projecteur.listeChannel.Count)
			{
				if (projecteur.listeChannel[mPreset.Target].listePreset.Count>0)
				{
					// The channel's last used preset is preferred; otherwise its first preset
					// supplies the effect.
					if (projecteur.listeChannel[mPreset.Target].lastPreset != null)
					{
						target = projecteur.listeChannel[mPreset.Target].lastPreset.effets;
					}
					else
					{
						target = projecteur.listeChannel[mPreset.Target].listePreset[0].effets;
					}
					target2 = null;

					if (target.nameEffets == "MouvementPan")
					{
						int autre = getAutreChannel("Tilt");
						if (autre!=-1 && projecteur.listeChannel[autre].listePreset.Count>0)
						{
							target2 = projecteur.listeChannel[autre].listePreset[0].effets;
						}

					}

					if (target.nameEffets == "MouvementTilt")
					{
						int autre = getAutreChannel("Pan");
						if (autre!=-1 && projecteur.listeChannel[autre].listePreset.Count>0)
						{
							target2 =projecteur.listeChannel[autre].listePreset[0].effets;
						}

					}
				}

			}
		}

		if (target != null)
		{
			modifierVitesse();
		}
		                   
	}
	
	void modifierVitesse()
	{
		// For example, 128 in 0..255 with Param 0..200 gives about 100.4.
		float val = (((float)(valeurDmx - mPreset.valeurMin)) / ((float)(mPreset.valeurMax - mPreset.valeurMin))) * ((float)(mPreset.ParamMax - mPreset.ParamMin)) + ((float)mPreset.ParamMin);
		
		if (target != null)
		{
			target.vitesseEffets = val;
		}

		if (target2 != null)
		{
			target2.vitesseEffets = val;
		}
	}

	/// <summary>
	/// Returns the index of the first channel named exactly nameChannel, or -1.
	/// </summary>
	int getAutreChannel(string nameChannel)
	{
		int i = 0;
		foreach (ChannelData mChan in projecteur.listeChannel)
		{
			if (mChan.nameChannel.Equals(nameChannel))
			{
				return i;
			}
			i++;
		}
		
		return -1;
	}
}
