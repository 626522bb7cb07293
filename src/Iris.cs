/*
 * Sets a fixture's iris through the effect component on the same object. A value of -1 opens it
 * fully to 1, and an iris preset maps the value through its range and scales it by 0.01. A pulse
 * preset sets ModePulse, so Update animates the iris with the same speed and wrap rules as the
 * dimmer pulse, but inverted. Start finds or adds the effect component before any Modifier call
 * uses it.
 */
using UnityEngine;

public class Iris: Effets
{
    private PresetData mPreset;
    public float iris =1f;
    private int valeurCourante;
    float sens = 1f;
    public float temps;
    public bool ModePulse;
    public effect effetForLight;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "Iris";
    }

    private void Start()
    {
        if ( effetForLight == null)
        {
            effetForLight = this.gameObject.GetComponent<effect>();
            if (effetForLight == null)
            {
                effetForLight = this.gameObject.AddComponent<effect>();
                effetForLight.Init(projecteur.mLight, projecteur.typeproj, 1, 1);

            }
            // The iris is copied only when the component had to be looked up; an assigned
            // component leaves iris at 1.
            iris = effetForLight.iris;
        }
        
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurCourante = valeur;
        if (valeur == -1)
        {
            ModePulse = false;
            effetForLight.iris = 1f;
            effetForLight.ModifierIris();
        }
        else
        {
            if (mPreset != null)
            {
                if (mPreset.type == lpPresetType.LP_PR_IRIS)
                {
                    ModePulse = false;
                    // For example, with ParamMin 0 and ParamMax 100, the value at valeurMax gives
                    // 1.0, fully open.
                    iris = (getValeur(valeur) * 0.01f);
                    effetForLight.iris = iris;
                    effetForLight.ModifierIris();
                }
                if (mPreset.type == lpPresetType.LP_PR_IRIS_PULSE)
                {
                    ModePulse = true;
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

            return (valeurDmx / 255.0f);
        }

    }

    public void Update()
    {
        if (ModePulse)
        {
            Pulse();
        }
    }

    private void Pulse()
    {
        float speedMin = mPreset.ParamMin * 0.1f;
        float speedMax = mPreset.ParamMax * 0.1f;
        // The speed in phase units per second is the value mapped into ParamMin..ParamMax and
        // scaled by 0.1.
        float speedPulse = (((valeurCourante - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (speedMax - speedMin)) + speedMin;
        temps += Time.deltaTime * sens * speedPulse;
        // valeurDimmer follows the phase except on wrap frames, where it is forced to 1.
        float valeurDimmer = temps;
        if (temps > 1)
        {
            if (mPreset.nType == 0)
                sens = -1;
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 0;
                valeurDimmer = 1;
            }
            if (mPreset.nType == 2)
                sens = -1;
        }

        // At the bottom, nType 0 jumps back to 1 and nType 2 turns upward.
        if (temps < 0)
        {
            if (mPreset.nType == 0)
            {
                temps = 1;
                valeurDimmer = 1;
            }
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 1;
                valeurDimmer = 1;
            }
            if (mPreset.nType == 2)
                sens = 1;
        }
        // The phase is inverted into the opening: 0 gives 1 and 0.25 gives 0.75. Abs keeps a small
        // overshoot positive, so a phase of 1.02 gives 0.02.
        iris = Mathf.Abs(valeurDimmer - 1);
        effetForLight.iris = iris;
        effetForLight.ModifierIris();
    }
}
