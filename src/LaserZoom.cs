/*
 * Drives a laser zoom from a DMX channel. For a zoom preset, Modifier maps the value straight to
 * an angle. For a pulse preset it switches on pulse mode, and Update then moves the angle every
 * frame between angleMin and angleMax. The speed comes from the DMX value or from vitesseEffets.
 * Each new angle goes through ModifierAngle to the projector's zoom scale and laser renderer.
 */
using UnityEngine;

public class LaserZoom : Effets
{
	private PresetData mPreset;
	private int valeurDmx;
	
	public float temps;

    private bool ModePulse = false;

    private float sens = 1;
    public float decal = 0.22f;

    public float angle = 16;
	public float angleMin = 16;
	public float angleMax = 16;

    public LaserZoom()
	{

	}

	public override void Awake()
	{
		base.Awake();
		nameEffets = "LaserZoom";
	}

	// Use this for initialization
	void Start ()
	{
	}

	public override void Modifier(PresetData preset, int valeur)
	{
		mPreset = preset;

		valeurDmx = valeur;

		// A value of -1 releases the channel. It stops pulsing and keeps the last angle.
		if (valeur == -1)
		{
			ModePulse = false;
			return;
		}
		if (mPreset.type==lpPresetType.LP_PR_ZOOM)
		{
			ModePulse = false; 
			zoommer();
		}

		if (mPreset.type==lpPresetType.LP_PR_ZOOM_PULSE)
		{
			ModePulse = true;
		}
	}
	
	public void Update()
	{
		if (ModePulse)
		{
			Pulse();
		}
	}

	void zoommer()
	{
        // Linear map from valeurMin..valeurMax to angleMin..angleMax. For example, 128 in 0..255
        // with limits 10..30 gives about 20.04. With both limits left at 16, the angle stays 16.
        angle = (((float)(valeurDmx - mPreset.valeurMin)) / ((float)(mPreset.valeurMax - mPreset.valeurMin))) * (angleMax-angleMin) + angleMin;
        ModifierAngle();
	}
	
	void ModifierAngle()
	{
        
		// Guards the angle/angleMin division. For example, angle 20.04 over angleMin 10 gives a
		// scaleZoom of about 2.0. The renderer receives the limits, not the current angle.
		if(angleMin>0)
		{
			projecteur.scaleZoom = angle/angleMin;
            if (projecteur.laserRenderer != null)
            {
                projecteur.laserRenderer.zoomer(angleMin,angleMax);
            }
		}
    }
	
	void deplacementSource()
	{

	}

    public void Pulse()
    {
        var vitesse = (((float)(valeurDmx - mPreset.valeurMin)) / ((float)(mPreset.valeurMax - mPreset.valeurMin))) * ((float)(mPreset.ParamMax - mPreset.ParamMin)) + ((float)mPreset.ParamMin);
        // nType 0 turns down at the top and jumps back to the top at each bottom. nType 1 restarts
        // from angleMin at the top. nType 2 bounces between the limits.
        if (angle > angleMax)
        {
            if (mPreset.nType == 0)
            {
                sens = -1;
            }

            if (mPreset.nType == 1)
            {
                sens = 1;
                angle = angleMin;
            }

            if (mPreset.nType == 2)
            {
                sens = -1;
            }
        }
        if (angle < angleMin)
        {
            if (mPreset.nType == 0)
            {
                angle = angleMax;
            }

            if (mPreset.nType == 1)
            {
                sens = 1;
                angle = angleMax;
            }

            if (mPreset.nType == 2)
            {
                sens = 1;
            }
        }

        // A non-negative vitesseEffets overrides the DMX speed, scaled by 1/100. For example, 500
        // gives 5 angle units per second.
        if (vitesseEffets >= 0)
        {
            vitesse = vitesseEffets / 100f;
        }
        angle += Time.deltaTime * vitesse * sens;
        ModifierAngle();
    }

}
