/*
 * Drives a fixture's brightness from incoming channel values. Modifier sends _Glow fixtures to the
 * glow material, and every other fixture to ModifierPreset, which sets the light intensity, the
 * lens colour and the laser shader intensity. A value of -1 restores full level. A dimmer preset
 * sets a fixed level from the value. A pulse preset sets ModePulse, so Update calls Pulse on each
 * frame to ramp temps and apply it as the level. The preset, raw value, dimmer and
 * intensityCurrent fields are shared between these entry points and the per-frame pulse, and Start
 * caches the shutter, the glow surface and the light's starting intensity.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dimmer : Effets
{
    /// <summary>
    /// Last preset received; getValeur and Pulse read its ranges and nType.
    /// </summary>
    private PresetData mPreset;
    private float valeurCurrent;
    /// <summary>
    /// Current level as a fraction, 1 after a reset; ModifierLentille multiplies the lens colour by
    /// it.
    /// </summary>
    public float dimmer;
    /// <summary>
    /// Pulse phase, kept between 0 and 1 by the wrap rules in Pulse and applied as the level.
    /// </summary>
    private float temps;
    public bool ModePulse;
    /// <summary>
    /// Raw value last received; Pulse derives its speed from it.
    /// </summary>
    private int valeurCourante;
    /// <summary>
    /// Set to the beam index being processed by the Modifier overloads.
    /// </summary>
    private int indexCurrent;
    public SurfaceLed surfaceled;
    public Shutter shutter;
    public Color couleur = Color.white;
    /// <summary>
    /// Intensity that a level of 1 maps to; Start copies it from the light and ModifierIntensiteMax
    /// replaces it.
    /// </summary>
    public float intensityMax = 1f;
    public float intensityCurrent = 1f;
    /// <summary>
    /// Pulse direction multiplier: 1 rising, -1 falling, and ±2 for nType 2.
    /// </summary>
    private float sens = 1f;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "Dimmer";
    }

    private void Start()
    {
        // A channel flagged LSB or MSB is 16-bit, so getValeur divides by 65535 instead of 255
        // when there is no preset.
        if (indexChannel >= 0 && indexChannel < projecteur.listeChannel.Count)
        {
            bool isLsb = projecteur.listeChannel[indexChannel].bLSB;
            bool isMsb = projecteur.listeChannel[indexChannel].bMSB;
            if (isLsb || isMsb)
            {
                limiteMax = 65535f;
            }
        }
        // Only _Glow fixtures look for a SurfaceLed; other types skip the lookup.
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
        }
        else if (surfaceled == null)
        {
            surfaceled = this.GetComponent<SurfaceLed>();
            if (surfaceled == null)
                Debug.Log(" pas trouvé de surface led pour le dimmer");
        }

        if (shutter == null)
        {
            shutter = GetComponent<Shutter>();
        }
        
        if (shutter != null)
        {
            // Registers this dimmer on the shutter it found or was given.
            shutter.dimmer = this;
        }
        if (projecteur.mLight)
        {
            // The light's scene intensity becomes full level; with no light it stays 1.
            intensityMax = projecteur.mLight.intensity;
        }

        
    }

    /// <summary>
    /// Glow fixtures take the colour on their material as is; other fixtures get alpha replaced by
    /// projecteur.alphaColor and pass the colour to the main light, the secondary light and the
    /// lens.
    /// </summary>
    public void ModifierColor(Color col)
    {
        couleur = col;
        
        if (projecteur.matForGlow)
        {
            projecteur.matForGlow.SetColor("_Color", couleur);
        }
        else
        {

            couleur.a = projecteur.alphaColor;
            if (projecteur.mLight != null)
            {
                projecteur.mLight.color = couleur;

            }

            if (projecteur.light2)
            {
                projecteur.light2.SetColor(couleur);

            }
            
            ModifierLentille(couleur);
        }
        
    }

    /// <summary>
    /// Each listed beam is processed in turn with the same preset and value.
    /// </summary>
    public override void Modifier(PresetData preset, int valeur, List<int> listeBeam)
    {
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
            foreach (int beam in listeBeam)
            {
                indexCurrent = beam;
                ModifierPreset(preset, valeur);
            }
        }
        else
        {
            foreach (int beam in listeBeam)
            {
                indexCurrent = beam;
                valeurCourante = valeur;
                mPreset = preset;
                // Unlike the two-argument overload, this path passes the value straight to
                // dimmerForGlow without checking for -1 or the preset type.
                dimmerForGlow();
            }
        }
        

    }


    public override void Modifier(PresetData preset, int valeur)
    {
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
            ModifierPreset(preset, valeur);
        }
        else
        {
            valeurCourante = valeur;
            mPreset = preset;
            indexCurrent = 0;
            // A value of -1 resets to full level and stops any pulse.
            if (valeur == -1)
            {
                dimmer = 1f;
                temps = 0f;
                // The glow shader's _MKDimmer gets 1, matching full level.
                projecteur.matForGlow.SetFloat("_MKDimmer", dimmer);
                ModePulse = false;
            }
            else
            {
                if (mPreset.type == lpPresetType.LP_PR_DIMMER)
                {
                    temps = 0f;
                    ModePulse = false;
                    dimmerForGlow();

                }
                // Pulse mode keeps the stored value; Update turns it into a speed on each frame.
                if (mPreset.type == lpPresetType.LP_PR_DIMMER_PULSE)
                {
                    ModePulse = true;
                }
            }
            
        }
    }

    /// <summary>
    /// Applies a value to a non-glow fixture. The level is stored in dimmer, converted to
    /// intensityCurrent, and then pushed to the lights, the lens and the laser.
    /// </summary>
    public void ModifierPreset(PresetData preset, int valeur)
    {
        valeurCourante = valeur;
        mPreset = preset;
        if (valeur == -1)
        {
            dimmer = 1f;
            temps = 0f;
            Color couleurPlayer = Color.black;
            // At reset this equals intensityMax.
            intensityCurrent = dimmer * intensityMax;
            
            // The lights change only when there is no shutter or the shutter is visible. The lens
            // and laser are updated either way, and without a light the lens colour stays black.
            if (shutter == null || (shutter != null && shutter.Visible))
            {
                if (projecteur.mLight != null)
                {
                    projecteur.mLight.intensity = intensityCurrent;
                    couleurPlayer = projecteur.mLight.color;
                }
                
                if (projecteur.light2)
                {
                    projecteur.light2.SetIntensity(intensityCurrent);
                }
            }


            ModifierLentille(couleurPlayer);
            SetIntensitylaser();
            ModePulse = false;
        }
        else
        {
        if (mPreset.type == lpPresetType.LP_PR_DIMMER)
        {
                // For example, a preset mapping 0..255 onto 0..100 turns a value of 255 into 1.0,
                // so the intensity equals intensityMax.
                dimmer = getValeur(valeurCourante);
                Color couleurPlayer = Color.black;
                intensityCurrent = dimmer * intensityMax;
                Debug.Log("== intensite : "+ intensityCurrent + " , shutter : "+ (shutter != null && shutter.Visible));
                if (shutter == null || (shutter != null && shutter.Visible))
                {
                    if (projecteur.mLight != null)
                    {
                        projecteur.mLight.intensity = intensityCurrent;
                        Debug.Log("== je rentre : " + projecteur.mLight.intensity);
                        couleurPlayer = projecteur.mLight.color;
                    }

                    if (projecteur.light2)
                    {
                        projecteur.light2.SetIntensity(intensityCurrent);
                    }
                }
                
                ModifierLentille(couleurPlayer);
                SetIntensitylaser();
                // The pulse phase is cleared, so a later pulse starts from 0.
                temps = 0f;
                ModePulse = false;
        }
        // Pulse mode leaves the current light level until the next Update.
        if (mPreset.type == lpPresetType.LP_PR_DIMMER_PULSE)
        {
                ModePulse = true;
        }
        }
    }

    /// <summary>
    /// Maps the value linearly from [valeurMin, valeurMax] to [ParamMin, ParamMax] and divides by
    /// 100, e.g. 128 in 0..255 onto 0..100 gives about 0.50. Equal valeurMin and valeurMax divide
    /// by zero.
    /// </summary>
    private float getValeur(int valeurDmx)
    {
        if (mPreset != null)
        {
            float intermediaire = ((valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
            return intermediaire / 100.0f;
        }
        else
        {

            // With no preset the value is scaled by the channel's full range; for example, 32768
            // on a 16-bit channel gives about 0.5.
            return (valeurDmx / limiteMax);
        }
            
    }

    private void Update()
    {
        if (ModePulse)
        {
            Pulse();
        }
    }

    /// <summary>
    /// The speed is the value mapped into ParamMin..ParamMax and scaled by 0.1, in phase units per
    /// second. For example, with ParamMin 0 and ParamMax 100, a value halfway up the range gives 5,
    /// so temps crosses 0..1 in 0.2 s.
    /// </summary>
    private void Pulse()
    {
        float speedMin = mPreset.ParamMin * 0.1f;
        float speedMax = mPreset.ParamMax * 0.1f;
        float speedPulse = (((valeurCourante - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (speedMax - speedMin)) + speedMin;
        temps += Time.deltaTime * sens * speedPulse;
        // At the top, nType 0 turns back down, nType 1 wraps to 0 as a rising ramp, and nType 2
        // turns back at double speed.
        if (temps > 1)
        {
            if (mPreset.nType == 0)
                sens = -1;
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 0;
            }
            if (mPreset.nType == 2)
                sens = -2;
        }
        
        // On the way down, nType 0 jumps back to 1 and falls again: a falling ramp, where nType 1
        // is a rising one.
        if (temps < 0)
        {
            if (mPreset.nType == 0)
                temps = 1;
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 1;
            }
            if (mPreset.nType == 2)
                sens = 2;
        }

        // Glow fixtures receive the phase on their material; other fixtures convert it to
        // intensity below.
        if (projecteur.matForGlow)
            projecteur.matForGlow.SetFloat("_MKDimmer", temps);
        else
        {
            Color couleurPlayer = Color.black;

            intensityCurrent = temps * intensityMax;
            if (shutter == null || (shutter != null && shutter.Visible))
            {
                if (projecteur.mLight != null)
                {
                    projecteur.mLight.intensity = intensityCurrent;
                    couleurPlayer = projecteur.mLight.color;
               }
               
               if (projecteur.light2)
               {
                    projecteur.light2.SetIntensity(intensityCurrent);

               }
            }
            // Keeps dimmer in step with the phase, so ModifierLentille dims the lens colour by the
            // same amount.
            dimmer = temps;
            
            ModifierLentille(couleurPlayer);
            SetIntensitylaser();
        }
    }

    public void ModifierLentille(Color c)
    {
        if (projecteur.lentilleMesh != null)
        {
            // The lens colour is scaled by the current level, with alpha 0; for example, white at
            // dimmer 0.5 gives mid grey.
            projecteur.lentilleMesh.materials[projecteur.indiceMat].color = new Color(c.r * dimmer, c.g * dimmer, c.b * dimmer, 0);
            // When any other material indices are listed, every material on the lens mesh receives
            // the dimmed colour.
            if (projecteur.autreIndiceMat.Count > 0)
            {
                foreach (Material m in projecteur.lentilleMesh.materials )
                {
                    m.color = new Color(c.r * dimmer, c.g * dimmer, c.b * dimmer, 0);
                }
            }
        }
    }
    public void dimmerForGlow()
    {
        
        if (projecteur.matForGlow != null)
        {
            
            projecteur.matForGlow.SetFloat("_MKDimmer", getValeur(valeurCourante));
        }
    }

    /// <summary>
    /// Sets only the stored colour and the main light's colour, leaving the lens and glow material
    /// as they are.
    /// </summary>
    public void ModifierColorGelatine(Color c)
    {
        couleur = c;
        if (projecteur.mLight != null)
        {
            projecteur.mLight.color = c;
            
        }
    }

    public void ModifierIntensiteMax(float val)
    {
        // Keeps the relative level. For example, current 0.5 of max 2 gives a ratio of 0.25, so a
        // new max of 4 makes current 1. The light itself receives the new value on the next
        // ModifierPreset or Pulse.
        float rapport = intensityCurrent / intensityMax;
        intensityMax= val;
        intensityCurrent = rapport * val;
    }
    public void SetIntensitylaser()
    {
        // Only for laser fixtures: the first volumetric material gets the full intensity and the
        // first projector material a quarter of it.
        if (projecteur.laserRenderer != null)
        {
            projecteur.listeMatVolumetric[0].SetFloat("_Intensite", intensityCurrent);
            projecteur.ListeProj[0].material.SetFloat("_Intensite", intensityCurrent * 0.25f);
        }
        
       
    }
}
