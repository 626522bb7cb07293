using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A patched light fixture: its profile, channels, and the parts of its prefab that the effects
/// drive (light, beam cone, projectors, pivots).
/// </summary>
public class Projecteur : MonoBehaviour
{
    public enum TypeProjecteur
    {
        _Beam,
        _Wash,
        _MultiBeam,
        _Glow
    }

    public TypeProjecteur typeproj;
    public List<ChannelData> listeChannel = new List<ChannelData>();
    public ProfileData profile;
    /// <summary>
    /// Setting it records its lamp power as the load-time reference of modifierIntensite.
    /// </summary>
    public Profile3D prof3D
    {
        get { return mProf3D; }
        set
        {
            mProf3D = value;
            puissanceDepart = value != null ? value.puissanceLampe : 0;
        }
    }
    public string nomProj;
    /// <summary>
    /// 0-based, shown +1.
    /// </summary>
    public int adresseDmxDepart, univers;

    public Light mLight;
    public SecondLight light2;
    public Material matForGlow;
    public float alphaColor = 1f;
    public Renderer lentilleMesh;
    public int indiceMat;
    public List<int> autreIndiceMat = new List<int>();
    public LaserRenderer laserRenderer;
    public List<Material> listeMatVolumetric = new List<Material>();
    public List<Projector> ListeProj = new List<Projector>();
    public GameObject pivotPan, pivotTilt;
    public GameObject cone;

    public float scaleFrost = 1, scaleZoom = 1;
    public float diametreSortie;
    public List<SousObjet> listeSousObjet = new List<SousObjet>();
    public int indiceForRotation;
    /// <summary>
    /// -1: in no matrix.
    /// </summary>
    public int idMatrix = -1;
    public InfosProjecteur worldUi;

    Profile3D mProf3D;
    Vector3 scaleConeDepart = Vector3.one;
    float intensiteDepart;
    int puissanceDepart;

    void Awake()
    {
        // The prefab's cone size and light intensity are the references for modifierAngle and
        // modifierIntensite.
        if (cone)
        {
            scaleConeDepart = cone.transform.localScale;
        }
        if (mLight)
        {
            intensiteDepart = mLight.intensity;
        }
        // Each copy drives its own materials, not the prefab's shared ones: a renderer's material is
        // its own copy.
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            int i = listeMatVolumetric.IndexOf(r.sharedMaterial);
            if (i >= 0)
            {
                listeMatVolumetric[i] = r.material;
            }
            if (matForGlow && r.sharedMaterial == matForGlow)
            {
                matForGlow = r.material;
            }
        }
        foreach (Projector p in ListeProj)
        {
            p.material = new Material(p.material);
        }
    }

    /// <summary>
    /// Cone width = initial width x frost x zoom.
    /// </summary>
    public void modifierAngle()
    {
        if (cone)
        {
            float coef = scaleFrost * scaleZoom;
            cone.transform.localScale = new Vector3(scaleConeDepart.x * coef, scaleConeDepart.y * coef, scaleConeDepart.z);
        }
    }

    public void modifierAngle(float min, float max)
    {
        modifierAngle();
    }

    /// <summary>
    /// Moves the light back along its axis so that its cone passes through the exit disc.
    /// </summary>
    public void DeplacerSource()
    {
        if (mLight == null)
        {
            return;
        }
        float z = 0f;
        if (diametreSortie > 0)
        {
            z = -(diametreSortie / 2f) / Mathf.Tan(mLight.spotAngle * 0.5f * Mathf.Deg2Rad);
        }
        Vector3 pos = mLight.transform.localPosition;
        pos.z = z;
        mLight.transform.localPosition = pos;
    }

    public void ModifierOpenBeam(float angle)
    {
        if (mLight)
        {
            mLight.spotAngle = angle;
        }
        prof3D.BeamOpening = (int)angle;
        DeplacerSource();
    }

    /// <summary>
    /// Scales the full-scale intensity with the lamp power, relative to the values at load.
    /// </summary>
    public void modifierIntensite()
    {
        if (puissanceDepart <= 0)
        {
            return;
        }
        float maxi = intensiteDepart * prof3D.puissanceLampe / puissanceDepart;
        Dimmer dimmer = GetComponent<Dimmer>();
        if (dimmer)
        {
            dimmer.ModifierIntensiteMax(maxi);
            maxi = dimmer.intensityCurrent;
        }
        if (mLight)
        {
            mLight.intensity = maxi;
        }
    }

    public void modifierGenererShadow(bool b)
    {
        if (mLight)
        {
            mLight.shadows = b ? LightShadows.Soft : LightShadows.None;
        }
        GetComponent<GizmoSelect>().CastShadow = b;
    }

    public void ActiverCone(bool b)
    {
        if (cone)
        {
            cone.SetActive(b);
        }
    }

    public void ActiverProjector()
    {
        foreach (Projector p in ListeProj)
        {
            p.enabled = true;
        }
        ActiverCone(GetComponent<GizmoSelect>().BeamVisible);
    }

    public void DesactiverProjector()
    {
        foreach (Projector p in ListeProj)
        {
            p.enabled = false;
        }
        ActiverCone(false);
    }
}
