using UnityEngine;

/// <summary>
/// One orientation offered at a truss attach point; path is the saved path of the piece attached there.
/// </summary>
public class TrussOrientation : MonoBehaviour
{
    public string path;
}
