using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Holds the camera path's points (on "Main Camera") and which one the list has chosen.
/// </summary>
public class CameraAnimator : MonoBehaviour
{
    public InputField inputDuree;
    public InputField inputAttente;
    public int indiceSelected;
    public List<TransfoCam> listePoints;

    public void activerSelection(int indice)
    {
        indiceSelected = indice;
    }

    /// <summary>
    /// Removes the point whose indice is the given one.
    /// </summary>
    public void RetirerPoints(int indice)
    {
        listePoints.RemoveAll(p => p.indice == indice);
    }
}
