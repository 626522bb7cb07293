/*
 * Softens a fixture's beam by writing a value to _Focus on the first projector material and
 * widening the beam angle through scaleFrost. A value of -1 clears both to 0, and a frost preset
 * maps the value through its range. A pulse preset switches on ModePulse, and Update animates it
 * only in simulator mode.
 */
using UnityEngine;

public class Frost : Effets
{
    private PresetData mPreset;
    private int valeurDmx;
    private bool ModePulse;
    private float temps;
    private float sens = 1f;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "Frost";
    }

    private void Start()
    {
        
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;
        if (valeur == -1)
        {

            float val = 0;
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetFloat("_Focus", val);
            }

            modifierAngle(val);
            ModePulse = false;
        }
        else
        {
            if (mPreset.type == lpPresetType.LP_PR_FROST)
            {
                // ParamMin..ParamMax in percent, scaled by 0.01.
                float val = 0.01f * ((((valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin)) + mPreset.ParamMin);
                if (projecteur.ListeProj.Count > 0)
                {
                    projecteur.ListeProj[0].material.SetFloat("_Focus", val);
                }

                modifierAngle(val);
                ModePulse = false;
            }
            if (mPreset.type == lpPresetType.LP_PR_FROST_PULSE)
            {
                // These lines change the preset object itself. The period then falls from 1 s at
                // valeurMin to 0 at valeurMax, and the output spans 0..1.
                mPreset.ParamMin = 1;
                mPreset.ParamMax = 0;
                mPreset.LevelMax = 1;
                mPreset.LevelMin = 0;
                ModePulse = true;
            }
        }
    }

    public void Update()
    {
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR &&  ModePulse)
        {
            Pulse();
        }
        
    }

    private void Pulse()
    {
        // nombrePasse is the period in seconds of one sweep; a period of 0 (the top of the range)
        // keeps LevelMin rather than dividing by zero.
        float nombrePasse = (((valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin)) + mPreset.ParamMin;
        float amplitude = mPreset.LevelMax - mPreset.LevelMin;
        // The output is computed before temps advances; for example, a period of 0.5 with temps
        // 0.25 gives 0.5.
        float valeurCourante = nombrePasse > 0 ? ((temps / nombrePasse) * amplitude) + mPreset.LevelMin : mPreset.LevelMin;
        temps += Time.deltaTime * sens ;
        // At the end of the period, nTypes 0 and 2 reverse, while nType 1 restarts at 0 and
        // outputs 1 on this frame.
        if (temps > nombrePasse)
        {
            if (mPreset.nType == 0)
                sens = -1;
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 0;
                valeurCourante = 1;
            }
            if (mPreset.nType == 2)
                sens = -1;
        }

        // Below 0, nType 0 jumps back to the end and outputs 0, giving a falling ramp, while nType
        // 2 turns back up to form a triangle.
        if (temps < 0)
        {
            if (mPreset.nType == 0)
            {
                temps = nombrePasse;
                valeurCourante = 0;
            }
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = nombrePasse;
                valeurCourante = 1;
            }
            if (mPreset.nType == 2)
                sens = 1;
        }

        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat("_Focus", valeurCourante);
        }
        
        modifierAngle(valeurCourante);
    }

    private void modifierAngle(float val)
    {
        // A value of 0 leaves scaleFrost at 1 and a value of 1 makes it 2, after which the
        // projector recomputes its angle.
        projecteur.scaleFrost = val + 1;
        projecteur.modifierAngle();
    }
}
