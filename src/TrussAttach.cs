using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An attach point (sphere) of a truss piece and the orientations it offers.
/// </summary>
public class TrussAttach : MonoBehaviour
{
    public List<TrussOrientation> ListeOrientation;
}
