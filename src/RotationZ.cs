/*
 * Rolls or steps a laser's Z transform from a DMX channel. A rolling preset sets a rate and
 * direction and marks the effect active. Update then sends a Z step to the renderer in simulator
 * mode, each time the summed fixedDeltaTime passes elaps. An index preset sends one relative step
 * at once. A release or any other preset type resets Z.
 */
using UnityEngine;

public class RotationZ : Effets
{
	public float valeurDmx;
	private PresetData mPreset;
	public bool actif;
	private float alpha;
	private float temps;
	private float HzCurrent;
	private float lastValeurIndex;
	private float sens = 1;
    private float elaps = 0.1f;

    public RotationZ()
	{

    }

	public override void Awake()
	{
		base.Awake();
		nameEffets = "RotationZ";
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	public override void Modifier(PresetData preset, int valeur)
	{
		mPreset = preset;
		valeurDmx = valeur;
		
		// A value of -1, or an unhandled preset type, stops rolling and resets Z.
		if (valeur == -1)
		{
			//reinit
			if (projecteur.laserRenderer)
			{
				projecteur.laserRenderer.reinitZ();
			}
			
			actif = false;
			lastValeurIndex = 0;
			return;
		}
		
		if (mPreset.type == lpPresetType.LP_PR_Z_ROLLING)
		{
			tourner();
			actif = true;
			return;
		}
		
		if (mPreset.type == lpPresetType.LP_PR_Z_INDEX)
		{
			actif = false;
			indexation();
			return;
		}
		
		//reinit
		if (projecteur.laserRenderer)
		{
			projecteur.laserRenderer.reinitZ();
		}
		actif = false;
		lastValeurIndex = 0;
	}
	
	public void Update()
	{
		if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR)
		{
			
			if (actif)
			{							
				// Update does not call tourner, so the rate stays as the last Modifier call set
				// it.
				temps += Time.fixedDeltaTime;
				if (temps > elaps)
				{
					deformation();
					temps = 0f;
				}
			}
		}
	}
	
	//rotation de l'objet en Z
	public void tourner()
	{
		var valMin = (((float)(mPreset.ParamMin)) * 0.1f);
		var valMax = (((float)(mPreset.ParamMax)) * 0.1f);
		
		// Maps the DMX value to a rate between ParamMin/10 and ParamMax/10. For example, 128 in
		// 0..255 with Param 0..100 gives about 5.02.
		HzCurrent = ((valeurDmx - mPreset.valeurMin) / ((float)(mPreset.valeurMax - mPreset.valeurMin))) * (valMax - valMin) + valMin;
		
		if (mPreset.nType == 0) sens = 1f;
		if (mPreset.nType == 1) sens = -1f;
	}
	
	public void deformation()
	{
		if (vitesseEffets >= 0)
		{
			HzCurrent = vitesseEffets/1000f;
		}
		// For example, rate 5.02 and a 0.02 s frame give a step of about 100.4. A non-negative
		// vitesseEffets replaces the rate with vitesseEffets/1000.
		alpha = 1000f * HzCurrent * Time.deltaTime * sens;
		
		if (projecteur.laserRenderer)
		{
			projecteur.laserRenderer.transformationZ(alpha);
		}
	}
	
	//rotation de l'objet en Z par indexation
	public void indexation()
	{
		// Sends the change since the last value; for example, 30 then 45 sends 15. A zero value is
		// sent as a step, not as a reset.
		var valeur = ((valeurDmx - mPreset.valeurMin) / ((float)(mPreset.valeurMax - mPreset.valeurMin))) * ((float)(mPreset.ParamMax - mPreset.ParamMin));
		
		if (projecteur.laserRenderer)
		{
			projecteur.laserRenderer.transformationZ(valeur - lastValeurIndex);
		}
		lastValeurIndex = valeur;
	}
}
