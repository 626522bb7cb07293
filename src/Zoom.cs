/*
 * Drives a spot light's beam angle from a DMX channel. A zoom preset maps the value straight to
 * the light's spotAngle. A pulse preset makes Update move the angle every frame between angleMin
 * and angleMax, at a speed taken from the DMX value. After each change it calls DeplacerSource on
 * the projector.
 */
using UnityEngine;

public class Zoom : Effets
{
    PresetData mPreset;
    int valeurDmx;
    public Transform positionlentille;
    public Transform positionSource;
    public float temps;

    private float sens = 1;
	public float angle = 16;
	public float angleMin = 16;
    public float angleMax = 16;

    private bool ModePulse=false;

    public Zoom()
	{
	}

	public override void Awake()
	{
		base.Awake();
        nameEffets = "Zoom";
	}

	// Use this for initialization
	void Start ()
    {
	}

    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;

        // A value of -1 means the channel was released. It stops any pulse and leaves the
        // current angle where it is.
        if (valeur == -1)
        {
            ModePulse = false;
            return;
        }

        if (mPreset.type == lpPresetType.LP_PR_ZOOM)
        {
            ModePulse = false; 
            zoommer();
        }

        if (mPreset.type == lpPresetType.LP_PR_ZOOM_PULSE)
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
        // Maps valeurMin..valeurMax to ParamMin..ParamMax; for example, 128 in 0..255 with Param
        // 10..40 gives about 25.06. angleMin and angleMax are not used here.
        angle = (((float)(valeurDmx - mPreset.valeurMin)) / ((float)(mPreset.valeurMax - mPreset.valeurMin))) * ((float)(mPreset.ParamMax - mPreset.ParamMin)) + ((float)mPreset.ParamMin);
        projecteur.mLight.spotAngle = angle;
        projecteur.DeplacerSource();
    }
	
	void ModifierAngle()
	{
        if (angleMin > 0)
        {
            // Min and Max let the two limits be given in either order.
            float angleMinLocal = Mathf.Min(angleMin,angleMax);
            float angleMaxLocal = Mathf.Max(angleMin, angleMax);

            projecteur.scaleZoom = angle/angleMinLocal;
            projecteur.modifierAngle(angleMinLocal, angleMaxLocal);
        }
    }
	
	void deplacementSource()
	{
	}

    public void Pulse()
    {
        // Unlike in LaserZoom, vitesseEffets does not override this speed.
        var vitesse = (((float)(valeurDmx - mPreset.valeurMin)) / ((float)(mPreset.valeurMax - mPreset.valeurMin))) * ((float)(mPreset.ParamMax - mPreset.ParamMin)) + ((float)mPreset.ParamMin);
        // The limits are sorted with Min and Max, so swapped angleMin and angleMax still work.
        // nType 0 descends and jumps back to the top, 1 rises and restarts from the bottom, and 2
        // bounces.
        if (angle > Mathf.Max(angleMin, angleMax))
        {
            if (mPreset.nType == 0)
            {
                sens = -1;
            }

            if (mPreset.nType == 1)
            {
                sens = 1;
                angle = Mathf.Min(angleMin, angleMax);
            }

            if (mPreset.nType == 2)
            {
                sens = -1;
            }
        }
        if (angle < Mathf.Min(angleMin, angleMax))
        {
            if (mPreset.nType == 0)
            {
                angle = Mathf.Max(angleMin, angleMax);
            }

            if (mPreset.nType == 1)
            {
                sens = 1;
                angle = Mathf.Max(angleMin, angleMax);
            }

            if (mPreset.nType == 2)
            {
                sens = 1;
            }
        }
        // For example, speed 10 and a 0.02 s frame move the angle by 0.2 in the current direction.
        angle += Time.deltaTime * vitesse * sens;
        projecteur.mLight.spotAngle = angle;
        projecteur.DeplacerSource();
    }
}
