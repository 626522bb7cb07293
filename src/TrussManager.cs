/*
 * Tracks the placed truss pieces in Structure and shows or hides the attach points gathered from
 * their TrussAuto components. afficherPanelTruss opens panelTruss, sets Actif, rebuilds the
 * attach-point cache and activates it. CacherSphere hides only the points cached at the last
 * rebuild, so pieces added since then keep their current state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registered truss pieces and the assembly mode that shows their attach points.
/// </summary>
public class TrussManager : MonoBehaviour
{
    public List<GameObject> Structure;
    public int identifiant;
    public bool Actif;
    public GameObject panelTruss;

    List<TrussAttach> listeSphere = new List<TrussAttach>();

    /// <summary>
    /// Gathers the attach points of every registered piece.
    /// </summary>
    public void InitialisationSphere()
    {
        listeSphere.Clear();
        foreach (GameObject g in Structure)
        {
            // Every entry in Structure must carry a TrussAuto component; otherwise GetComponent
            // gives null and reading ListeAttach throws.
            listeSphere.AddRange(g.GetComponent<TrussAuto>().ListeAttach);
        }
    }

    public void AfficherSphere()
    {
        ActiverSphere(true);
    }

    public void CacherSphere()
    {
        ActiverSphere(false);
    }

    void ActiverSphere(bool b)
    {
        foreach (TrussAttach attach in listeSphere)
        {
            attach.gameObject.SetActive(b);
        }
    }

    public int getIndex(TrussAuto ta)
    {
        return Structure.IndexOf(ta.gameObject);
    }

    public void AnnulerTruss(int i)
    {
        // IndexOf gives -1 for a piece that is not in Structure, so in that case nothing is
        // removed.
        if (i >= 0)
        {
            Structure.RemoveAt(i);
        }
    }

    public void DesactiverTruss(TrussAuto ta)
    {
        AnnulerTruss(getIndex(ta));
    }

    public void AdapterY(float y)
    {
        RectTransform rt = panelTruss.GetComponent<RectTransform>();
        // Keeps the current x and moves the panel only vertically, to y.
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y);
    }

    public void afficherPanelTruss()
    {
        panelTruss.SetActive(true);
        Actif = true;
        InitialisationSphere();
        AfficherSphere();
    }
}
