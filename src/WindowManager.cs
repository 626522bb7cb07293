using System;
using System.Collections.Generic;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class WindowManager : MonoBehaviour
{
    public TreeViewManager treeViewObject;
    public TreeViewManager treeViewLight;

    //variable gere selection
    public GizmoSelect selCurrent;
    public Projecteur projCurrent;

    //variable gere multiselection
    public List<GizmoSelect> listSelCurrent;
    public List<Projecteur> listProjCurrent;

    //variables gere sujet
    public GameObject windowSceneDialog;

    public GameObject panelInfoLight;
    public GameObject panelInfoObjets;

    public bool ObjectsVisible = true;      // false si lumieres visibles, true si objets visibles

    private void Start() {
        // The lists are created here, so selection calls made before Start would find them null.
        listSelCurrent = new List<GizmoSelect>();
        listProjCurrent = new List<Projecteur>();
        // The object tree is drawn only if ObjectsVisible starts true in the inspector.
        if (ObjectsVisible) //initialise l'arbre des objets
            treeViewObject.AfficherListeObjets();
    }

    //ferme et ouvre les panels infos
    #region DisplayWindow 
    public void cacherFenetre() {
        windowSceneDialog.SetActive(false);
    }


    public void afficherFenetre(bool objets) {  //false pour l'arbre des lumieres, true pour l'arbre des objets 
        windowSceneDialog.SetActive(true);
        // The chosen tree's info panel stays hidden until an item is picked again.
        if (objets) {
            panelInfoObjets.SetActive(false);
            AfficherListeObjet();
        } else {
            panelInfoLight.SetActive(false);
            AfficherListeLight();
        }
    }
    #endregion

    //methodes tree view
    #region TreeView

    public void ClearAll() {
        treeViewObject.Tree.Clear();
        treeViewLight.Tree.Clear();
    }

    public void Clearlight() {
        treeViewLight.Tree.Clear();
    }

    //ajoute un projecteur ou un objet dans la tree view    
    public TreeNode<TreeViewItem> AjouterElement(bool objet, GameObject g, Sprite sp = null) {
        if (objet)  //c'est un objet
        {
            return treeViewObject.AddObjet(g.name, g);
        } else {   //c'est une lumiere

            Projecteur p = g.GetComponent<Projecteur>();
            // A light must carry a Projecteur component. Without a profile its type is passed as
            // an empty string.
            string typeObjet3D = (p.profile != null) ? p.profile.typeObjet3D : string.Empty;
            return treeViewLight.AddLight(g.name, typeObjet3D, g);
        }
    }

    public void Grouper(GroupeManager grp, bool lights, bool objets) {
        if (objets) {
            treeViewObject.Grouper(grp);
        }
        if (lights) {
            treeViewLight.Grouper(grp);
        }

    }

    //ajoute un groupe dans le tree
    public void AjouterGroupe(GroupeManager grp, bool lights, bool objets) {
        if (objets) {
            treeViewObject.AjouterGroupe(grp);
        }
        if (lights) {
            treeViewLight.AjouterGroupe(grp);
        }
    }

    //ajoute un objet dans un groupe dans le tree / ne remplace pas la fonction AjouterElement()
    public void AjouterDansGroupe(GroupeManager grp, GizmoSelect sel, bool lights, bool objets) {
        if (objets) {
            treeViewObject.deplacerNode(grp, sel.targetUI);
        }
        if (lights) {
            treeViewLight.deplacerNode(grp, sel.targetUI);
        }
    }

    public void Degrouper(GroupeManager grp, bool lights, bool objets) {
        if (objets) {
            treeViewObject.DeGrouper(grp);
        }
        if (lights) {
            treeViewLight.DeGrouper(grp);
        }
    }

    public void GrouperDegouper() {
        if (ObjectsVisible)
            treeViewObject.GrouperDegrouper();
        else treeViewLight.GrouperDegrouper();
    }

    public void Supprimer(TreeNode<TreeViewItem> noeud) {
        // The row is in the tree it was added to, whichever list is shown.
        treeViewObject.Supprimer(noeud);
        treeViewLight.Supprimer(noeud);
    }

    public void Supprimer() {
        if (ObjectsVisible) {
            treeViewObject.Supprimer();
        } else {
            treeViewLight.Supprimer();
        }
    }

    public void Supprimer(GroupeManager grp, bool lights, bool objets) {
        if (objets) {
            treeViewObject.Supprimer(grp);
        }
        if (lights) {
            treeViewLight.Supprimer(grp);
        }
    }

    //permet de basculer sur la liste des objets
    public void AfficherListeObjet() {
        // The guard avoids rebuilding a list already shown. The flag is flipped after the rebuild,
        // so later delete and group calls target this tree.
        if (!ObjectsVisible) {
            treeViewObject.AfficherListeObjets();
            ObjectsVisible = true;
        }
    }

    //permet de basculer sur la liste des lumieres
    public void AfficherListeLight() {
        if (ObjectsVisible) {
            treeViewObject.AfficherListeProjecteur();
            ObjectsVisible = false;
        }
    }

    public void Selectionner() {
        // A plain click picks its item alone, as a click in the 3D view does; with Control held
        // (multiple mode) the items join the selection.
        if (!treeViewLight.Tree.Multiple)
            selCurrent.Select();
        foreach (GizmoSelect s in listSelCurrent) {
            s.Select2();
        }
    }

    public void Deselectionner(int item, ListViewItem liste) {
        if (selCurrent)
            selCurrent.Unselect();

        // The Unity null check skips items destroyed since they were selected. The list is emptied
        // but selCurrent still refers to the last item. Each item leaves the 3D selection too (its
        // group stands there for a grouped item).
        ObjectManager managerObjet = GameObject.Find("Managers").GetComponent<ObjectManager>();
        foreach (GizmoSelect s in listSelCurrent) {
            if (s) {
                s.Unselect();
                managerObjet.RetirerElement(s.parent ? s.parent.gameObject : s.gameObject);
            }
        }
        listSelCurrent.Clear();
    }

    public void Deselectionner(int item) {
        if (ObjectsVisible) {
            // item indexes the top-level nodes of the tree shown. Only that item's gizmo is
            // unselected, and it stays in listSelCurrent.
            GizmoSelect sel = treeViewObject.Tree.Nodes[item].Item.Target.GetComponent<GizmoSelect>();
            if (sel)
                sel.Unselect();
        } else {
            GizmoSelect sel = treeViewLight.Tree.Nodes[item].Item.Target.GetComponent<GizmoSelect>();
            if (sel)
                sel.Unselect();
        }
    }

    public void SelectionnerEnPlus() {
        if (selCurrent)
            selCurrent.Select2();
    }

    public void SelectionnerGroupe() {
        // A plain click replaces the 3D selection; with Control held it adds to it.
        if (treeViewObject.Tree.Multiple)
            selCurrent.Select2();
        else
            selCurrent.Select();
    }
    //ajoute un element dans la liste
    private void AjouterListe(GizmoSelect sel) {
        // Outside multiple-selection mode of the tree now shown, the list is emptied first, so it
        // holds at most one item. Otherwise an item already present is removed instead of added,
        // so picking it again toggles it off.
        if ((ObjectsVisible && !treeViewObject.Tree.Multiple) || (!ObjectsVisible && !treeViewLight.Tree.Multiple))
            listSelCurrent.Clear();

        if (!listSelCurrent.Contains(sel))
            listSelCurrent.Add(sel);
        else
            listSelCurrent.Remove(sel);


    }

    //ajoute un element dans la liste
    private void AjouterListe(Projecteur proj) {
        // Only the light tree's multiple mode is checked here, whichever tree is shown. The same
        // toggle rule applies, so a projector picked twice leaves the list.
        if (!treeViewLight.Tree.Multiple)
            listProjCurrent.Clear();

        if (!listProjCurrent.Contains(proj))
            listProjCurrent.Add(proj);
        else
            listProjCurrent.Remove(proj);
    }

    public void AfficherInfosLight() {
        panelInfoLight.SetActive(true);
        // The most recently selected node is the last one, so at least one node must be selected.
        int i = treeViewLight.Tree.SelectedNodes.Count - 1;
        GameObject g = treeViewLight.Tree.SelectedNodes[i].Item.Target;

        if (g.tag.Equals("LIGHT")) { //c'est une lumiere
            selCurrent = g.GetComponent<GizmoSelect>();
            projCurrent = g.GetComponent<Projecteur>();

            // Both lists must be filled before Selectionner, which selects every item in
            // listSelCurrent.
            AjouterListe(selCurrent);
            AjouterListe(projCurrent);


            Selectionner();
            treeViewLight.updateInfosLight(selCurrent, projCurrent);
        } else {
            GroupeManager grp = g.GetComponent<GroupeManager>();
            if (grp) {
                // A group stands in through its first fixture.
                selCurrent = grp.listeFils.Find(f => f.tag == "LIGHT");

                AjouterListe(selCurrent);

                projCurrent = selCurrent.gameObject.GetComponent<Projecteur>();

                AjouterListe(projCurrent);


                Selectionner();
                treeViewLight.updateInfosLight(selCurrent, projCurrent);
            }
        }
    }

    public void AfficherInfosObjet() {
        panelInfoObjets.SetActive(true);
        int i = treeViewObject.Tree.SelectedNodes.Count - 1;
        GameObject g = treeViewObject.Tree.SelectedNodes[i].Item.Target;

        if (g.tag.Equals("OBJET")) { //c'est un objet
            selCurrent = g.GetComponent<GizmoSelect>();

            AjouterListe(selCurrent);

            // Unlike the light path, only selCurrent is selected here, not the whole list.
            SelectionnerGroupe();
            treeViewObject.updateInfosObjet(selCurrent);
        } else {
            GroupeManager grp = g.GetComponent<GroupeManager>();
            if (grp) {

                selCurrent = grp.listeFils[0];

                AjouterListe(grp.listeFils[0]);

                SelectionnerGroupe();
                treeViewObject.updateInfosObjet(selCurrent);
            }
        }
    }

    //modification des attributs du sujet selectionne

    //objet
    public void ModifierObjetSelectionnable(bool b) {

        foreach (GizmoSelect g in listSelCurrent) {
            g.Selectionnable = b;
        }
    }

    public void ModifierObjetShadow(bool b) {
        foreach (GizmoSelect g in listSelCurrent) {
            g.ChangerCastShadow(b);
        }
    }

    public void ModifierLightSelectionnable(bool b) {
        foreach (GizmoSelect g in listSelCurrent) {
            g.changeSelection(b);
        }
    }

    public void ModifierLightShadow(bool b) {
        foreach (Projecteur g in listProjCurrent) {
            g.modifierGenererShadow(b);
        }


    }
    /// <summary>
    /// Beam state lives in two places, the gizmo flag and the projector cone, and each list is
    /// walked separately.
    /// </summary>
    public void ModifierLightFaisceau(bool b) {
        foreach (GizmoSelect g in listSelCurrent) {
            g.BeamVisible = b;
        }
        foreach (Projecteur g in listProjCurrent) {
            g.ActiverCone(b);
        }
    }

    //projecteur
    public void ModifierAngle() {
        foreach (Projecteur g in listProjCurrent) {
            treeViewLight.modifierAngle(g);
        }
    }

    public void ModifierIntensite() {
        foreach (Projecteur g in listProjCurrent) {
            treeViewLight.modifierIntensite(g);
        }
    }

    public void ModifierAmplitudePan() {
        foreach (Projecteur g in listProjCurrent) {
            treeViewLight.ModifierAmplitudePan(g);
        }

    }
    public void ModifierAmplitudeTilt() {
        foreach (Projecteur g in listProjCurrent) {
            treeViewLight.ModifierAmplitudeTilt(g);
        }

    }
    public void ModifierVitessePan() {
        foreach (Projecteur g in listProjCurrent) {
            treeViewLight.ModifierVitessePan(g);
        }

    }
    public void ModifierVitesseTilt() {
        foreach (Projecteur g in listProjCurrent) {
            treeViewLight.ModifierVitesseTilt(g);
        }

    }
    //dimmer  

    public void ModifierGelatine(Color c) {
        foreach (Projecteur g in listProjCurrent) {
            // Colour goes only to projectors with exactly one channel that is a dimmer; others are
            // skipped. The colour button below is set in every case, even with no projector
            // selected.
            if (g.listeChannel.Count == 1 && g.listeChannel[0].type == lpChannelType.LP_CH_DIMMER)
                g.GetComponent<Dimmer>().ModifierColor(c);
        }
        treeViewLight.imbuttonColor.color = c;
    }

    public void refresh() {
        treeViewObject.refresh();
        treeViewLight.refresh();
    }

    #endregion
}
