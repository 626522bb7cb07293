using UnityEngine;

/// <summary>
/// A fixture's second lamp: the Light on this GameObject follows the dimmer's colour and intensity.
/// </summary>
public class SecondLight : MonoBehaviour
{
    public void SetColor(Color c)
    {
        GetComponent<Light>().color = c;
    }

    public void SetIntensity(float i)
    {
        GetComponent<Light>().intensity = i;
    }
}
