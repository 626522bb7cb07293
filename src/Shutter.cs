using UnityEngine;

/// <summary>
/// A fixture's shutter: while closed (Visible false) dimmer changes do not reach the lights.
/// </summary>
public class Shutter : MonoBehaviour
{
    public Dimmer dimmer;
    public bool Visible = true;
}
