using UnityEngine;

/// <summary>
/// A part of a fixture that the user turns about its local X axis.
/// </summary>
public class SousObjet : MonoBehaviour
{
    public float angle;

    public void rotationner()
    {
        transform.localRotation = Quaternion.Euler(angle, 0, 0);
    }
}
