using UnityEngine;

/// <summary>
/// One DMX sub-range of a channel (valeurMin..valeurMax) and what the effect makes of it.
/// </summary>
public class PresetData
{
    public lpPresetType type;
    public int valeurMin, valeurMax;
    public int ParamMin, ParamMax;
    public int LevelMin, LevelMax;
    public int nType;
    /// <summary>
    /// Index of another channel of the fixture, -1 for none.
    /// </summary>
    public int Target = -1;
    public Effets effets;
    /// <summary>
    /// Image path relative to the program folder (app/).
    /// </summary>
    public string icone;
    public Color couleur1, couleur2;
}
