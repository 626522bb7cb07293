/*
 * Keeps a UIWidgets tree view of scene objects, lighting fixtures and groups in step with their
 * scene components. It also fills the inspector panels for a selected object or fixture. Root rows
 * live in the observable `nodes` list that Start hands to Tree.Nodes. The Add, Remove and grouping
 * methods change that list, or a row's child list or Parent, and the tree view follows those
 * changes. GroupeManager and GizmoSelect keep targetUI references back to their rows.
 * updateInfosLight reads a Projecteur's profile and channels to show or hide controls, and the
 * Modifier methods write spinner values back into the fixture; Start must run before any method
 * that touches `nodes`, which stays null until then.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UIWidgets;
using System.Runtime;

public class TreeViewManager : MonoBehaviour
{
    /// <summary>
    /// The list component.
    /// </summary>
    public TreeView Tree;

    /// <summary>
    /// The nodes.
    /// </summary>
    ObservableList<TreeNode<TreeViewItem>> nodes;
    private ObservableList<TreeNode<TreeViewItem>> UINodes;
    /// <summary>
    /// Index 0 is the group icon and index 1 the plain-object icon and fallback fixture icon;
    /// getImageProjecteur reads indices up to 26, so the array needs at least 27 entries.
    /// </summary>
    public Sprite[] tabSprite;
    public GameObject panelObjet;
    public GameObject panelLight;
    public Toggle toggleSelection;
    public Toggle toggleShadow;
    public Toggle toggleSelectionLight;
    public Toggle toggleShadowLight;
    public Toggle toggleFaisceau;
    public Text textAdresseDMX;
    /// <summary>
    /// The time spinners show seconds, while prof3D stores pan and tilt times in milliseconds.
    /// </summary>
    public SpinnerFloat spinnerAngle;
    public SpinnerFloat spinnerIntensite;
    public Spinner spinnerAmpliPan;
    public Spinner spinnerAmpliTilt;
    public SpinnerFloat spinnerTimePan;
    public SpinnerFloat spinnerTimeTilt;
    /// <summary>
    /// gaoTextPanAmpli's active state also serves AfficherInfosPanTilt as the sign that the
    /// pan/tilt controls are already visible.
    /// </summary>
    public GameObject gaoTextPanTime;
    public GameObject gaoTextPanAmpli;
    public GameObject gaoTextTiltTime;
    public GameObject gaoTextTiltAmpli;
    /// <summary>
    /// The dropdown value is the layer index plus one.
    /// </summary>
    public Dropdown comboLayer;
    public Image imbuttonColor;
    public Text textcolorGelatine;

    /// <summary>
    /// Compared with the tag of each GizmoSelect's GameObject when grouping, so only children
    /// carrying this tag get rows moved or created; the value "LIGHT" makes AjouterGroupe build
    /// fixture rows.
    /// </summary>
    public string type=string.Empty;

    private static Dictionary<string, int> couleurs;
    private static Dictionary<string, int> gelatine;

    /// <summary>
    /// Shows the object list and hides the fixture list; AfficherListeProjecteur below does the
    /// reverse, so at most one of the two panels is left active.
    /// </summary>
    public void AfficherListeObjets()
    {
        panelObjet.SetActive(true);
        panelLight.SetActive(false);

	}
    public void AfficherListeProjecteur()
    {
        panelObjet.SetActive(false);
        panelLight.SetActive(true);
    	  
    }

    void Start ()
    {
      
        // With items {0, 0, 0}, GenerateTreeNodes builds Enumerable.Range(1, 0) at the top level,
        // so `nodes` starts empty and is filled later by the Add methods. Because Tree.Nodes
        // receives this same list instance, later changes to `nodes` reach the widget.
        var items = new List<int>(){ 0, 0, 0 };
        nodes = GenerateTreeNodes(items,"Node ", true);
        Tree.DefaultItem.DefaultColoring(Color.red, Color.blue, 1f);
        // The widget is started explicitly here, before Multiple and Nodes are assigned to it.
        Tree.Start();
        Tree.Multiple = false;
        // Initialize nodes.
        Tree.Nodes = nodes;

    }

    /// <summary>
    /// Enables multiple selection while Control is held.
    /// </summary>
    public void LateUpdate()
    {
        // GetKeyDown is true only on the frame the key goes down, so Multiple stays true across
        // frames until a Control key is released.
        if (Input.GetKeyDown(KeyCode.RightControl) || Input.GetKeyDown(KeyCode.LeftControl))
        {
            Tree.Multiple = true;
        }
        // Releasing either Control key turns multiple selection off, even while the other one is
        // still held.
        if (Input.GetKeyUp(KeyCode.RightControl) || Input.GetKeyUp(KeyCode.LeftControl))
        {
            Tree.Multiple = false;
        }
    }

    /// <summary>
    /// Handles the delete event.
    /// </summary>
    public void Supprimer()
    {
        Debug.Log("obsolete");
        foreach (var node in Tree.SelectedNodes)
        {
             // Each node's Parent is passed so that the row is taken out of the child list it sits
             // in, not searched for in the root list.
             RemoveNode(node,node.Parent);
        }
    }

    public void Supprimer(TreeNode<TreeViewItem> noeud)
    {
        // The parent defaults to null, so only the root list is searched for this row.
        RemoveNode(noeud);
    }
   public void Supprimer(GroupeManager grp)
    {
        // grp.targetUI is the group row stored by Grouper or AjouterGroupe.
        RemoveNode(grp.targetUI);
    }


    /// <summary>
    /// Add node.
    /// </summary>
    [ContextMenu("Add Node")]
    public  void AddNode()
    {
        // Context-menu helper that appends a root group row with the group icon and no child list.
        TreeViewItem item = new TreeViewItem("Group 1",tabSprite[0]);
        TreeNode<TreeViewItem> node = new TreeNode<TreeViewItem>(item, null, false, true);
        
        // Add node.
        nodes.Add(node);
    }

   
    public void AddNode(string name, Sprite sp)
    {
        TreeViewItem item = new TreeViewItem(name, sp);
        TreeNode<TreeViewItem> node = new TreeNode<TreeViewItem>(item, null, false, true);

        // Add node.
        nodes.Add(node);
    }
   public void AddNode(string name, Sprite sp,GameObject target)
    {
        // Storing the target GameObject on the item is what lets getPredicat find this row again
        // in deplacerNode.
        TreeViewItem item = new TreeViewItem(name,target, sp);
        TreeNode<TreeViewItem> node = new TreeNode<TreeViewItem>(item, null, false, true);

        // Add node.
        nodes.Add(node);
    }
    /// <summary>
    /// Appends a root row with the plain-object icon and returns it, so the caller can keep it as a
    /// GizmoSelect's targetUI or re-parent it.
    /// </summary>
    public TreeNode<TreeViewItem> AddObjet(string name, GameObject target)
    {
        TreeViewItem item = new TreeViewItem(name, target,tabSprite[1]);
        TreeNode<TreeViewItem> node = new TreeNode<TreeViewItem>(item, null, false, true);

        // Add node.
        nodes.Add(node);
        return node;
    }

    public TreeNode<TreeViewItem> AddLight(string name,string type, GameObject target)
    {
        // The type parameter hides the field of the same name here. getImageProjecteur falls back
        // to tabSprite[1] for unknown names, so sp is null only when the matching array slot is
        // empty.
        Sprite sp= getImageProjecteur(type);
        if (sp == null)
        {  Debug.Log(" no sprite");}
        TreeViewItem item = new TreeViewItem(name, target,sp);
        TreeNode<TreeViewItem> node = new TreeNode<TreeViewItem>(item, null, false, true);

        // Add node.
        nodes.Add(node);
        return node;
    }


    /// <summary>
    /// Add subnode.
    /// </summary>
    [ContextMenu("Add fils Node")]
    public  void AddFilsNode()
    {
       
        // Exit if nothing to add.
        if (nodes.Count == 0)
        {
            return;
        }

        // The subnodes always go under the first root row, whatever is selected.
        var sel_node = nodes[0];

        // Initialize list of nodes.
        if (sel_node.Nodes == null)
        {
            // ObservableList is used for notification of UI.
            sel_node.Nodes = new ObservableList<TreeNode<TreeViewItem>>();
        }

        // Create item.
        TreeViewItem item = new TreeViewItem("Subnode 1",tabSprite[1]);
        TreeNode<TreeViewItem> node = new TreeNode<TreeViewItem>(item, null, false, true);

        TreeViewItem item2 = new TreeViewItem("Subnode 2", tabSprite[1]);
        TreeNode<TreeViewItem> node2 = new TreeNode<TreeViewItem>(item2, null, false, true);

        TreeViewItem item3 = new TreeViewItem("Subnode 3",tabSprite[1]);
        TreeNode<TreeViewItem> node3 = new TreeNode<TreeViewItem>(item3, null, false, true);


        // Add new subnode outside notification blocks.
        // This action will be notified and UI will be updated.
        sel_node.Nodes.BeginUpdate();
        // The three adds sit between BeginUpdate and EndUpdate, so the tree is notified once for
        // the batch rather than once per add.
        sel_node.Nodes.Add(node);
        sel_node.Nodes.Add(node2);
        sel_node.Nodes.Add(node3);
        sel_node.Nodes.EndUpdate();
    }
    public void AddFilsNode(int index, List<TreeNode<TreeViewItem>> liste)
    {

        // Exit if nothing to add.
        if (nodes.Count == 0)
        {
            return;
        }
        // The empty-list check does not cover the index: it must be between 0 and nodes.Count - 1.
        var sel_node = nodes[index];
        // Initialize list of nodes.
        if (sel_node.Nodes == null)
        {
            // ObservableList is used for notification of UI.
            sel_node.Nodes = new ObservableList<TreeNode<TreeViewItem>>();
        }

        // Add new subnode outside notification blocks.
        // This action will be notified and UI will be updated.
        sel_node.Nodes.BeginUpdate();
        foreach (TreeNode<TreeViewItem> tn in liste)
        {
            // Rows are appended in the order of liste, after any children the target already has.
            sel_node.Nodes.Add(tn);
        }
       
        sel_node.Nodes.EndUpdate();
    }

    [ContextMenu("afficher infos")]
    public void afficherInfos()
    {
        Debug.Log(" nb nodes : "+nodes.Count);
        for(int i=0;i<nodes.Count;i++)
        {
            // A row with no child list is reported as having 0 children.
            Debug.Log(" fils " + i + " :" + (nodes[i].Nodes == null ? 0 : nodes[i].Nodes.Count) + "");
        }
    }
    /// <summary>
    /// remove node.
    /// </summary>
    [ContextMenu("Remove  Node")]
    public void RemoveNode()
    {
        // Context-menu helper that drops the first root row.
        nodes.RemoveAt(0);
    }

    /// <summary>
    /// Remove node.
    /// </summary>
    public void RemoveNode(TreeNode<TreeViewItem> item, TreeNode<TreeViewItem> parent = null)
    {
        // A null parent means the row is a root row; otherwise parent.Nodes must already exist.
        if(parent==null)
        {
            nodes.Remove(item);
        }
        else
        {
            parent.Nodes.Remove(item);
        }
    }

    public void GrouperDegrouper()
    {
        // If every selected row is a top-level row without children, they are grouped. Otherwise
        // each selected row that has children is ungrouped, and selected rows without children are
        // left alone. An empty selection counts as all top-level, so it leads to Grouper.
        if (isAllRacine())
        {
            Grouper();
        }
        else
        {
            foreach (var node in Tree.SelectedNodes)
            {
                if (isGroupe(node))
                {
                    Degrouper(node);
                }
            }
        }
    }

    private bool isGroupe(TreeNode<TreeViewItem> node)
    {
        // A row counts as a group only while it has at least one child, so an emptied group is
        // treated like a plain row.
        if (node.Nodes != null)
        {
            if (node.Nodes.Count() > 0)
            {
                return true;
            }
        }
        return false;
    }
    private bool isAllRacine()
    {
        foreach (var node in Tree.SelectedNodes)
        {
            // A top-level row's Parent is a node whose Item is null. The loop returns false at the
            // first nested row or group.
            if (node.Parent.Item != null )
            {
                return false;
            }
            else if (isGroupe(node))
            {
                return false;
            }
        }
        return true;
    }
    [ContextMenu("Degrouper")]
    public void Degrouper(TreeNode<TreeViewItem> node)
    {
        // The child rows themselves move to the group's parent, so they keep their objects' links and
        // their own children.
        foreach (TreeNode<TreeViewItem> fils in node.Nodes.ToArray())
        {
            fils.Parent = node.Parent;
        }
        // The group is removed from the root list only, so this works for groups that sit at the
        // top level.
        RemoveNode(node);
    }
  [ContextMenu("grouper")]
    public void Grouper()
    {
        // AddNode appends, so the new group row is the last root row, at index nodes.Count - 1.
        AddNode("group 1", tabSprite[0]);
        int max = nodes.Count - 1;
        
        foreach (TreeNode<TreeViewItem> item in Tree.SelectedNodes)
        {
        
            // A plain row has no child list (Nodes is null).
            for (int i = 0; item.Nodes != null && i < item.Nodes.Count; i++)
            {
            }
        }
    }

    public void DeGrouper(GroupeManager grp)
    {
        // The group row is reached through the first child's row, so listeFils must not be empty
        // and that child's targetUI must sit directly under the group.
        TreeNode<TreeViewItem> group = grp.listeFils[0].targetUI.Parent;
        foreach(GizmoSelect sel in grp.listeFils)
        {
            if (type.Equals(sel.gameObject.tag))
            {

                // Children whose tag differs from type are not moved out of the group row.
                sel.targetUI.Parent = group.Parent;
            }
        }
        // The group row is removed from the root list, so it must be a top-level row.
        RemoveNode(group, null);
        
    }
    public void Grouper(GroupeManager grp)
    {
        // Builds a group row for grp and moves the rows its matching children already have;
        // AjouterGroupe instead makes new rows for them.
        AddNode(grp.gameObject.name, tabSprite[0], grp.gameObject);
        // AddNode appends, so the last root row is the group just created.
        var group = nodes[nodes.Count - 1];
        grp.targetUI = group;
        // The child list has to exist before BeginUpdate is called on it.
        if (group.Nodes == null)
            group.Nodes = new ObservableList<TreeNode<TreeViewItem>>();

        group.Nodes.BeginUpdate();

        foreach (GizmoSelect sel in grp.listeFils)
        {
            if (type.Equals(sel.gameObject.tag))
            {
                // Moving a row under the group takes it out of the root list, inside the group's
                // update block.
                sel.targetUI.Parent = group;
            }
        }
        group.Nodes.EndUpdate();
    }
    public void AjouterGroupe(GroupeManager grp)
    {
        // Same steps as Grouper(GroupeManager), except that each matching child gets a fresh row,
        // which replaces its targetUI.
        AddNode(grp.gameObject.name, tabSprite[0], grp.gameObject);
        var group = nodes[nodes.Count - 1];
        grp.targetUI = group;
        if (group.Nodes == null)
            group.Nodes = new ObservableList<TreeNode<TreeViewItem>>();

        group.Nodes.BeginUpdate();

        foreach (GizmoSelect sel in grp.listeFils)
        {
            if (type.Equals(sel.gameObject.tag))
            {
                // AddObjet (AddLight for a fixture, named and drawn as its own row) first places the
                // new node at the root; assigning Parent then moves it under the group.
                sel.targetUI = type.Equals("LIGHT") ? AddLight(sel.gameObject.name, sel.GetComponent<Projecteur>().profile.typeObjet3D, sel.gameObject) : AddObjet(sel.nomObjet, sel.gameObject);
                sel.targetUI.Parent = group;
            }


        }
        group.Nodes.EndUpdate();
    }
    private Predicate<TreeNode<TreeViewItem>> getPredicat(GameObject grp)
    {
        // Matches a row whose Target is exactly this GameObject.
        return x => x.Item.Target == grp;
    }
    public void deplacerNode(GroupeManager grp,TreeNode<TreeViewItem> noeud)
    {
        // Only root rows are searched, so a group row nested under another row is not found.
        TreeNode<TreeViewItem> treeToFind=this.nodes.Find(getPredicat(grp.gameObject));
        if (treeToFind != null)
        {
            noeud.Parent = treeToFind;
        }
        else
        {
            // When no row exists for the group yet, Grouper builds it and moves grp's matching
            // children. noeud ends up inside only if it is one of those children's targetUI.
            Grouper(grp);
        }
    }
    public void renommer(string name)
    {
        if (Tree.SelectedNode != null)
        {
            // Nothing happens when no row is selected or the name is unchanged.
            if(Tree.SelectedNode.Item.Name.Equals(name))
            {
                return;
            }
            Tree.SelectedNode.Item.Name = name;
            GameObject cible = Tree.SelectedNode.Item.Target;
            if (cible != null)
            {
                // The component renamed depends on the target's tag. GROUPE and OBJET set the
                // Unity object name through the component, and any other tag sets the fixture's
                // nomProj.
                if (cible.tag.Equals("GROUPE"))
                {

                    GroupeManager grp = cible.GetComponent<GroupeManager>();
                    if (grp != null)
                    {
                        grp.name = name;
                    }
                }
                else if (cible.tag.Equals("OBJET"))
                {
                    GizmoSelect gs = cible.GetComponent<GizmoSelect>();
                    if (gs != null)
                    {
                        gs.name = name;
                    }
                }
                else
                {

                    Projecteur proj = cible.GetComponent<Projecteur>();
                    if (proj != null)
                    {
                        proj.nomProj = name;
                    }
                }
            }
        }
    }

   

    public static ObservableList<TreeNode<TreeViewItem>> GenerateTreeNodes(List<int> items,string nameStartsWith="Node ", bool isExpanded = true)
    {
        // items[0] is the number of rows at this level and the remaining entries describe deeper
        // levels. For example, {2, 3} gives "Node 1" and "Node 2", each with children "Node 1 - 1"
        // to "Node 1 - 3" and so on. Rows on the last level get a null child list, and items must
        // not be empty.
        return Enumerable.Range(1, items[0]).Select(x =>
        {
            // Sample item.
            var name = nameStartsWith + x;
            var item = new TreeViewItem(name, null);

            // If items has only one element then child nodes are empty.
            var sub_node = items.Count > 1 ? GenerateTreeNodes(items.GetRange(1, items.Count - 1), name + " - ", isExpanded) : null;
            // Add node.
            return new TreeNode<TreeViewItem>(item, sub_node, isExpanded, true);
        })
           .ToObservableList();
    }

   

    public void updateInfosObjet(GizmoSelect sel)
    {
        // Unity's bool conversion is false for a missing or destroyed component, so the toggles
        // are then left unchanged.
        if (sel)
        {
            toggleShadow.isOn = sel.CastShadow;
            toggleSelection.isOn = sel.Selectionnable;
        }
    
    }
    public void updateInfosLight(GizmoSelect sel, Projecteur proj)
    {
	
        toggleShadowLight.isOn =sel.CastShadow;
        toggleSelectionLight.isOn= sel.Selectionnable;
		toggleFaisceau.isOn = sel.BeamVisible;
		// The address and universe are shown one-based. For example, adresseDmxDepart 0 and
		// univers 0 display "1 (1)".
		textAdresseDMX.text = (proj.adresseDmxDepart + 1).ToString() + " (" + (proj.univers+1).ToString()+")";
        spinnerAngle.Value = getAngleSpot(proj);
        spinnerIntensite.Value = proj.prof3D.puissanceLampe;
        // Shifted by one, so a layer index of 0 selects the second dropdown entry.
        int index = 1 + sel.managerLayer.getIndexLayer(sel.myLayer);
        comboLayer.value = index;
        // AfficherInfosPanTilt shows or hides the pan/tilt controls, and TestSiDimmer also colours
        // the button as a side effect; both run before the layout below.
        bool UnePanTilt=AfficherInfosPanTilt(proj);
        bool VDimmer=  TestSiDimmer(proj);
        // The colour button and its label sit at y = -310 below the pan/tilt controls, and move up
        // to -200 when those controls are absent.
        float positionY=-310;
        if(UnePanTilt==false)
        {
            positionY = -200;
        }
        imbuttonColor.rectTransform.anchoredPosition = new Vector2(112f, positionY);
        textcolorGelatine.rectTransform.anchoredPosition = new Vector2(4f, positionY);
        // The colour button and label are shown only for single-channel dimmer fixtures.
        imbuttonColor.gameObject.SetActive(VDimmer);
        textcolorGelatine.gameObject.SetActive(VDimmer);

    }
    private float getAngleSpot(Projecteur proj)
    {
        // Returns 0 when the fixture has no light component.
        if (proj.mLight)
        {
            return proj.mLight.spotAngle;
        }
        return 0;
    }

    void AfficherColor(bool decal)
    {
    }

    bool AfficherInfosPanTilt(Projecteur proj)
    {
        // With no profile, the method returns false without touching the controls, so their
        // visibility stays as it was for the previous fixture.
        if (proj.profile == null)
            return false;
        bool testPanTilt = TestSiPanTilt(proj.profile.typeObjet3D);

        if (testPanTilt == true)
        {
            // The controls are turned on only when the amplitude label is hidden, so reselecting a
            // pan/tilt fixture skips the reactivation.
            if (gaoTextPanAmpli.activeSelf == false)
            {
                spinnerAmpliPan.gameObject.transform.parent.gameObject.SetActive(true);
                spinnerAmpliTilt.gameObject.transform.parent.gameObject.SetActive(true);
                spinnerTimePan.gameObject.transform.parent.gameObject.SetActive(true);
                spinnerTimeTilt.gameObject.transform.parent.gameObject.SetActive(true);
                gaoTextPanTime.SetActive(true);
                gaoTextPanAmpli.SetActive(true);
                gaoTextTiltTime.SetActive(true);
                gaoTextTiltAmpli.SetActive(true);
            }
            spinnerAmpliPan.Value = proj.prof3D.GetAmpliPan();
            spinnerAmpliTilt.Value = proj.prof3D.GetAmpliTilt();
            // The stored milliseconds are shown as seconds. For example, TimePan 1500 displays
            // 1.5.
            spinnerTimePan.Value = proj.prof3D.TimePan/1000f;
            spinnerTimeTilt.Value =proj.prof3D.TimeTilt/1000f;

        }
        else
        {
            spinnerAmpliPan.gameObject.transform.parent.gameObject.SetActive(false);
            spinnerAmpliTilt.gameObject.transform.parent.gameObject.SetActive(false);
            spinnerTimePan.gameObject.transform.parent.gameObject.SetActive(false);
            spinnerTimeTilt.gameObject.transform.parent.gameObject.SetActive(false);
            gaoTextPanTime.SetActive(false);
            gaoTextPanAmpli.SetActive(false);
            gaoTextTiltTime.SetActive(false);
            gaoTextTiltAmpli.SetActive(false);
        }
        return testPanTilt;
    }
    bool TestSiPanTilt(string type)
    {
        // Returns true only for LASER1, MH1 to MH7 and SCAN1, each in its short form or its
        // "System/3D/" form. Any other name, known or not, returns false.
        switch (type)
        {
            case "LED/LED1.png":
            case "System/3D/LED/LED1.png":
            case "LED/LED2.png":
            case "System/3D/LED/LED2.png":
            case "LED/LED3.png":
            case "System/3D/LED/LED3.png":
            case "LED/LED4.png":
            case "System/3D/LED/LED4.png":
            case "LED/LED5.png":
            case "System/3D/LED/LED5.png":
            case "LED/LED6.png":
            case "System/3D/LED/LED6.png":
            case "LED/LED7.png":
            case "System/3D/LED/LED7.png":
            case "LED/LED8.png":
            case "System/3D/LED/LED8.png":
            case "LED/LED9.png":
            case "System/3D/LED/LED9.png":
            case "OTHER/OTHER1.png":
            case "System/3D/OTHER/OTHER1.png":
            case "OTHER/OTHER2.png":
            case "System/3D/OTHER/OTHER2.png":
            case "OTHER/OTHER3.png":
            case "System/3D/OTHER/OTHER3.png":
            case "TRAD/TRAD1.png":
            case "System/3D/TRAD/TRAD1.png":
            case "TRAD/TRAD2.png":
            case "System/3D/TRAD/TRAD2.png":
                return false;
            case "LASER/LASER1.png":
            case "System/3D/LASER/LASER1.png":
            case "MH/MH1.png":
            case "System/3D/MH/MH1.png":
            case "MH/MH2.png":
            case "System/3D/MH/MH2.png":
            case "MH/MH3.png":
            case "System/3D/MH/MH3.png":
            case "MH/MH4.png":
            case "System/3D/MH/MH4.png":
            case "MH/MH5.png":
            case "System/3D/MH/MH5.png":
            case "MH/MH6.png":
            case "System/3D/MH/MH6.png":
            case "MH/MH7.png":
            case "System/3D/MH/MH7.png":
            case "SCAN/SCAN1.png":
            case "System/3D/SCAN/SCAN1.png":
                return true;
            default:
                return false;
        }
    }

    bool TestSiDimmer(Projecteur proj)
    {
        // A fixture counts as a dimmer only when it has exactly one channel and that channel is of
        // dimmer type. It then needs a Dimmer component, whose colour is copied onto the button
        // with full alpha.
        if (proj.listeChannel.Count==1 && proj.listeChannel[0].type == lpChannelType.LP_CH_DIMMER)
        {
            Color couleurlumiere = proj.GetComponent<Dimmer>().couleur;
            imbuttonColor.color = new Color(couleurlumiere.r, couleurlumiere.g, couleurlumiere.b, 1.0f);
            return true;
        }
        return false;
       
    }
    public void modifierIntensite(Projecteur p)
    {
        float power = spinnerIntensite.Value;
        // The cast truncates toward zero, so 75.9 becomes 75. Projecteur.modifierIntensite then
        // applies the stored power.
        p.prof3D.puissanceLampe = (int)power;
        p.modifierIntensite();
    }
    public void modifierAngle(Projecteur p)
    {
        p.ModifierOpenBeam(spinnerAngle.Value);
    }
    public void ModifierAmplitudePan(Projecteur p)
    {
        p.prof3D.SetAmpliPan(spinnerAmpliPan.Value);
    }
    public void ModifierAmplitudeTilt(Projecteur p)
    {
         p.prof3D.SetAmpliTilt(spinnerAmpliTilt.Value);
    }
    public void ModifierVitessePan(Projecteur p)
    {
        // Converts seconds back to milliseconds, truncating: 1.25 gives 1250.
        p.prof3D.TimePan = (int)(spinnerTimePan.Value*1000);
    }
    public void ModifierVitesseTilt(Projecteur p)
    {
        p.prof3D.TimeTilt = (int)(spinnerTimeTilt.Value*1000);
    }
    public Sprite getImageProjecteur(string nomImage)
    {
        // The short name and the "System/3D/" form of each image map to the same sprite index, and
        // any unmatched name falls back to tabSprite[1].
        switch (nomImage)
        {
            case "LED/LED1.png":
            case "System/3D/LED/LED1.png":
                return tabSprite[1];
            case "LED/LED2.png":
            case "System/3D/LED/LED2.png":
                return tabSprite[2];
            case "LED/LED3.png":
            case "System/3D/LED/LED3.png":
                return tabSprite[3];
            case "LED/LED4.png":
            case "System/3D/LED/LED4.png":
                return tabSprite[4];
            case "LED/LED5.png":
            case "System/3D/LED/LED5.png":
                return tabSprite[5];
            case "LED/LED6.png":
            case "System/3D/LED/LED6.png":
                return tabSprite[6];
            case "LED/LED7.png":
            case "System/3D/LED/LED7.png":
                return tabSprite[7];
            case "LED/LED8.png":
            case "System/3D/LED/LED8.png":
                return tabSprite[8];
            case "LED/LED9.png":
            case "System/3D/LED/LED9.png":
                return tabSprite[9];
            case "LED/LED10.png":
            case "System/3D/LED/LED10.png":
                return tabSprite[10];
            case "LED/LED11.png":
            case "System/3D/LED/LED11.png":
                return tabSprite[11];
            case "MH/MH1.png":
            case "System/3D/MH/MH1.png":
                return tabSprite[12];
            case "MH/MH2.png":
            case "System/3D/MH/MH2.png":
                return tabSprite[13];
            case "MH/MH3.png":
            case "System/3D/MH/MH3.png":
                return tabSprite[14];
            case "MH/MH4.png":
            case "System/3D/MH/MH4.png":
                return tabSprite[15];
            case "MH/MH5.png":
            case "System/3D/MH/MH5.png":
                return tabSprite[16];
            case "MH/MH6.png":
            case "System/3D/MH/MH6.png":
                return tabSprite[17];
            case "MH/MH7.png":
            case "System/3D/MH/MH7.png":
                return tabSprite[18];
            case "OTHER/OTHER1.png":
            case "System/3D/OTHER/OTHER1.png":
                return tabSprite[19];
            case "OTHER/OTHER2.png":
            case "System/3D/OTHER/OTHER2.png":
                return tabSprite[20];
            case "OTHER/OTHER3.png":
            case "System/3D/OTHER/OTHER3.png":
                return tabSprite[21];
            case "SCAN/SCAN1.png":
            case "System/3D/SCAN/SCAN1.png":
                return tabSprite[22];
            case "TRAD/TRAD1.png":
            case "System/3D/TRAD/TRAD1.png":
                return tabSprite[23];
            case "TRAD/TRAD2.png":
            case "System/3D/TRAD/TRAD2.png":
                return tabSprite[24];
            case "TRAD/TRAD3.png":
            case "System/3D/TRAD/TRAD3.png":
                return tabSprite[25];
            case "LASER/LASER1.png":
            case "System/3D/LASER/LASER1.png":
                return tabSprite[26];
            default:
                return tabSprite[1];
        }
    }

    public void refresh()
    {
        // Opens and closes an update block on the root list without changing it, so any
        // notification raised by EndUpdate reaches the tree with the same rows.
        nodes.BeginUpdate();
        nodes.EndUpdate();
        Debug.Log(" refresh");
    }
    
}
