using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A gobo wheel channel: a preset with an icone puts that gobo in the light's cookie, a preset
/// without one turns the wheel.
/// </summary>
public class RoueGobos : Effets
{
    /// <summary>
    /// The wheel (0 or 1).
    /// </summary>
    public int numRoue;
    effect effetForLight;
    Dictionary<string, Texture2D> gobos = new Dictionary<string, Texture2D>();

    /// <summary>
    /// The shader parameter that shakes this wheel's gobo.
    /// </summary>
    public string nomParamShake
    {
        get { return numRoue == 1 ? "_Shake2" : "_Shake"; }
    }

    public override void Awake()
    {
        base.Awake();
        nameEffets = "RoueGobos";
    }

    void Start()
    {
        effetForLight = GetComponent<effect>();
        if (effetForLight == null)
        {
            effetForLight = gameObject.AddComponent<effect>();
            effetForLight.Init(projecteur.mLight, projecteur.typeproj, 1, 1);
        }
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        if (valeur == -1)
        {
            effetForLight.RotationRoue(numRoue, 0);
            return;
        }
        if (!string.IsNullOrEmpty(preset.icone))
        {
            effetForLight.ModifierGobos(numRoue, getGobo(preset.icone));
            return;
        }
        // The rotation speed in tenths: ParamMin..ParamMax x 0.1, reversed when nType is 1.
        float vitesse = ((valeur - preset.valeurMin) / (float)(preset.valeurMax - preset.valeurMin)) * (preset.ParamMax - preset.ParamMin) + preset.ParamMin;
        vitesse *= 0.1f;
        if (preset.nType == 1)
        {
            vitesse = -vitesse;
        }
        effetForLight.RotationRoue(numRoue, vitesse);
    }

    /// <summary>
    /// The image app/icone, read once.
    /// </summary>
    Texture2D getGobo(string icone)
    {
        Texture2D tex;
        if (!gobos.TryGetValue(icone, out tex))
        {
            tex = new Texture2D(2, 2);
            tex.LoadImage(File.ReadAllBytes(Application.dataPath + "/../" + icone));
            gobos[icone] = tex;
        }
        return tex;
    }
}
