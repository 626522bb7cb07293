using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The handles shown on the selection. They are the children of "Gizmo"; the object itself stays
/// active so that GameObject.Find("Gizmo") keeps finding it.
/// </summary>
public class Gizmo : MonoBehaviour
{
    public bool multiSelect;
    public List<GameObject> SelectedObjects = new List<GameObject>();
    public bool necessiteUpdate;

    void Update()
    {
        if (necessiteUpdate)
        {
            necessiteUpdate = false;
            refreshPositionGizmo();
        }
    }

    public void ClearSelection()
    {
        GameObject.Find("Managers").GetComponent<ObjectManager>().Vider();
        SelectedObjects.Clear();
    }

    public void Hide()
    {
        afficherPoignees(false);
    }

    /// <summary>
    /// Takes the current selection and puts the handles at its mean world position.
    /// </summary>
    public void refreshPositionGizmo()
    {
        ObjectManager manager = GameObject.Find("Managers").GetComponent<ObjectManager>();
        SelectedObjects = new List<GameObject>(manager.listeObjetSelected);
        if (SelectedObjects.Count == 0)
        {
            Hide();
            return;
        }
        transform.position = manager.getCentre2();
        afficherPoignees(true);
    }

    private void afficherPoignees(bool b)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(b);
        }
    }
}
