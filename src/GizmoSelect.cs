using System.Collections.Generic;
using UnityEngine;
using UIWidgets;

/// <summary>
/// Put on every object and fixture of the scene: its selection, its tree row, its size, its
/// flags, its default materials and its layer.
/// </summary>
public class GizmoSelect : MonoBehaviour
{
    public TreeNode<TreeViewItem> targetUI;
    public string nomObjet;
    public GroupeManager parent;

    public Vector3 dimDepart;
    public Vector3 dimActuel;
    public bool lockSize;

    public bool Selectionnable = true;
    public bool BeamVisible = true;
    public bool AffecterParLight = true;
    public bool RenduFilaire;
    public bool CastShadow = true;

    public List<Color> couleurParDefaut = new List<Color>();
    public List<Material> matParDefaut = new List<Material>();

    public LayerManager managerLayer;
    public string myLayer = "";

    // The selected mark; a grouped object is marked with all of its group.
    internal bool selectionne;

    void Awake()
    {
        managerLayer = GlobalManager.mLayerManager;
    }

    void Start()
    {
        if (string.IsNullOrEmpty(nomObjet))
        {
            nomObjet = gameObject.name;
        }
    }

    private static ObjectManager Manager()
    {
        return GameObject.Find("Managers").GetComponent<ObjectManager>();
    }

    /// <summary>
    /// Replaces the selection with this object (or its group), unless the gizmo is in multi-select.
    /// </summary>
    public void Select()
    {
        if (!Selectionnable)
        {
            return;
        }
        if (!GlobalManager.mGizmo.multiSelect)
        {
            Manager().DeSelectionner(false);
        }
        Select2();
    }

    /// <summary>
    /// Adds this object (or its group) to the selection.
    /// </summary>
    public void Select2()
    {
        if (!Selectionnable)
        {
            return;
        }
        marquer(true);
        Manager().AjouterElement(gameObject);
        GlobalManager.mGizmo.necessiteUpdate = true;
    }

    public void Unselect()
    {
        marquer(false);
    }

    public void Unselect2()
    {
        selectionne = false;
    }

    private void marquer(bool b)
    {
        if (parent != null)
        {
            foreach (GizmoSelect gs in parent.listeFils)
            {
                gs.selectionne = b;
            }
        }
        else
        {
            selectionne = b;
        }
    }

    public void changeSelection(bool b)
    {
        Selectionnable = b;
    }

    public void changeBeamVisible(bool b)
    {
        BeamVisible = b;
        Projecteur p = GetComponent<Projecteur>();
        if (p != null)
        {
            p.ActiverCone(b);
        }
    }

    public void changeLayer(bool b)
    {
        AffecterParLight = b;
    }

    public void ChangerCastShadow(bool b)
    {
        Manager().ChangerCastShadow(gameObject, b);
    }

    /// <summary>
    /// Gives every renderer its own material copies, opaque, and records them as the defaults:
    /// one colour and one material per slot, renderers in order, hidden ones too (as ModifierShader counts them).
    /// </summary>
    public void initmaterial()
    {
        couleurParDefaut.Clear();
        matParDefaut.Clear();
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            Material[] mats = r.sharedMaterials;
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i] = new Material(mats[i]);
                Color c = mats[i].color;
                c.a = 1f;
                mats[i].color = c;
                couleurParDefaut.Add(c);
                matParDefaut.Add(new Material(mats[i]));
            }
            r.materials = mats;
        }
    }

    /// <summary>
    /// null gives every material back its default shader; a slot with no default (a patched
    /// fixture) keeps, as its default, the material it had before its first other shader.
    /// Hidden renderers count too, so that a cone hidden meanwhile keeps the slot order.
    /// </summary>
    public void ModifierShader(Shader s)
    {
        int slot = 0;
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material m in r.materials)
            {
                if (s != null)
                {
                    if (slot == matParDefaut.Count)
                    {
                        matParDefaut.Add(new Material(m));
                    }
                    m.shader = s;
                }
                else if (slot < matParDefaut.Count)
                {
                    m.shader = matParDefaut[slot].shader;
                }
                slot++;
            }
        }
    }

    public string getMyLayer()
    {
        return myLayer;
    }

    public void ModifierMyLayerStr(string nom)
    {
        myLayer = nom;
    }

    public void ModifierMyLayer(StructLayer couche, bool appliquer)
    {
        if (couche != null)
        {
            myLayer = couche.nameLayer.text;
        }
    }
}
