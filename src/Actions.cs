/*
 * Holds one recorded edit and reverts it, with typeAction deciding which fields are read. The step
 * may hold the object list with saved positions, Euler rotations or scales. It may also hold a
 * material with its previous texture or tiling, or a component whose outilManager handles
 * annotation steps. Add, delete, duplicate and group steps go to the ObjectManager on the
 * "Managers" GameObject, which is looked up again on every call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One undo step recorded by ActionManager. Annuler puts back what the step changed.
/// </summary>
public class Actions
{
    /// <summary>
    /// Annuler has one case per value; each case reads only the fields that kind of step fills.
    /// </summary>
    public enum TypeAction { _Ajouter, _Supprimer, _Dupliquer, _Grouper, _Degrouper, _Translation, _Rotation, _Scale, _Texturer, _Mapper, _Commenter, _Coter, _SupprOutils }

    /// <summary>
    /// Objects the step touched, matched by index with listeTransformPos and listeTransformRot.
    /// </summary>
    public List<GameObject> listeObjet = new List<GameObject>();
    public TypeAction typeAction;
    /// <summary>
    /// Read only by _Scale when comp is a ReglageScene: the size handed back to changeTaille.
    /// </summary>
    public Vector3 position;
    /// <summary>
    /// Previous positions for _Translation, and previous local scales for _Scale, one per object in
    /// listeObjet order.
    /// </summary>
    public List<Vector3> listeTransformPos = new List<Vector3>();
    /// <summary>
    /// Previous rotations as Euler angles in degrees, turned back into quaternions on undo.
    /// </summary>
    public List<Vector3> listeTransformRot = new List<Vector3>();
    public string mName;
    /// <summary>
    /// For _Scale on the room this is a ReglageScene; for annotation steps its GameObject must
    /// carry an outilManager.
    /// </summary>
    public Component comp;
    public Color couleur;
    /// <summary>
    /// Material edited by _Texturer or _Mapper; texture and uvTmp hold its previous main texture
    /// and tiling.
    /// </summary>
    public Material matTmp;
    public Vector2 uvTmp;
    public Texture2D texture;

    public void Annuler()
    {
        switch (typeAction)
        {
            // Add and delete are undone by calling the opposite ObjectManager undo helper on each
            // recorded object.
            case TypeAction._Ajouter:
                foreach (GameObject g in listeObjet)
                {
                    Manager().supprimerUndo(g);
                }
                break;
            case TypeAction._Supprimer:
                foreach (GameObject g in listeObjet)
                {
                    Manager().ajouterUndo(g);
                }
                break;
            case TypeAction._Dupliquer:
                foreach (GameObject g in listeObjet)
                {
                    Manager().DupliquerUndo(g);
                }
                break;
            // Grouping is undone by ungrouping the same list, and ungrouping by grouping it again.
            case TypeAction._Grouper:
                Manager().DegrouperUndo(listeObjet);
                break;
            case TypeAction._Degrouper:
                Manager().GrouperUndo(listeObjet);
                break;
            case TypeAction._Translation:
                // The loop stops at the shorter list: 3 objects with 2 saved positions restore
                // only objects 0 and 1.
                for (int i = 0; i < listeObjet.Count && i < listeTransformPos.Count; i++)
                {
                    listeObjet[i].transform.position = listeTransformPos[i];
                }
                break;
            case TypeAction._Rotation:
                for (int i = 0; i < listeObjet.Count && i < listeTransformRot.Count; i++)
                {
                    listeObjet[i].transform.rotation = Quaternion.Euler(listeTransformRot[i]);
                }
                break;
            case TypeAction._Scale:
                // The room's record comes from ReglageScene, which also puts back its place, the camera height, the fields and the grid.
                if (comp is ReglageScene reglage)
                {
                    reglage.changeTaille(position);
                    // break leaves the switch, so the per-object scale loop never runs for the
                    // room.
                    break;
                }
                for (int i = 0; i < listeObjet.Count && i < listeTransformPos.Count; i++)
                {
                    Transform t = listeObjet[i].transform;
                    t.localScale = listeTransformPos[i];
                    GizmoSelect gs = listeObjet[i].GetComponent<GizmoSelect>();
                    if (gs != null)
                    {
                        // The current size is start size times the restored scale, e.g. dimDepart
                        // (2,1,1) with scale (0.5,2,1) gives (1,2,1).
                        gs.dimActuel = new Vector3(gs.dimDepart.x * t.localScale.x, gs.dimDepart.y * t.localScale.y, gs.dimDepart.z * t.localScale.z);
                    }
                }
                break;
            case TypeAction._Texturer:
                // A null texture clears the material's main texture.
                matTmp.mainTexture = texture;
                break;
            case TypeAction._Mapper:
                matTmp.mainTextureScale = uvTmp;
                break;
            case TypeAction._Commenter:
            case TypeAction._Coter:
                // Comments and dimensions share one undo path, through UndoAjouter on the
                // outilManager beside comp.
                comp.GetComponent<outilManager>().UndoAjouter(comp);
                break;
            case TypeAction._SupprOutils:
                comp.GetComponent<outilManager>().UndoSupprimer(comp);
                break;
        }
    }

    private static ObjectManager Manager()
    {
        // GameObject.Find returns null when no active object is named "Managers", and GetComponent
        // on that null then throws.
        return GameObject.Find("Managers").GetComponent<ObjectManager>();
    }
}
