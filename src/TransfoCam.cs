using UnityEngine;

/// <summary>
/// One point of the camera path: the camera pose, the seconds to reach it and the seconds to wait there.
/// </summary>
public class TransfoCam
{
    public float TempsTransition;
    public float TempsAttente;
    public Vector3 position;
    public Quaternion rotation;
    public int indice;
}
