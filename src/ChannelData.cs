using System.Collections.Generic;

/// <summary>
/// One channel of a fixture profile and its presets.
/// </summary>
public class ChannelData
{
    public List<PresetData> listePreset = new List<PresetData>();
    /// <summary>
    /// The preset the DMX dispatch applied last, null before.
    /// </summary>
    public PresetData lastPreset;
    /// <summary>
    /// The value the DMX dispatch read last, -1 before.
    /// </summary>
    public int derniereValeur = -1;
    public string nameChannel;
    public bool bMSB, bLSB;
    public lpChannelType type;

    public int getValeurMin(PresetData p)
    {
        return p.valeurMin;
    }

    /// <summary>
    /// One past the top of the range, so (v - min) / (max - min - 1) spans 0..1.
    /// </summary>
    public int getValeurMax(PresetData p)
    {
        return p.valeurMax + 1;
    }
}
