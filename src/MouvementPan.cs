/*
 * Turns a fixture's pan pivot around its local Y axis. A positional preset maps the value to an
 * angle spread over the pan amplitude and centred on 0. The pivot then either snaps to that angle
 * or sets interpoler, so Update moves it there at degParMs degrees per millisecond. An infinite
 * preset stores a per-frame rotation step that Update applies. degParMs is the amplitude over
 * vitesseEffets when that is positive, or otherwise over prof3D.TimePan, and lastAngle is the last
 * angle written, from which each move starts.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MouvementPan : Effets
{
    public float angleTotal;
    public float angleAAtteindre;
    public float angleCourant;
    PresetData mPreset;
    private int valeurDmx;
    /// <summary>
    /// Starts at -1, so the first real value counts as a change.
    /// </summary>
    private int lastValeurDmx = -1;
    public bool mouvPlus;
    public bool mouvMoins;
    public float degres;
    public float lastAngle;
    public bool interpoler;
    public bool RotationInfini;
    public float angle;

    public float epsilon = 1;

    float degParMs = 1f;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "MouvementPan";
    }


    void Start()
    { 
        if (projecteur.prof3D.TimePan < 0.0001f)
        {
            // A near-zero TimePan is replaced on the shared profile by 1000 ms, so a full sweep
            // takes one second.
            projecteur.prof3D.TimePan = 1000;
        }
        if ( vitesseEffets <= 0)
        {
            degParMs = (float)projecteur.prof3D.GetAmpliPan() / projecteur.prof3D.TimePan;
        }
        else
        {
            degParMs = projecteur.prof3D.GetAmpliPan() / vitesseEffets;
        }
    }

    public override void Modifier(PresetData preset, int valeur, List<int> listeBeam)
    {
        Modifier(preset, valeur);
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;
        if (mPreset.type == lpPresetType.LP_PR_PAN_INF)
        {
            interpoler = false;
            // Mapped value divided by 5, in degrees per frame; for example, ParamMax 100 at
            // valeurMax turns 20 degrees each frame.
            angle = GetValeur();
            if (mPreset.nType == 1)
                angle = -angle;
            RotationInfini = true;
        }
        else
        {
            RotationInfini = false;
            // The pivot moves only when the value differs from the last one; a repeated value does
            // nothing.
            if (lastValeurDmx > valeurDmx)
            {
                Mouvement2();
            }
            if (lastValeurDmx < valeurDmx)
            {
                Mouvement2();
            }
        }
        lastValeurDmx = valeurDmx;
    }

    float GetValeur()
    {
        float intermediaire = ((valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
        return intermediaire / 5f;
    }
    public void Mouvement2()
   {
        if (mPreset != null)
        {
            float valMax = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
            float valMin = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);

            // Maps the value to ±half amplitude, flipped by GetSensRotation. For example, with
            // valeurMin 0 and valMax−valMin 256, a value of 0 gives −1 and 255 gives +1, so an
            // amplitude of 540 reaches ±270 degrees.
            angleAAtteindre = projecteur.prof3D.GetSensRotation() * (2 * ((valeurDmx - mPreset.valeurMin) / (valMax - valMin - 1)) - 1) * (projecteur.prof3D.GetAmpliPan() * 0.5f);
        }
        
        

        if (vitesseEffets <= 0)
        {
            if (projecteur.prof3D.TimePan != 0)
            {
                degParMs = (float)projecteur.prof3D.GetAmpliPan() / projecteur.prof3D.TimePan;
            }
        }
        else
        {
            degParMs = projecteur.prof3D.GetAmpliPan() / vitesseEffets;
        }

        // Largest step for this frame; for example, 540 degrees over 1000 ms gives 0.54 degrees
        // per ms, or about 8.6 degrees in a 16 ms frame.
        float angleAvecDegParSeconde = 1000 * Time.deltaTime * degParMs;
        
        float angle = angleAAtteindre;
        float diff = Mathf.Abs(angleAAtteindre - lastAngle);

        // A target farther away than one frame's step is left to Update; a closer one is applied
        // at once.
        if (angleAvecDegParSeconde < diff)
        {
            interpoler = true;

        }
        else
        {
            lastAngle = angle;
            Quaternion rotation = Quaternion.Euler(0, angle, 0);
            if (projecteur.pivotPan)
            { 
                projecteur.pivotPan.transform.localRotation =  rotation;
            }
            
        }
    }


    public void Update()
    {
        if (interpoler)
        {
            if (vitesseEffets > 0)
            {
                degParMs = projecteur.prof3D.GetAmpliPan() / vitesseEffets;
            }
            float angleAvecDegParSeconde = 1000 * Time.deltaTime * degParMs;

            float angle = angleAAtteindre;
            float diff = Mathf.Abs(angleAAtteindre - lastAngle);

            // The pivot moves one step toward the target and stops exactly on it once the
            // remaining distance fits in a step.
            if (angleAvecDegParSeconde < diff)
            {
                if ( angleAAtteindre < lastAngle)
                {
                    angle = lastAngle - angleAvecDegParSeconde;
                }
                else
                {
                    angle = lastAngle + angleAvecDegParSeconde;
                }

            }
            else
            {
                angle = angleAAtteindre;
                interpoler = false;
            }
            lastAngle = angle;
            Quaternion rotation = Quaternion.Euler(0, angle, 0);
            if (projecteur.pivotPan)
            {
                    projecteur.pivotPan.transform.localRotation = rotation;
            }
        }
        // Here angle is the field set by Modifier, not the local value above, and it is added on
        // every frame.
        if (RotationInfini)
        {
            if (projecteur.pivotPan)
                projecteur.pivotPan.transform.Rotate(0, angle, 0, Space.Self);
        }
    }

    public void centrer()
    {
        // Only Y is reset; X and Z of the pivot's rotation are kept.
        Vector3 angle = projecteur.pivotPan ? projecteur.pivotPan.transform.localRotation.eulerAngles : Vector3.zero;
        angle.y = 0;
        Quaternion rotation = Quaternion.Euler(angle);
        if (projecteur.pivotPan)
            projecteur.pivotPan.transform.localRotation = rotation;
        angleCourant = 0;
    }
}
