/*
 * Shakes a gobo image. The preset maps the value to a speed, and while that speed is positive,
 * Update swings an offset between about -0.25 and 0.25 and sends a tenth of it to the effect
 * component. Start picks _Shake or _Shake2 from numRoue, reads and then zeroes that projector
 * parameter, and finds or adds the effect component. A preset with a Target takes its parameter
 * name from the gobo-shake preset of the target channel. A value of -1, or a speed of zero or
 * below, stops the shake and zeroes the parameter on the materials.
 */
using UnityEngine;

public class GoboShake : Effets
{
    public float vitesse;
    private PresetData mPreset;
    private float valeurCurrent;
   
    /// <summary>
    /// Projector parameter value read at Start, before it is set to 0.
    /// </summary>
    public float shaker;
    /// <summary>
    /// Shake offset; grows or shrinks each frame by speed times direction.
    /// </summary>
    private float decal;
    public int numRoue;
    bool bShake;
    public effect effetForLight;
    private float sens = 1f;
    /// <summary>
    /// Parameter name; it also selects Shake1 or Shake2 in ModifierShake.
    /// </summary>
    private string nomParam = "_Shake";

    public override void Awake()
    {
        base.Awake();
        nameEffets = "GoboShake";
    }

    private void Start()
    {

        if (numRoue == 1)
        {
            nomParam = "_Shake2";
        }

        if (projecteur.ListeProj.Count > 0)
        {
            shaker = projecteur.ListeProj[0].material.GetFloat(nomParam);
            projecteur.ListeProj[0].material.SetFloat(nomParam, 0);
        }
        if (effetForLight == null)
        {
            effetForLight = this.gameObject.GetComponent<effect>();
            if (effetForLight == null)
            {
                effetForLight = this.gameObject.AddComponent<effect>();
                effetForLight.Init(projecteur.mLight, projecteur.typeproj, 1, 1);

            }
        }
    }

    public void Update()
    {
        if (bShake)
        {
            Shake();
        }
    }

    private void ModifierTarget()
    {
        // Target is an index into listeChannel. The first gobo-shake preset found there supplies
        // the name; if there is none, the name stays as it was.
        ChannelData channelCible = projecteur.listeChannel[mPreset.Target];

        foreach (PresetData preset in channelCible.listePreset)
        {
            if (preset.type == lpPresetType.LP_PR_GOBO_SHAKE)
            {
                nomParam = (preset.effets as RoueGobos).nomParamShake;
                return;
            }
        }
        
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        if (mPreset.Target != -1)
        {
            ModifierTarget();
        }
        if (valeur == -1)
        {
            bShake = false;
            // Resetting the offset makes the next shake start from the centre.
            decal = 0;
            if (projecteur.ListeProj.Count > 0)
            {
               projecteur.ListeProj[0].material.SetFloat(nomParam, 0);
            }
            if (projecteur.listeMatVolumetric.Count > 0)
            {
                foreach (Material m in projecteur.listeMatVolumetric )
                {
                    m.SetFloat(nomParam, 0);
                }
            }
        }
        else
        {
            valeurCurrent = getValeur(valeur);
            // Only a positive mapped speed starts the shake; zero or negative stops it and clears
            // the materials.
            if ( valeurCurrent > 0)
            {
                bShake = true;
            }
            else
            {
                bShake = false;
                if (projecteur.ListeProj.Count > 0)
                {
                    projecteur.ListeProj[0].material.SetFloat(nomParam, 0);
                }
                if (projecteur.listeMatVolumetric.Count > 0)
                {
                    foreach (Material m in projecteur.listeMatVolumetric)
                    {
                        m.SetFloat(nomParam, 0);
                    }
                }
            }
        }
    }

    private float getValeur(int valeurDmx)
    {
        if (mPreset != null)
        {
            return ((valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
        }
        else
        {
            // With no preset the value is scaled from 0..255 to 0..1.
            return (valeurDmx / 255.0f);
        }
    }

    public void Shake()
    {
        // For example, a speed of 2 moves the offset 2 units per second, so one swing of about 0.5
        // takes a quarter second, and the output stays within about ±0.025.
        decal += Time.deltaTime * valeurCurrent * sens;
        if (decal > 0.25f)
        {
            sens = -1;
        }
        if (decal < -0.25f)
        {
            sens = 1;
        }

        ModifierShake(nomParam, decal*0.1f);
    }

    
    private void ModifierShake(string nomP, float val)
    {
        // Any name other than "_Shake", including a name taken from a target preset, goes to
        // Shake2.
        if (nomP == "_Shake")
            effetForLight.Shake1(val);
        else
            effetForLight.Shake2(val);
        
    }
}
