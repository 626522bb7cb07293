using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One swatch per material slot of the selection (slots counted over the renderers in order, as
/// GizmoSelect.couleurParDefaut). A click makes the colour picker edit that slot.
/// </summary>
public class MaterialInfos2 : MonoBehaviour, IPointerClickHandler
{
    public ObjectManager managerObjet;
    public Image image;

    private int slot;

    public void init(int s)
    {
        slot = s;
        foreach (GizmoSelect gs in selectionnes())
        {
            if (slot < gs.couleurParDefaut.Count)
            {
                image.color = gs.couleurParDefaut[slot];
                return;
            }
        }
    }

    public void OnPointerClick(PointerEventData data)
    {
        HSVPicker picker = ObjectManager.gColorPicker.GetComponent<HSVPicker>();
        picker.onValueChanged.RemoveAllListeners();
        picker.onValueChanged.AddListener(c =>
        {
            if (managerObjet.listeObjetSelected.Count == 0)
            {
                return;
            }
            // Same kind of objects: all of them; otherwise the picks that have this slot.
            List<GizmoSelect> cibles = managerObjet.getGaoIdem() ?? selectionnes();
            foreach (GizmoSelect gs in cibles)
            {
                Material m = materiau(gs);
                if (m != null)
                {
                    m.color = c;
                }
            }
            image.color = c;
        });
        ObjectManager.gColorPicker.SetActive(true);
    }

    /// <summary>
    /// The GizmoSelects of the selection, groups expanded.
    /// </summary>
    private List<GizmoSelect> selectionnes()
    {
        List<GizmoSelect> res = new List<GizmoSelect>();
        foreach (GameObject g in managerObjet.listeObjetSelected)
        {
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if (gm != null)
            {
                res.AddRange(gm.listeFils);
            }
            else if (g.GetComponent<GizmoSelect>() != null)
            {
                res.Add(g.GetComponent<GizmoSelect>());
            }
        }
        return res;
    }

    private Material materiau(GizmoSelect gs)
    {
        int reste = slot;
        foreach (Renderer r in gs.GetComponentsInChildren<Renderer>(true))
        {
            Material[] mats = r.materials;
            if (reste < mats.Length)
            {
                return mats[reste];
            }
            reste -= mats.Length;
        }
        return null;
    }
}
