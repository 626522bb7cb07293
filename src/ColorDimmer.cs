using UnityEngine;

/// <summary>
/// One colour of a dimmer colour mix.
/// </summary>
public class ColorDimmer
{
    public Color coul;
}
