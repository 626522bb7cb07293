/*
 * Turns a fixture's tilt pivot around its local X axis. A positional preset maps the value into an
 * angle across the tilt amplitude, centred on 0, and either applies it at once or lets Update step
 * toward it at degParMs degrees per millisecond. An infinite preset stores a rotation per frame
 * that Update keeps adding. degParMs is the amplitude over vitesseEffets when that is positive, or
 * otherwise over prof3D.TimeTilt, and lastAngle holds the angle last applied, from which each move
 * starts.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MouvementTilt : Effets
{
    public float angleTotal;
    public float angleAAtteindre;
    PresetData mPreset;
    private int valeurDmx;
    /// <summary>
    /// Starts at -1, so the first value received triggers a move.
    /// </summary>
    private int lastValeurDmx = -1;
    public float angleCourant;
    public bool mouvPlus;
    public bool mouvMoins;
    public float degres;
    public float lastAngle;
    public bool interpoler;
    public bool RotationInfini;
    public float angle;

    public float epsilon = 0.1f;
    
    float degParMs = 1f;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "MouvementTilt";
    }


    void Start()
    {
        if (projecteur.prof3D.TimeTilt < 0.0001f)
        {
            // A near-zero TimeTilt becomes 1000 ms on the shared profile, so a full sweep lasts
            // one second.
            projecteur.prof3D.TimeTilt = 1000;
        }
        if (vitesseEffets <= 0)
        {
            degParMs = (float)projecteur.prof3D.GetAmpliTilt() / projecteur.prof3D.TimeTilt;
        }
        else
        {
            degParMs = projecteur.prof3D.GetAmpliTilt() / vitesseEffets;
        }
        // Moves start from 0 degrees until an angle has been written.
        lastAngle = 0;
    }

    public override void Modifier(PresetData preset, int valeur, List<int> listeBeam)
    {
        Modifier(preset, valeur);
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;
        if (mPreset.type == lpPresetType.LP_PR_TILT_INF)
        {
            // Degrees added on each frame, equal to the mapped value divided by 5; nType 1
            // reverses the direction.
            angle = GetValeur();
            if (mPreset.nType == 1)
                angle = -angle;
            RotationInfini = true;
            interpoler = false;
        }
        else
        {
            RotationInfini = false;
            // Only a changed value moves the pivot; the same value twice is ignored.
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
        return intermediaire /5f;
    }

    public void Mouvement2()
    {
        if (mPreset != null)
        {
            float valMax = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
            float valMin = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
            // 2·fraction−1 spans −1..1 and is scaled to half the amplitude and signed by
            // GetSensRotation. For example, with an amplitude of 270, valeurMin 0 and
            // valMax−valMin 256, a value of 255 gives +135 degrees.
            angleAAtteindre = projecteur.prof3D.GetSensRotation() * (2 * ((valeurDmx - mPreset.valeurMin) / (valMax - valMin-1)) - 1) * (projecteur.prof3D.GetAmpliTilt() * 0.5f);


        }
        if (vitesseEffets <= 0)
        {
            if (projecteur.prof3D.TimeTilt != 0)
            {
                degParMs = (float)projecteur.prof3D.GetAmpliTilt() / projecteur.prof3D.TimeTilt;
            }
        }
        else
        {
            degParMs = projecteur.prof3D.GetAmpliTilt() / vitesseEffets;
        }
        // Degrees allowed this frame, from degrees per ms times the frame time in ms.
        float angleAvecDegParSeconde = 1000 * Time.deltaTime * degParMs;
        
        float angle = angleAAtteindre;
        float diff = Mathf.Abs(angleAAtteindre - lastAngle);
        
        
        // If the target lies beyond one frame's step, Update interpolates; otherwise the angle is
        // set at once.
        if (angleAvecDegParSeconde < diff)
        {
            interpoler= true;
        }
        else
        {
            lastAngle = angle;
            Quaternion rotation = Quaternion.Euler(angle, 0, 0);
            if (projecteur.pivotTilt)
                projecteur.pivotTilt.transform.localRotation = rotation;
        }
    }

    public void Update()
    {
        if (interpoler)
        {
            if (vitesseEffets > 0)
            {
                degParMs = projecteur.prof3D.GetAmpliTilt() / vitesseEffets;
            }
            float angleAvecDegParSeconde = 1000 * Time.deltaTime * degParMs;

            float angle = angleAAtteindre;
            float diff = Mathf.Abs(angleAAtteindre - lastAngle);

            // The pivot advances by one step toward the target, and interpolation ends once the
            // gap is within a step.
            if (angleAvecDegParSeconde < diff)
            {
                if (angleAAtteindre < lastAngle)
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
            Quaternion rotation = Quaternion.Euler(angle, 0, 0);
            if (projecteur.pivotTilt)
            {
                projecteur.pivotTilt.transform.localRotation = rotation;
            }
        }
        // angle here is the field from Modifier; the rotation grows by that many degrees each
        // frame, so its speed follows the frame rate.
        if (RotationInfini)
        {
            if ( projecteur.pivotTilt)
                projecteur.pivotTilt.transform.Rotate(angle, 0, 0, Space.Self);
        }
    }
}
