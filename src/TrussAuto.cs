using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A truss piece: its attach points and the path of the piece it hangs from.
/// </summary>
public class TrussAuto : MonoBehaviour
{
    public List<TrussAttach> ListeAttach;
    public string path;
}
