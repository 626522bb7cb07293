using System.Collections.Generic;
using UnityEngine;
using UIWidgets;

/// <summary>
/// A group of objects ("GroupeN", tag GROUPE). Ids are shared by all live groups: a new group takes
/// the lowest id that no live group holds.
/// </summary>
public class GroupeManager : MonoBehaviour
{
    private static readonly List<GroupeManager> groupes = new List<GroupeManager>();

    public List<GizmoSelect> listeFils = new List<GizmoSelect>();
    public Vector3 mRotationGrp;
    public TreeNode<TreeViewItem> targetUI;

    private int mId;

    /// <summary>
    /// Writing the id (Awake, or the scene loader) registers this group as its holder.
    /// </summary>
    public int id
    {
        get { return mId; }
        set
        {
            mId = value;
            if (!groupes.Contains(this))
            {
                groupes.Add(this);
            }
        }
    }

    void Awake()
    {
        groupes.RemoveAll(g => g == null);
        int libre = 0;
        while (groupes.Exists(g => g.mId == libre))
        {
            libre++;
        }
        id = libre;
    }

    public void supprimerIdentifiant(int id)
    {
        groupes.RemoveAll(g => g.mId == id);
    }

    public void Selectionner()
    {
        foreach (GizmoSelect gs in listeFils)
        {
            gs.selectionne = true;
        }
        GameObject.Find("Managers").GetComponent<ObjectManager>().AjouterElement(gameObject);
    }

    public void DeSelectionner()
    {
        foreach (GizmoSelect gs in listeFils)
        {
            gs.Unselect2();
        }
    }
}
