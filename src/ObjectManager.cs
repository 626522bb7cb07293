/*
 * Keeps the scene's top-level objects, lights and groups, the selection and the transform panel in
 * step. Imports check the cap in SocketClient, parent each item under racineObjets, tag it, list
 * it in listeObjets and the tree window, and push an undo step to ActionManager. Selection calls
 * fill listeObjetSelected, whose first entry drives UpdatePanel; the Submit handlers read the
 * panel fields back, write every selected transform and record the old values. A group is a
 * GROUPE-tagged GameObject whose GroupeManager.listeFils holds children that leave listeObjets
 * while grouped. Layout methods arrange the selection in lines, arcs and grids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ObjectManager : MonoBehaviour
{

    /// <summary>
    /// The current selection. A child of a group is stored as its group (see AjouterElement), so
    /// entries are plain objects, lights or whole groups. Entry 0 is the one whose values the panel
    /// shows and whose size the scale fields measure against.
    /// </summary>
    public List<GameObject> listeObjetSelected;
    public bool panelvisible;
    /// <summary>
    /// Static copy of colorPicker, set in Awake, through which updateMaterial and updateMaterial2
    /// strip the HSVPicker listeners left by the previous swatches.
    /// </summary>
    public static GameObject gColorPicker;

    /// <summary>
    /// UpdatePanel writes the same layer name into the captions of all three dropdowns.
    /// </summary>
    public Dropdown comboLayer;
    public Dropdown comboLayerObj;
    public Dropdown comboLayerLight;

    public GameObject colorPicker;

    /// <summary>
    /// Top-level items only: objects, lights and groups. Grouping removes the children from this
    /// list and adds the group, and ungrouping reverses that, so getNbObjets and getNbProj walk
    /// each group's listeFils to count everything.
    /// </summary>
    public List<GameObject> listeObjets;
    /// <summary>
    /// Raised on each import and lowered when an item joins an existing group or a group copy. The
    /// caps count listeObjets instead of reading this field.
    /// </summary>
    public int nbObjets;
    public MouseOrbit camMouseOrbit;
    public Gizmo gizmoControl;
    public SceneManager sceneManager;
    public TrussManager managerTruss;

    /// <summary>
    /// Position and size fields show values through ConvertisseurManager.Get with two decimals, and
    /// the rotation fields use toConverter. changeModeGizmos colours the three fields of the active
    /// mode.
    /// </summary>
    public InputField positionX;
    public InputField positionY;
    public InputField positionZ;

    public InputField rotationX;
    public InputField rotationY;
    public InputField rotationZ;

    public InputField scaleX;
    public InputField scaleY;
    public InputField scaleZ;

    public GameObject prefabMateriaux;
    public GameObject panelMateriaux;
    /// <summary>
    /// Swatch lists: updateMaterial2 fills listeForMat and updateMaterial fills listeForMat2. Each
    /// rebuild destroys the old entries first.
    /// </summary>
    public List<materialInfos> listeForMat;
    public List<MaterialInfos2> listeForMat2;
    public ResizeScrollBar scrollMat;

    /// <summary>
    /// Found by name in Awake. Anything parented directly to it counts as top-level. AjouterElement
    /// compares a clicked object's parent against it to tell a group child from a plain item.
    /// </summary>
    public GameObject racineObjets;
    /// <summary>
    /// Counts group creations. Only GrouperUndo reads it, to name the group it rebuilds.
    /// </summary>
    public int nbGroupe;

    public WindowManager windowTree;

    private float lastAngle = 0.0f;

    /// <summary>
    /// Circle centre kept between PositionnerCercle2 calls, so a call with modifCentre false reuses
    /// the centre of the last call that computed one.
    /// </summary>
    private Vector3 CentrePlacement;

    public GameObject boutonGrouper;
    public GameObject boutonDeGrouper;

    //les checkBox
    public Toggle checkBoxBeam;
    /// <summary>
    /// checkBoxSelect, checkBoxEclairage and checkBoxFilaire show the first selected item's flags.
    /// The two scene checkboxes below are mirrored to and from them by changeSelectionnable,
    /// changerSelection, changerAffecterLightScene and changerAffecterLight.
    /// </summary>
    public Toggle checkBoxSelect;
    public Toggle checkBoxEclairage;
    public Toggle checkBoxFilaire;

    public Toggle checkBoxLightableScene;
    public Toggle checkBoxSelectScene;

    /// <summary>
    /// When true, a size entered on one axis scales the other two axes by the same factor.
    /// proportionScale flips it and swaps the button sprite.
    /// </summary>
    public bool bScaleProportion;
    public Image ImageButtonScale;
    public Sprite scaleProportion;
    public Sprite scaleNonProportion;

    public Sprite scaleProportionPelbetec;
    public Sprite scaleNonProportionPelbetec;

    public GameObject PrefabMat;

    public Color myVert;

    public GameObject fenetreDemo;

    /// <summary>
    /// Light matrices, searched by their id through getMatrixInfo and getMatrixInfoIndex.
    /// positionnerMatrixSpecific takes a list index, not an id.
    /// </summary>
    public List<MatrixInfo> MatriceManager;

    public OEMManager managerOem;

    /// <summary>
    /// Panels for the first and second sub-object rotations of a Projecteur. decalerPanel shows
    /// them according to the result of verifierSiRotationnable.
    /// </summary>
    public GameObject panel1x;
    public InputField inputRotX1;
    public Slider sliderRotX1;

    public GameObject panel2x;
    public InputField inputRotX2;
    public Slider sliderRotX2;

    /// <summary>
    /// Shifted right by decalageX for each rotation panel shown, so the panels fit to its left.
    /// </summary>
    public RectTransform panelAdecaler;

    /// <summary>
    /// Selection box in screen pixels with y measured from the top. Selectionner swaps the edges
    /// before use, and estDedans flips each object's screen y to match.
    /// </summary>
    public UnityEngine.Rect selection = new UnityEngine.Rect(0, 0, 0, 0);
    public bool RectangleOk = true;

    bool SelectionMultiple;

    /// <summary>
    /// Pixels that panelAdecaler moves per visible rotation panel: 30 for one panel, 60 for two.
    /// </summary>
    public int decalageX = 30;

    /// <summary>
    /// When true, the line and grid layouts set each moved item's local rotation to identity.
    /// </summary>
    private bool resetRotation = true;

    void Awake()
    {
        // Both lookups go by GameObject name, so the scene must hold objects named LesObjets and
        // Gizmo.
        racineObjets = GameObject.Find("LesObjets");
        gizmoControl = GameObject.Find("Gizmo").GetComponent<Gizmo>();
        listeForMat = new List<materialInfos>();
        gColorPicker = colorPicker;
        MatriceManager = new List<MatrixInfo>();
    }

    /// <summary>
    /// Turns a bottom-origin y into a top-origin one, which is the convention of the selection box.
    /// On a 1080-pixel screen, 1000 becomes 80.
    /// </summary>
    public static float InvertMouseY(float y)
    {
        return Screen.height - y;
    }

    void CheckCamera()
    {
    }

    public MatrixInfo getMatrixInfo(int identif)
    {
        // Linear scan by id. The first match wins, and null comes back when no entry matches.
        for(int a = 0; a < MatriceManager.Count; a++)
        {
            if(MatriceManager[a].id == identif)
            {
                return MatriceManager[a];
            }
        }
        return null;
    }

    public int getMatrixInfoIndex(int identif)
    {
        // Same scan, returning the list position, or -1 when no entry has the id.
        // positionnerMatrix passes the -1 from verifierMatrixLight straight in, which also yields
        // -1 unless some entry has id -1.
        for (int a = 0; a < MatriceManager.Count; a++)
        {
            if (MatriceManager[a].id == identif)
            {
                return a;
            }
        }
        return -1;
    }

    void LateUpdate()
    {
        // The Ctrl shortcuts act only while sceneManager.clavierActif is set. Z undoes, G groups
        // or ungroups depending on which button is showing, and D duplicates the selection.
        if (sceneManager.clavierActif)
        {
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                if (Input.GetKeyDown(KeyCode.Z)) // undo
                {
                    AnnulerAction();
                }
                if (Input.GetKeyDown(KeyCode.G)) // grouper - degrouper
                {
                    GrouperDeGrouper();
                }
                if (Input.GetKeyDown(KeyCode.D))
                {
                    Debug.Log(" dupliquer");
                    dupliquer();
                }
            }
        }

        // Delete is checked on its own, outside clavierActif, and is ignored while
        // MouseOrbit.lockWheel is set.
        if (!MouseOrbit.lockWheel)
        {
            if (Input.GetKeyDown(KeyCode.Delete))
            {
                supprimer();
            }
        }
    }

    public void ImporterNewObjet(GameObject gao, bool Selecter = true, bool forcing = false)
    {
        // Cap rule shared by the import methods. A limited value of 1 or more means no cap, and
        // forcing skips the check; otherwise getNbObjets must stay under Limit.nbObjet. With a cap
        // of 5 and four objects the import goes ahead; with five it is refused.
        if (SocketClient.limited >= 1 || forcing == true || ((SocketClient.limited <= 0) && (getNbObjets() < SocketClient.Limit.nbObjet)))
        {
            // The imported object is reset to the world origin with no rotation, whatever pose it
            // arrived with.
            gao.transform.parent = racineObjets.transform;
            gao.transform.rotation = Quaternion.identity;
            gao.transform.position = Vector3.zero;

            GizmoSelect gs = gao.GetComponent<GizmoSelect>();
            // GizmoSelect is added when missing. The tree row, the selection and the undo calls
            // all go through it.
            if (gs == null)
            {
                gs = gao.AddComponent<GizmoSelect>();
            }
            gao.tag = "OBJET";
            nbObjets++;
            listeObjets.Add(gao);

            // true asks the tree window for an object row, and lights pass false. The returned row
            // is kept on the GizmoSelect so a later deletion can remove it.
            gs.targetUI = windowTree.AjouterElement(true, gao);

            ConfigManager.modifierScene();
            if (Selecter)
            {
                gs.Select2();
            }

            // This overload builds the step from listeObjetSelected as it stands at this point,
            // not from gao.
            AjouterAction(Actions.TypeAction._Ajouter, Vector3.zero);
        }
        else
        {
            // When limited is 0 or less, a refused import opens the demo window. gao itself is
            // left as it came, neither parented nor listed.
            if (SocketClient.limited <= 0)
            {
                if (fenetreDemo)
                {
                    fenetreDemo.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the truss spheres first, then shows or hides them according to managerTruss.Actif.
    /// </summary>
    public void initTruss()
    {
        managerTruss.InitialisationSphere();
        if (managerTruss.Actif)
        {
            managerTruss.AfficherSphere();
        }
        else
        {
            managerTruss.CacherSphere();
        }
    }

    public void ajoutTruss(GameObject g, string indices, string target,string other)
    {
        // indices holds pairs written "x|y|x|y", and each pair switches on
        // ListeAttach[x].ListeOrientation[y]. An odd count drops the last value: "1|2|3" gives m
        // 2, so only the pair (1,2) is used. int.Parse throws on a non-number.
        TrussAuto ta = g.GetComponent<TrussAuto>();
        if (ta != null)
        {
            string[] t = indices.Split('|');
            int m = t.Length;
            if (m % 2 != 0)
            {
                m--;
            }
            for (int x = 0; x < m; x += 2)
            {
                int posx = int.Parse(t[x]);
                int posy = int.Parse(t[x + 1]);
                ta.ListeAttach[posx].ListeOrientation[posy].gameObject.SetActive(true);
            }
            ta.path = target;

            // other holds "x,y,path" entries, each closed by '|'. The loop stops one element
            // short, so "0,1,a|2,3,b|" sets two paths and a string with no '|' sets none.
            string[] tautres = other.Split('|');
            for (int b = 0; b < tautres.Length - 1; b++)
            {
                string[] champs = tautres[b].Split(',');
                int posx = int.Parse(champs[0]);
                int posy = int.Parse(champs[1]);
                ta.ListeAttach[posx].ListeOrientation[posy].path = champs[2];
            }
            // Only a truss with TrussAuto gets a new identifier and a place in
            // managerTruss.Structure. The collider below is enabled either way.
            managerTruss.identifiant++;
            managerTruss.Structure.Add(g);
        }
        BoxCollider bc = g.GetComponent<BoxCollider>();
        if (bc != null)
        {
            bc.enabled = true;
        }
    }

    public void ImporterTruss(GameObject gao)
    {
        // Same cap as ImporterNewObjet without forcing. Here the truss keeps its parent and pose,
        // no GizmoSelect is added, and the undo step names gao itself through the GameObject
        // overload.
        if (SocketClient.limited >= 1 || ((SocketClient.limited <= 0) && (getNbObjets() < SocketClient.Limit.nbObjet)))
        {
            gao.tag = "OBJET";
            nbObjets++;
            listeObjets.Add(gao);
            GizmoSelect gs = gao.GetComponent<GizmoSelect>();
            if (gs)
            {
                gs.targetUI = windowTree.AjouterElement(true, gao);
            }
            AjouterAction(Actions.TypeAction._Ajouter, gao);
        }
        else
        {
            if (SocketClient.limited <= 0)
            {
                if (fenetreDemo)
                {
                    fenetreDemo.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Returns false when one more object may be added and true when the cap stops it. When limited
    /// is 0 or less, it also opens the demo window.
    /// </summary>
    public bool verifierLimited()
    {
        if (SocketClient.limited >= 1 || ((SocketClient.limited <= 0) && (getNbObjets() < SocketClient.Limit.nbObjet)))
        {
            return false;
        }
        else
        {
            if (SocketClient.limited <= 0)
            {
                if (fenetreDemo)
                {
                    fenetreDemo.SetActive(true);
                }
                return true;
            }
            else
            {
                return true;
            }
        }
    }

    public void ImporterNewObjet(GameObject gao, Vector3 posi)
    {
        // Variant that places the object at posi and always selects it. It has no forcing flag.
        if (SocketClient.limited >= 1 || ((SocketClient.limited <= 0) && (getNbObjets() < SocketClient.Limit.nbObjet)))
        {
            gao.transform.SetParent(racineObjets.transform);
            gao.transform.rotation = Quaternion.identity;
            gao.transform.position = posi;

             
            GizmoSelect gs = gao.GetComponent<GizmoSelect>();
            if (gs == null)
            {
                gs = gao.AddComponent<GizmoSelect>();
            }
            gao.tag = "OBJET";
            nbObjets++;
            listeObjets.Add(gao);

            gs.targetUI = windowTree.AjouterElement(true, gao);
            gs.Select2();
            ConfigManager.modifierScene();

            AjouterAction(Actions.TypeAction._Ajouter, Vector3.zero);
        }
        else
        {
            if (SocketClient.limited <= 0)
            {
                if (fenetreDemo)
                {
                    fenetreDemo.SetActive(true);
                }
            }
        }
    }

    public void AjouterProjecteur(GameObject gao, bool Selecter = true,bool forcing=false)
    {
        // Lights are capped by getNbProj against Limit.nbProj instead of the object count. The
        // rotation is kept and only the position is reset; nbObjets still rises.
        if (SocketClient.limited >= 1 || forcing == true || ((SocketClient.limited <= 0) && (getNbProj() < SocketClient.Limit.nbProj)) )
        {
            gao.transform.parent = racineObjets.transform;
            gao.transform.position = Vector3.zero;

            GizmoSelect gs = gao.GetComponent<GizmoSelect>();
            if (gs == null)
            {
                gs = gao.AddComponent<GizmoSelect>();
            }
            // The LIGHT tag is what UpdatePanel, the counters and the checkbox handlers test to
            // treat this item as a light.
            gao.tag = "LIGHT";
            nbObjets++;
            listeObjets.Add(gao);

            gs.targetUI = windowTree.AjouterElement(false, gao);

            if (Selecter)
            {
                gao.GetComponent<GizmoSelect>().Select2();
            }

            AjouterAction(Actions.TypeAction._Ajouter, Vector3.zero);
        }
        else
        {
            if (SocketClient.limited <= 0)
            {
                if (fenetreDemo)
                {
                    fenetreDemo.SetActive(true);
                }
            }
        }
    }

    public void SupprimerProjecteur(GameObject g)
    {
        // Removes the tree row, then calls Destroy, which Unity carries out at the end of the
        // frame.
        GizmoSelect gs = g.GetComponent<GizmoSelect>();
        if (gs)
        {
            windowTree.Supprimer(gs.targetUI);
        }
        Destroy(g);
    }

    public void DeSelectionner(bool cacher = true)
    {
        // Nothing happens with an empty selection. The gizmo is cleared and hidden only when it is
        // not in multi-select mode, so a call made during a box selection leaves it alone.
        // listeObjetSelected itself is not emptied here.
        if (listeObjetSelected.Count > 0)
        {
            if (cacher)
            {
                sceneManager.CacherPanelObjet();
            }

            if (gizmoControl.multiSelect == false)
            {
                gizmoControl.ClearSelection();
                gizmoControl.Hide();
            }
        }
    }

    public void Selectionner()
    {
        // multiSelect stays raised for the whole loop and is lowered after it. DeSelectionner
        // tests this flag.
        gizmoControl.multiSelect = true;

        // A drag may start at any corner. Swapping makes xMin the smaller edge, so a drag from x
        // 500 to x 200 becomes 200..500.
        if (selection.xMin > selection.xMax) // permuter xmax et xmin pour que ca fonctionne
        {
            float temp = selection.xMin;
            selection.xMin = selection.xMax;
            selection.xMax = temp;
        }
        if (selection.yMin > selection.yMax) // permuter ymax et ymin pour que ca fonctionne
        {
            float temp = selection.yMin;
            selection.yMin = selection.yMax;
            selection.yMax = temp;
        }

        // A plain item is inside when its pivot projects into the box. An entry with no
        // GizmoSelect but with a GroupeManager is selected whole, all children at once, when any
        // one child's pivot is inside.
        foreach (GameObject g in listeObjets)
        {
            if (g != null)
            {
                GizmoSelect gs = g.GetComponent<GizmoSelect>();
                if (gs != null)
                {
                    if (estDedans(g))
                    {
                        gs.Select();
                    }
                }
                else
                {
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm != null)
                    {
                        if (estDedans(gm.listeFils))
                        {
                            foreach (GizmoSelect gz in gm.listeFils)
                            {
                                gz.Select2();
                            }
                        }
                    }
                }

            }
        }

        gizmoControl.multiSelect = false;
        // Swatches are rebuilt once for the whole box selection rather than once per item.
        updateMaterial();
    }

    bool estDedans(GameObject g)
    {
        if (g != null)
        {
            // The world pivot is projected with the main camera and flipped to a top-origin y. The
            // tests are strict, so a pivot lying exactly on an edge counts as outside.
            Vector3 screenPos = Camera.main.WorldToScreenPoint(g.transform.position);
            screenPos.y = Screen.height - screenPos.y;
            if ((screenPos.x > selection.xMin) && (screenPos.x < selection.xMax) && (screenPos.y > selection.yMin) && (screenPos.y < selection.yMax))
            {
                return true;
            }
        }
        return false;
    }

    bool estDedans(List<GizmoSelect> listeObj)
    {
        // True as soon as one non-null child is inside.
        foreach (GizmoSelect gs in listeObj)
        {
            if (gs != null)
            {
                if (estDedans(gs.gameObject))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void AjouterListe(GameObject g)
    {
        // Duplicates are ignored. The rotation panels are rechecked on each add, but the fields
        // and swatches are filled only for the first item, so the panel keeps showing entry 0.
        if (!listeObjetSelected.Contains(g))
        {
            listeObjetSelected.Add(g);
            decalerPanel(verifierSiRotationnable());
            if (listeObjetSelected.Count == 1)
            {
                UpdatePanel(false);
                updateMaterial();
            }
            sceneManager.AfficherPanelObjet();
        }
    }

    public int verifierSiRotationnable()
    {
        // The result, 0, 1 or 2, feeds decalerPanel. It is 1 when some Projecteur has a
        // sub-object, and it returns 2 at once when one has two or more: sub-object counts [1, 3]
        // give 1 and then return 2. A group entry has no Projecteur of its own, so its children
        // are not examined.
        int ret = 0;
        foreach (GameObject g in listeObjetSelected)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            if (p != null)
            {
                if ((p.listeSousObjet.Count > 0) && (ret == 0))
                {
                    ret = 1;
                }
                if ((p.listeSousObjet.Count > 1))
                {
                    ret = 2;
                    return ret;
                }
            }
        }
        return ret;
    }

    public void AjouterElement(GameObject g)
    {
        // A click on a group child selects the whole group. Anything directly under racineObjets
        // is added as it is.
        if (g.transform.parent.gameObject != racineObjets)
        {
            AjouterListe(g.transform.parent.gameObject);
        }
        else
        {
            AjouterListe(g);
        }
        // With two or more entries, the buttons show Ungroup when verifierParent finds a shared
        // group and Group otherwise. GrouperDeGrouper reads which of the two is active.
        if (listeObjetSelected.Count > 1)
        {
            if (verifierParent() == true)
            {
                boutonDeGrouper.SetActive(true);
                boutonGrouper.SetActive(false);
            }
            else
            {
                boutonDeGrouper.SetActive(false);
                boutonGrouper.SetActive(true);
            }
        }
    }

    public void RetirerElement(GameObject g)
    {
        if (listeObjetSelected.Contains(g))
        {
            listeObjetSelected.Remove(g);
        }

        // UpdatePanel(true) also marks the scene modified, and the swatches are rebuilt for the
        // entries that remain. An emptied selection leaves the panel untouched.
        if (listeObjetSelected.Count > 0)
        {
            UpdatePanel(true);
            updateMaterial();
        }
    }


    public void Vider()
    {
        // Each entry is unselected through its GizmoSelect, which for a group is its first
        // child's. A null entry ends the loop, and the list is cleared in every case.
        if (listeObjetSelected.Count > 0)
        {
            foreach (GameObject g in listeObjetSelected)
            {
                if (g == null)
                {
                    break;
                }
                if (g.tag == "GROUPE")
                {
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm != null)
                    {
                        if (gm.listeFils.Count > 0)
                        {
                            gm.listeFils[0].Unselect();
                        }
                    }
                }
                else
                {
                    GizmoSelect gz = g.GetComponent<GizmoSelect>();
                    if (gz != null)
                    {
                        gz.Unselect();
                    }
                }
            }
            listeObjetSelected.Clear();
        }
    }

    public void UpdatePanel2(bool modifier = true)
    {
        // Records whether more than one entry is selected, then refreshes the panel.
        if (listeObjetSelected.Count > 1)
        {
            SelectionMultiple = true;
        }
        else
        {
            SelectionMultiple = false;
        }
        UpdatePanel(modifier);
    }

    public void UpdatePanel(bool modifier = true)
    {
        // Nothing happens for an empty selection. With one entry, the fields show its values. With
        // several, only the rotation fields are rewritten, and only when RotationIdentique finds
        // every rotation equal; position and size keep whatever text they had.
        if (listeObjetSelected.Count > 0)
        {
            Vector3 v;
            GizmoSelect gsTemp = listeObjetSelected[0].GetComponent<GizmoSelect>();
            if (listeObjetSelected.Count == 1)
            {
                if (gsTemp != null)
                {
                    // A plain item shows its world position and Euler angles. Its size comes from
                    // dimActuel rather than from localScale.
                    positionX.text = ConvertisseurManager.Get(listeObjetSelected[0].transform.position.x, 2);
                    positionY.text = ConvertisseurManager.Get(listeObjetSelected[0].transform.position.y, 2);
                    positionZ.text = ConvertisseurManager.Get(listeObjetSelected[0].transform.position.z, 2);
                    rotationX.text = toConverter(listeObjetSelected[0].transform.rotation.eulerAngles.x, 0);
                    rotationY.text = toConverter(listeObjetSelected[0].transform.rotation.eulerAngles.y, 0);
                    rotationZ.text = toConverter(listeObjetSelected[0].transform.rotation.eulerAngles.z, 0);
                    v = gsTemp.dimActuel;
                    scaleX.text = ConvertisseurManager.Get(v.x, 2);
                    scaleY.text = ConvertisseurManager.Get(v.y, 2);
                    scaleZ.text = ConvertisseurManager.Get(v.z, 2);

                    comboLayer.captionText.text = gsTemp.getMyLayer();
                    comboLayerObj.captionText.text = gsTemp.getMyLayer();
                    comboLayerLight.captionText.text = gsTemp.getMyLayer();
                }
                else
                {
                    // A group shows its own local position and rotation, but the size and layer of
                    // its first child.
                    GroupeManager gm3 = listeObjetSelected[0].GetComponent<GroupeManager>();
                    if (gm3 != null)
                    {
                        v = gm3.listeFils[0].dimActuel;

                        comboLayer.captionText.text = gm3.listeFils[0].getMyLayer();
                        comboLayerObj.captionText.text = gm3.listeFils[0].getMyLayer();
                        comboLayerLight.captionText.text = gm3.listeFils[0].getMyLayer();

                        positionX.text = ConvertisseurManager.Get(gm3.transform.localPosition.x, 2);
                        positionY.text = ConvertisseurManager.Get(gm3.transform.localPosition.y, 2);
                        positionZ.text = ConvertisseurManager.Get(gm3.transform.localPosition.z, 2);

                        rotationX.text = toConverter(gm3.transform.localRotation.eulerAngles.x, 0);
                        rotationY.text = toConverter(gm3.transform.localRotation.eulerAngles.y, 0);
                        rotationZ.text = toConverter(gm3.transform.localRotation.eulerAngles.z, 0);

                        scaleX.text = ConvertisseurManager.Get(v.x, 2);
                        scaleY.text = ConvertisseurManager.Get(v.y, 2);
                        scaleZ.text = ConvertisseurManager.Get(v.z, 2);
                    }
                }
            }
            else
            {
                //on verifie si la rotation est la meme sur tous les elements selectionnes
                if (RotationIdentique() == true)
                {
                    rotationX.text = toConverter(listeObjetSelected[0].transform.rotation.eulerAngles.x, 0);
                    rotationY.text = toConverter(listeObjetSelected[0].transform.rotation.eulerAngles.y, 0);
                    rotationZ.text = toConverter(listeObjetSelected[0].transform.rotation.eulerAngles.z, 0);
                }
            }
            // The bLight loop stops at the first light found, top-level or inside a group, and the
            // bObj loop below does the same for objects. Together they decide which checkboxes
            // show and which files are marked modified.
            bool bLight = false;
            bool bObj = false;
            int a = 0;
            for (; a < listeObjetSelected.Count && bLight == false; a++)
            {
                if (listeObjetSelected[a].tag == "LIGHT")
                {
                    bLight = true;
                }
                if (listeObjetSelected[a].tag == "GROUPE")
                {
                    GroupeManager gm2 = listeObjetSelected[a].GetComponent<GroupeManager>();
                    if (gm2 != null)
                    {
                        foreach (GizmoSelect gz in gm2.listeFils)
                        {
                            if (gz)
                            {
                                if (gz.gameObject.tag == "LIGHT")
                                {
                                    bLight = true;
                                }
                            }
                        }
                    }
                }
            }

            int b = 0;
            for (; b < listeObjetSelected.Count && bObj == false; b++)
            {
                if (listeObjetSelected[b].tag == "OBJET")
                {
                    bObj = true;
                }
                if (listeObjetSelected[b].tag == "GROUPE")
                {
                    GroupeManager gm2 = listeObjetSelected[b].GetComponent<GroupeManager>();
                    if (gm2 != null)
                    {
                        foreach (GizmoSelect gz in gm2.listeFils)
                        {
                            if (gz.gameObject.tag == "OBJET")
                            {
                                bObj = true;
                            }
                        }
                    }
                }
            }

            // The checkboxes take the first entry's flags. When that entry is a group, gsTemp is
            // null and the checkboxes are left as they were.
            if (gsTemp != null)
            {
                checkBoxSelect.isOn = gsTemp.Selectionnable;
                // The beam checkbox is visible only when the selection holds a light.
                if (bLight == true)
                {
                    checkBoxBeam.gameObject.SetActive(true);
                    checkBoxBeam.isOn = gsTemp.BeamVisible;
                    checkBoxEclairage.gameObject.SetActive(true);
                    checkBoxEclairage.isOn = gsTemp.AffecterParLight;
                    checkBoxFilaire.isOn = gsTemp.RenduFilaire;
                }
                else
                {
                    checkBoxEclairage.gameObject.SetActive(true);
                    checkBoxBeam.gameObject.SetActive(false);
                    if (gsTemp != null)
                    {
                        checkBoxEclairage.isOn = gsTemp.AffecterParLight;
                        checkBoxFilaire.isOn = gsTemp.RenduFilaire;
                    }
                }
            }
            //si on change la taille ou la position on met a jour le fichier scene.xml
            if ((bObj == true) && (modifier == true))
            {
                // When modifier is true, objects mark the scene modified, and lights also mark the
                // patch.
                ConfigManager.modifierScene();
            }

            if ((bLight == true) && (modifier == true))
            {
                ConfigManager.modifierScene();
                ConfigManager.modifierPatch();
            }
        }
    }

    public bool PositionIdentique(int axe)
    {
        return true;
    }

    public bool RotationIdentique()
    {
        // Angles are cast to int, which truncates: 10.2 and 10.9 match, while 359.9 and 0.1 do
        // not. Needs at least one selected entry, and a single entry always returns true.
        int valtX = (int)listeObjetSelected[0].transform.rotation.eulerAngles.x;
        int valtY = (int)listeObjetSelected[0].transform.rotation.eulerAngles.y;
        int valtZ = (int)listeObjetSelected[0].transform.rotation.eulerAngles.z;

        for (int a = 1; a < listeObjetSelected.Count; a++)
        {
            int valaX = (int)listeObjetSelected[a].transform.rotation.eulerAngles.x;
            int valaY = (int)listeObjetSelected[a].transform.rotation.eulerAngles.y;
            int valaZ = (int)listeObjetSelected[a].transform.rotation.eulerAngles.z;


            if ((valtX != valaX) || (valtY != valaY) || (valtZ != valaZ))
            {
                return false;
            }
        }
        return true;
    }

    public bool ScaleIdentique(int axe)
    {
        return true;
    }

    public void updatePositionProj()
    {
        Debug.Log(" obsolete" );
    }

    public void updateMaterial()
    {
        foreach(MaterialInfos2 mt in listeForMat2)
        {
            // DestroyImmediate removes the old swatches within this call, before the new ones are
            // laid out. Clearing the picker listeners stops the picker from driving swatches that
            // no longer exist.
            DestroyImmediate(mt.gameObject);
        }
        gColorPicker.GetComponent<HSVPicker>().onValueChanged.RemoveAllListeners();
        listeForMat2.Clear();

        // One swatch is made per colour slot, up to the largest couleurParDefaut count in the
        // selection. Each is 105 wide and the panel grows to fit: three swatches sit at 0, 105 and
        // 210 in a panel 315 wide.
        int nb = getNbMateriauxMax();
        float pos = 0.0f;
        for (int a = 0; a < nb; a++)
        {
            GameObject go = Instantiate(PrefabMat);
            go.SetActive(true);
            go.transform.SetParent(panelMateriaux.transform, false);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos, 0.0f);
            pos += 105;
            panelMateriaux.GetComponent<RectTransform>().sizeDelta = new Vector2(pos, 140);

            MaterialInfos2 mtt = go.GetComponent<MaterialInfos2>();
            listeForMat2.Add(mtt);
            mtt.managerObjet = this;
            // init receives the slot number, so swatch a edits colour a of the selected items.
            mtt.init(a);
        }
        scrollMat.refresh();
    }

    public int getNbMateriauxMax()
    {
        // Largest couleurParDefaut count over plain items and group children. An empty selection
        // gives 0.
        int res = 0;
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag == "GROUPE")
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gz in gm.listeFils)
                    {
                        if (res < gz.couleurParDefaut.Count)
                        {
                            res = gz.couleurParDefaut.Count;
                        }
                    }
                }
            }
            else
            {
                GizmoSelect gs = g.GetComponent<GizmoSelect>();
                if (gs != null)
                {
                    if(res < gs.couleurParDefaut.Count)
                    {
                        res = gs.couleurParDefaut.Count;
                    }
                }
            }
        }
        return res;
    }

    public List<GizmoSelect> getGaoIdem()
    {
        // The reference name is the first entry's nomObjet, or its first child's when the entry is
        // a group.
        GizmoSelect gs = listeObjetSelected[0].GetComponent<GizmoSelect>();
        string nom = string.Empty;
        if (gs != null)
        {
            nom = gs.nomObjet;
        }
        else
        {
            GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
            if (gm != null)
            {
                gs = gm.listeFils[0];
                nom = gs.nomObjet;
            }
        }
        List<GizmoSelect> res = new List<GizmoSelect>();
        // Returns every GizmoSelect, with group children flattened in, when all share that name.
        // Returns null as soon as one name differs.
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag == "GROUPE")
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gz in gm.listeFils)
                    {
                        if (gz.nomObjet != nom)
                        {
                            //un objet de groupe est different
                            return null;
                        }
                        res.Add(gz);
                    }
                }
            }
            else
            {
                GizmoSelect gs2 = g.GetComponent<GizmoSelect>();
                if (gs2.nomObjet != nom)
                {
                    //un objet est different
                    return null;
                }
                res.Add(gs2);
            }
        }
        return res;
    }

    public void updateMaterial2()
    {
        // Builds swatches from the first selected item's renderers only. After the old swatches
        // are cleared, a hierarchy with more than ten renderers gets none.
        Debug.Log( " =====>updateMaterial" );
        foreach (materialInfos mt in listeForMat)
        {
            DestroyImmediate(mt.gameObject);
        }
        gColorPicker.GetComponent<HSVPicker>().onValueChanged.RemoveAllListeners();
        listeForMat.Clear();

        int index = 0;
        float pos = 0.0f;
        Renderer[] renderers = listeObjetSelected[0].GetComponentsInChildren<Renderer>();
        if (renderers.Length > 10)
        {
            return;
        }

        foreach (Renderer r in renderers)
        {
            int indiceMat = 0;
            foreach (Material mat in r.sharedMaterials)
            {
                // Only materials whose shader name is Specular, Diffuse or Transparent/Diffuse get
                // a swatch. indiceMat still counts only listed slots within each renderer.
                if (mat.shader.name.Equals("Specular") || mat.shader.name.Equals("Diffuse") || mat.shader.name.Equals("Transparent/Diffuse"))
                {
                    GameObject go = Instantiate(prefabMateriaux);
                    go.transform.SetParent(panelMateriaux.transform, false);
                    go.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos, 0.0f);
                    pos += 105;
                    panelMateriaux.GetComponent<RectTransform>().sizeDelta = new Vector2(pos, 140);

                    // Each swatch targets the item itself, or its first child when the item is a
                    // group, together with the renderer name and material slot it came from.
                    materialInfos mt = go.GetComponent<materialInfos>();
                    listeForMat.Add(mt);

                    GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
                    if (gm == null)
                    {
                        mt.gaoSelect = listeObjetSelected[0];
                        mt.gizmoSelect = listeObjetSelected[0].GetComponent<GizmoSelect>();
                    }
                    else
                    {
                        mt.gaoSelect = gm.listeFils[0].gameObject;
                        mt.gizmoSelect = gm.listeFils[0];
                    }
                    mt.init(mat);
                    mt.indiceMaterial = indiceMat;
                    mt.targetMat = r.name;

                    mt.texDrop.mat = mat;

                    index++;
                    indiceMat++;
                }
            }
        }
        scrollMat.refresh();
    }

    public void changeModeGizmos(GizmoTypes type)
    {
        // The active mode's fields are coloured X red, Y myVert and Z blue, and the other six go
        // black.
        if (type == GizmoTypes.Position)
        {
            positionX.textComponent.color = Color.red;
            positionY.textComponent.color = myVert;
            positionZ.textComponent.color = Color.blue;

            rotationX.textComponent.color = Color.black;
            rotationY.textComponent.color = Color.black;
            rotationZ.textComponent.color = Color.black;

            scaleX.textComponent.color = Color.black;
            scaleY.textComponent.color = Color.black;
            scaleZ.textComponent.color = Color.black;
        }
        if (type == GizmoTypes.Rotation)
        {
            positionX.textComponent.color = Color.black;
            positionY.textComponent.color = Color.black;
            positionZ.textComponent.color = Color.black;

            rotationX.textComponent.color = Color.red;
            rotationY.textComponent.color = myVert;
            rotationZ.textComponent.color = Color.blue;

            scaleX.textComponent.color = Color.black;
            scaleY.textComponent.color = Color.black;
            scaleZ.textComponent.color = Color.black;
        }
        if (type == GizmoTypes.Scale)
        {
            positionX.textComponent.color = Color.black;
            positionY.textComponent.color = Color.black;
            positionZ.textComponent.color = Color.black;

            rotationX.textComponent.color = Color.black;
            rotationY.textComponent.color = Color.black;
            rotationZ.textComponent.color = Color.black;

            scaleX.textComponent.color = Color.red;
            scaleY.textComponent.color = myVert;
            scaleZ.textComponent.color = Color.blue;
        }
    }

    public string toConverter(float val, int precision)
    {
        // Precision 1 gives one decimal and every other value gives two, so the rotation callers,
        // which pass 0, get "45.00" for 45. Formatting follows the current culture.
        if (precision == 1)
        {
            return val.ToString("0.0");
        }
        return val.ToString("0.00");
    }

    public void GrouperDeGrouper()
    {
        // The visible button stands for the state: if Group is showing, the selection is grouped.
        if (boutonGrouper.activeSelf)
        {
            Grouper();
        }
        else
        {
            DeGrouper();
        }
    }

    public void MettreDansGroupe(string nomGroupe, GameObject gao, int identif, Vector3 positionGrp, Vector3 rotationGrp)
    {
        // Puts gao into the group with id identif, creating that group when listeObjets holds
        // none. Either way gao leaves listeObjets, where the group stands for it.
        GameObject go = GroupeExiste(identif);
        if (go != null)
        {
            gao.transform.parent = go.transform;
            GizmoSelect gsao = gao.GetComponent<GizmoSelect>();
            GroupeManager gm = go.GetComponent<GroupeManager>();
            gm.listeFils.Add(gsao);
            gsao.parent = gm;

            listeObjets.Remove(gao);

            bool b_light = false;
            bool b_obj = false;
            if (gsao.gameObject.tag == "LIGHT")
            {
                b_light = true;
            }
            if (gsao.gameObject.tag == "OBJET")
            {
                b_obj = true;
            }
            windowTree.AjouterDansGroupe(gm, gsao, b_light, b_obj);
            // nbObjets drops only when gao joins a group that already existed.
            nbObjets--;
        }
        else
        {
            // A new group is named "Groupe" plus identif + 1, so id 0 gives "Groupe1". It is
            // placed at positionGrp, while rotationGrp is only stored in mRotationGrp.
            nbGroupe++;
            GameObject grp = new GameObject("Groupe");
            grp.tag = "GROUPE";
            GroupeManager gm = grp.AddComponent<GroupeManager>();
            gm.id = identif;
            grp.name += (identif+1);
            grp.transform.parent = racineObjets.transform;
            grp.transform.position = positionGrp;
            gm.mRotationGrp = rotationGrp;

            

            gao.transform.parent = grp.transform;

            GizmoSelect gs = gao.GetComponent<GizmoSelect>();
            gm.listeFils.Add(gs);
            gs.parent = gm;

            bool b_light = false;
            bool b_obj = false;
            if (gs.gameObject.tag == "LIGHT")
            {
                b_light = true;
            }
            if (gs.gameObject.tag == "OBJET")
            {
                b_obj = true;
            }
            listeObjets.Remove(gao);
            windowTree.Grouper(gm, b_light, b_obj);
            listeObjets.Add(grp);
        }
    }

    GameObject GroupeExiste(int Grp)
    {
        // Returns the first group whose GroupeManager id matches. Every GROUPE-tagged entry is
        // expected to carry a GroupeManager.
        foreach (GameObject g in listeObjets)
        {
            if (g.tag.Equals("GROUPE"))
            { 
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm.id == Grp)
                {
                    return g;
                }
            }
        }
        return null;
    }

    public void Grouper()
    {
        // Needs two or more entries. The new group sits at the average world position of the
        // selection, and assigning transform.parent keeps each child's world pose.
        if (listeObjetSelected.Count > 1)
        {
            nbGroupe++;
            GameObject grp = new GameObject("Groupe");
            grp.tag = "GROUPE";
            GroupeManager gm = grp.AddComponent<GroupeManager>();
            grp.name += (gm.id+1);
            grp.transform.parent = racineObjets.transform;
            grp.transform.position = getCentre(listeObjetSelected);
            


            bool b_light = false;
            bool b_obj = false;
            foreach (GameObject g in listeObjetSelected)
            {
                // A selected group is merged into the new one. Its children move over, and the old
                // group is unselected, removed from the tree and destroyed, so Grouper never nests
                // groups.
                if (g.tag.Equals("GROUPE"))
                {
                    GroupeManager gmtemp = g.GetComponent<GroupeManager>();
                    foreach (GizmoSelect gs in gmtemp.listeFils)
                    {
                        gs.gameObject.transform.parent = grp.transform;
                        gm.listeFils.Add(gs);
                        gs.parent = gm;
                        if (gs.gameObject.tag == "LIGHT")
                        {
                            b_light = true;
                        }
                        if (gs.gameObject.tag == "OBJET")
                        {
                            b_obj = true;
                        }
                    }
                    gmtemp.DeSelectionner();

                    listeObjets.Remove(g);

                    // b_light and b_obj at this point are the totals gathered so far across the
                    // selection, not only this group's.
                    windowTree.Supprimer(gmtemp, b_light, b_obj);
                    DestroyImmediate(g);
                }
                else
                {
                    if (g.tag == "LIGHT")
                    {
                        b_light = true;
                    }
                    if (g.tag == "OBJET")
                    {
                        b_obj = true;
                    }
                    g.transform.parent = grp.transform;
                    GizmoSelect gs = g.GetComponent<GizmoSelect>();
                    gs.Unselect2();
                    gm.listeFils.Add(gs);
                    gs.parent = gm;
                    listeObjets.Remove(g);
                }
            }
            windowTree.Grouper(gm, b_light, b_obj);
            listeObjets.Add(grp);
            // The selection is cleared directly and the gizmo hidden. The buttons then switch to
            // Ungroup, and the undo step lists the new group's children.
            gizmoControl.SelectedObjects.Clear();
            gizmoControl.Hide();
            listeObjetSelected.Clear();

            ConfigManager.modifierScene();

            boutonDeGrouper.SetActive(true);
            boutonGrouper.SetActive(false);
            AjouterAction(Actions.TypeAction._Grouper, gm.listeFils);
        }
    }

    private Vector3 getCentre(List<GameObject> liste)
    {
        // Average of world positions. An empty list divides zero by zero and gives NaN.
        Vector3 res = Vector3.zero;
        foreach (GameObject g in liste)
        {
            res += g.transform.position;
        }
        return res / liste.Count;
    }

    private Vector3 getCentre2(List<GameObject> liste)
    {
        // Centre of the bounding box of local positions, axis by axis: (0,0,0), (4,2,0) and
        // (1,6,0) span (0,0,0) to (4,6,0) and give (2,3,0). The list must not be empty.
        Vector3 plusPetit = liste[0].transform.localPosition;
        Vector3 plusGrand = liste[0].transform.localPosition;

        for (int a = 1; a < liste.Count; a++)
        {
            if (liste[a].transform.localPosition.x < plusPetit.x)
            {
                plusPetit.x = liste[a].transform.localPosition.x;
            }
            if (liste[a].transform.localPosition.y < plusPetit.y)
            {
                plusPetit.y = liste[a].transform.localPosition.y;
            }
            if (liste[a].transform.localPosition.z < plusPetit.z)
            {
                plusPetit.z = liste[a].transform.localPosition.z;
            }

            if (liste[a].transform.localPosition.x > plusGrand.x)
            {
                plusGrand.x = liste[a].transform.localPosition.x;
            }
            if (liste[a].transform.localPosition.y > plusGrand.y)
            {
                plusGrand.y = liste[a].transform.localPosition.y;
            }
            if (liste[a].transform.localPosition.z > plusGrand.z)
            {
                plusGrand.z = liste[a].transform.localPosition.z;
            }
        }
        return (plusGrand + plusPetit) / 2.0f;
    }

    public void DeGrouper()
    {
        // Each selected group releases its id and sends its children back under racineObjets and
        // into listeObjets. The group is then deactivated rather than destroyed.
        if (listeObjetSelected.Count > 0)
        {
            foreach (GameObject g in listeObjetSelected)
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    gm.supprimerIdentifiant(gm.id);
                    bool b_light = false;
                    bool b_obj = false;
                    foreach (GizmoSelect gs in gm.listeFils)
                    {
                        if (gs.gameObject.tag.Equals("OBJET"))
                        {
                            b_obj = true;
                        }
                        if (gs.gameObject.tag.Equals("LIGHT"))
                        {
                            b_light = true;
                        }
                        gs.parent = null;
                        gs.Unselect2();
                        gs.gameObject.transform.parent = racineObjets.transform;
                        listeObjets.Add(gs.gameObject);
                    }
                    windowTree.Degrouper(gm, b_light, b_obj);
                    listeObjets.Remove(gm.gameObject);
                    gm.gameObject.SetActive(false);
                    // The undo step copies the children's GameObjects before listeFils is cleared
                    // on the next line. In the other order, the step would record nothing.
                    AjouterAction(Actions.TypeAction._Degrouper, gm.listeFils);
                    gm.listeFils.Clear();
                }
            }
            ConfigManager.modifierScene();
        }
        // The buttons reset to Group whether or not a group was selected, and DeSelectionner then
        // hides the panel if anything is still selected.
        boutonDeGrouper.SetActive(false);
        boutonGrouper.SetActive(true);
        DeSelectionner(true);
    }

    public void DegrouperUndo(List<GameObject> listeGao)
    {
        // The group is taken from the first object's parent, so every object is expected to share
        // that parent.
        GameObject grp = listeGao[0].transform.parent.gameObject;
        GroupeManager gm = grp.GetComponent<GroupeManager>();
        listeObjets.Remove(grp);
        bool b_light = false;
        bool b_obj = false;
        foreach (GameObject g in listeGao)
        {
            if (g.tag.Equals("OBJET"))
            {
                b_obj = true;
            }
            if (g.tag.Equals("LIGHT"))
            {
                b_light = true;
            }
            g.transform.parent = racineObjets.transform;
            g.GetComponent<GizmoSelect>().parent = null;
            listeObjets.Add(g);
        }
        if (gm)
        {
            windowTree.Degrouper(gm, b_light, b_obj);
        }
        Destroy(grp);
    }

    public void GrouperUndo(List<GameObject> listeObj)
    {
        // The rebuilt group is named from the raised counter, so nbGroupe 2 gives "Groupe3".
        // Children keep their world pose when reparented.
        nbGroupe++;
        GameObject grp = new GameObject("Groupe" + nbGroupe);
        GroupeManager gm = grp.AddComponent<GroupeManager>();
        grp.transform.parent = racineObjets.transform;
        grp.tag = "GROUPE";
        bool b_light = false;
        bool b_obj = false;
        foreach (GameObject g in listeObj)
        {
            g.transform.parent = grp.transform;
            if (g.tag.Equals("OBJET"))
            {
                b_obj = true;
            }
            if (g.tag.Equals("LIGHT"))
            {
                b_light = true;
            }
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            gm.listeFils.Add(gs);
            gs.parent = gm;
            listeObjets.Remove(g);
        }
        listeObjets.Add(grp);
        boutonDeGrouper.SetActive(true);
        boutonGrouper.SetActive(false);
        windowTree.Grouper(gm, b_light, b_obj);
    }

    public bool verifierParent()
    {
        // Compares neighbours: returns true only when each has a GizmoSelect and all share one
        // non-null parent group. Zero or one entry skips the loop and returns true.
        for (int a = 0; a < (listeObjetSelected.Count - 1); a++)
        {
            GizmoSelect gs = listeObjetSelected[a].GetComponent<GizmoSelect>();
            GizmoSelect gs2 = listeObjetSelected[a + 1].GetComponent<GizmoSelect>();

            if (gs == null || gs2 == null)
            {
                return false;
            }
            else
            {
                if (gs.parent == null || gs2.parent == null)
                {
                    return false;
                }
                else
                {
                    if (gs.parent != gs2.parent)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    public bool VerifierSiNombre()
    {
        return true;
    }

    public void PositionnerLigneH(float val)
    {
        if (listeObjetSelected.Count > 0 && VerifierSiNombre())
        {
            // Lays the selection out along local x, val apart, centred on the bounding-box centre
            // of the entries. With n items, moitie is n/2 and an even n adds val/2: n 3, val 2,
            // centre 10 gives 8, 10 and 12, and n 4 gives 7, 9, 11 and 13.
            Vector3 v = getCentre2(listeObjetSelected);
            //on place tous les objets sur x les un a coté des autres en gardant le meme y
            int elementSelect = getElementSelect();
            int moitie = elementSelect / 2;

            float addOk = 0.0f;

            if (elementSelect % 2 == 0)
            {
                addOk = val / 2.0f;
            }
            List<Vector3> listeVec = new List<Vector3>();

            int index = 0;
            foreach (GameObject go in listeObjetSelected)
            {
                GroupeManager gm = go.GetComponent<GroupeManager>();
                if (gm == null)
                {
                    listeVec.Add(go.transform.localPosition);
                    Vector3 p = v;
                    p.x = v.x + addOk + ((index - moitie) * val);
                    go.transform.localPosition = p;
                    if (resetRotation == true)
                    {
                        go.transform.localRotation = Quaternion.identity;
                    }
                    index++;
                }
                else
                {
                    foreach (GizmoSelect gs in gm.listeFils)
                    {
                        // A group child is laid out around its group's origin in local space
                        // instead of around v, while index keeps counting across the whole
                        // selection.
                        Vector3 centreNul = Vector3.zero;
                        GameObject gTemp = gs.gameObject;
                        listeVec.Add(gTemp.transform.localPosition);
                        Vector3 p = centreNul;
                        p.x = centreNul.x + addOk + ((index - moitie) * val);
                        gTemp.transform.localPosition = p;
                        if (resetRotation == true)
                        {
                            gTemp.transform.localRotation = Quaternion.identity;
                        }
                        index++;
                    }
                }
            }

            ConfigManager.modifierScene();
            // The old local positions are captured before each move and recorded after the loop.
            AjouterAction(Actions.TypeAction._Translation, listeVec);
        }
    }

    public void PositionnerLigneV(float val)
    {
        if (listeObjetSelected.Count > 0 && VerifierSiNombre())
        {
            // Same spacing rule as PositionnerLigneH, applied to local y.
            Vector3 v = getCentre2(listeObjetSelected);
            int elementSelect = getElementSelect();
            int moitie = elementSelect / 2;

            float addOk = 0.0f;

            if (elementSelect % 2 == 0)
            {
                addOk = val / 2.0f;
            }
            List<Vector3> listeVec = new List<Vector3>();

            int index = 0;
            foreach (GameObject go in listeObjetSelected)
            {
                GroupeManager gm = go.GetComponent<GroupeManager>();
                if (gm == null)
                {
                    listeVec.Add(go.transform.localPosition);
                    Vector3 p = v;
                    p.y = v.y + addOk + ((index - moitie) * val);
                    go.transform.localPosition = p;
                    if (resetRotation == true)
                    {
                        go.transform.localRotation = Quaternion.identity;
                    }
                    index++;
                }
                else
                {
                    foreach (GizmoSelect gs in gm.listeFils)
                    {
                        Vector3 centreNul = Vector3.zero;
                        GameObject gTemp = gs.gameObject;
                        listeVec.Add(gTemp.transform.localPosition);
                        Vector3 p = centreNul;
                        p.y = centreNul.y + addOk + ((index - moitie) * val);
                        gTemp.transform.localPosition = p;
                        if (resetRotation == true)
                        {
                            gTemp.transform.localRotation = Quaternion.identity;
                        }
                        index++;
                    }
                }
            }
            ConfigManager.modifierScene();
            AjouterAction(Actions.TypeAction._Translation, listeVec);
        }
    }

    public void PositionnerLigneP(float val)
    {
        if (listeObjetSelected.Count > 0 && VerifierSiNombre())
        {
            // Same spacing rule as PositionnerLigneH, applied to local z.
            Vector3 v = getCentre2(listeObjetSelected);

            int elementSelect = getElementSelect();
            int moitie = elementSelect / 2;

            float addOk = 0.0f;
            //si le nombr d'éléments est impair , on met un element au centre ( jouer sur le oui de l'addok )
            if ((elementSelect % 2) == 0)
            {
                //si il y a un nombre pair d'éléments on peut pas mettre un elements au centre
                addOk = val / 2.0f;
            }

            int index = 0;
            List<Vector3> listeVec = new List<Vector3>();

            foreach (GameObject go in listeObjetSelected)
            {
                GroupeManager gm = go.GetComponent<GroupeManager>();
                if (gm == null)
                {
                    listeVec.Add(go.transform.localPosition);
                    Vector3 p = v;
                    p.z = v.z + addOk + ((index - moitie) * val);
                    go.transform.localPosition = p;
                    if (resetRotation == true)
                    {
                        go.transform.localRotation = Quaternion.identity;
                    }
                    index++;
                }
                else
                {
                    foreach (GizmoSelect gs in gm.listeFils)
                    {
                        Vector3 centreNul = Vector3.zero;
                        GameObject gTemp = gs.gameObject;
                        listeVec.Add(gTemp.transform.localPosition);
                        Vector3 p = centreNul;
                        p.z = centreNul.z + addOk + ((index - moitie) * val);
                        gTemp.transform.localPosition = p;
                        if (resetRotation == true)
                        {
                            gTemp.transform.localRotation = Quaternion.identity;
                        }
                        index++;
                    }
                }
            }
            ConfigManager.modifierScene();
            AjouterAction(Actions.TypeAction._Translation, listeVec);
        }
    }

    int getElementSelect()
    {
        // Counts group children one by one, so an object plus a group of three gives 4. The
        // layouts use this count for spacing and angles.
        int nb = 0;
        foreach (GameObject g in listeObjetSelected)
        {
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if (gm != null)
            {
                nb += gm.listeFils.Count;
            }
            else
            {
                nb++;
            }
        }

        return nb;
    }

    public Vector3 getCentreWithDiametre(float diametre)
    {
        // The first selected item's world position, moved back by diametre on x.
        Vector3 res = listeObjetSelected[0].transform.position;
        res.x -= diametre;
        return res;
    }

    public Vector3 getCentre2()
    {
        // Mean world position. Max(1, …) makes an empty selection give the zero vector instead of
        // NaN.
        Vector3 centre = Vector3.zero;

        foreach (GameObject go in listeObjetSelected)
        {
            centre += go.transform.position;
        }
        return centre / (Mathf.Max(1, listeObjetSelected.Count));
    }

    public Vector3 getCentreGroupe(int index, int nbx = 0)
    {
        Vector3 centre = Vector3.zero;
        // Applies the getCentre(nbx) rule to the group's children.
        GroupeManager gm = listeObjetSelected[index].GetComponent<GroupeManager>();
        if (gm != null)
        {
            int reste = 0;
            Vector3 somme = Vector3.zero;
            if (nbx > 0)
            {
                reste = gm.listeFils.Count % nbx;
            }
            for (int a = 0; a < (gm.listeFils.Count - reste); a++)
            {
                somme += gm.listeFils[a].transform.position;
            }

            centre.x = somme.x / Mathf.Max(1, (gm.listeFils.Count - reste));
            int manque = nbx - reste;
            int ajoutY = 0;
            if (manque < nbx)
            {
                ajoutY = nbx;
                for (int x = 0; x < nbx; x++)
                {
                    somme.y += gm.listeFils[gm.listeFils.Count - 1].transform.position.y;
                }
            }

            centre.y = somme.y / Mathf.Max(1, ((gm.listeFils.Count - reste) + ajoutY));
            centre.z = somme.z / Mathf.Max(1, (gm.listeFils.Count - reste));
        }
        return centre;
    }

    /// <summary>
    /// Centre for a grid of nbx columns. Items in the unfinished last row are left out of the x and
    /// z average. For example, with 7 picks and nbx 3, reste is 1 and x, z average the first 6.
    /// </summary>
    public Vector3 getCentre(int nbx = 0)
    {
        Vector3 centre = Vector3.zero;
        int reste = 0;

        // A single selected group is laid out through its children, so its centre is taken from
        // them.
        if (listeObjetSelected.Count == 1 && listeObjetSelected[0].gameObject.tag == "GROUPE")
        {
            return getCentreGroupe(0, nbx);
        }

        if (nbx > 0)
        {
            reste = (listeObjetSelected.Count % nbx);
        }
        Vector3 somme = Vector3.zero;
        for (int a = 0; a < (listeObjetSelected.Count - reste); a++)
        {
            somme += listeObjetSelected[a].transform.position;
        }

        centre.x = somme.x / Mathf.Max(1, (listeObjetSelected.Count - reste));
        // manque is below nbx only when the last row is unfinished; then the last item's y is
        // added nbx more times. With 7 picks and nbx 3, y is the first six plus three times the
        // seventh, over 9. With nbx 0 or only full rows, y is a plain average.
        int manque = nbx - reste;
        int ajoutY = 0;
        if (manque < nbx)
        {
            ajoutY = nbx;
            for (int x = 0; x < nbx; x++)
            {
                somme.y += listeObjetSelected[listeObjetSelected.Count-1].transform.position.y;
            }
        }

        centre.y = somme.y / Mathf.Max(1, ((listeObjetSelected.Count - reste) + ajoutY));
        centre.z = somme.z / Mathf.Max(1, (listeObjetSelected.Count - reste));

        return centre;
    }

    public Vector3 getCentre(int nbx, int nby)
    {
        // x averages the first nbx items, y averages the items that open each row (index a
        // multiple of nbx) over nby, and z is the first item's. With four items, nbx 2 and nby 2,
        // x comes from items 0 and 1 and y from items 0 and 2. nbx must be positive, as c % nbx
        // divides by it.
        Vector3 centre = Vector3.zero;
        int c = 0;
        foreach (GameObject go in listeObjetSelected)
        {
            if (c == 0)
            {
                centre.z = go.transform.position.z;
            }
            if (c < nbx)
            {
                centre.x += go.transform.position.x;
            }
            if ((c % nbx) == 0)
            {
                centre.y += go.transform.position.y;
            }
            c++;
        }

        return new Vector3(centre.x / (nbx), centre.y / (nby), centre.z );
    }

    public Vector3 GetCentreSpecific(int index)
    {
        Projecteur[,] matrice = MatriceManager[index].positionProj;

        int xdim = matrice.GetLength(0);
        int ydim = matrice.GetLength(1);

        // Mean world position of the filled cells. An all-empty matrix divides zero by zero and
        // gives NaN.
        Vector3 centre = Vector3.zero;
        int count = 0;
        for (int x = 0; x < xdim; x++)
        {
            for (int y = 0; y < ydim; y++)
            {
                if (matrice[x, y] != null)
                {
                    centre += matrice[x, y].gameObject.transform.position;
                    count++;
                }
            }
        }

        return centre / count;
    }

    public void PositionnerCercle2(float val, float ang, bool modifCentre= true)
    {
        if (listeObjetSelected.Count > 1)
        {
            if ((VerifierSiNombre() == true))
            {
                // The angle step spreads n items over ang. A full turn divides by n so nothing
                // overlaps at 360: four items give 0, 90, 180 and 270. Less than a full turn
                // divides by n − 1 so the last item lands on ang: four items over 180 give 0, 60,
                // 120 and 180.
                int elementSelect = getElementSelect();
                if (ang < 360.0f)
                {
                    elementSelect--;
                }
                float AngleOk = ang / elementSelect;
                
                // With modifCentre false, the centre from an earlier call is kept, so the circle
                // does not follow the mean of items this method has already moved.
                if(modifCentre == true)
                {
                    CentrePlacement = getCentre2();
                }
                float angle = 0.0f;
                List<Vector3> listePosition = new List<Vector3>();
                List<Vector3> listeRotation = new List<Vector3>();

                foreach (GameObject go in listeObjetSelected)
                {
                    GroupeManager gm = go.GetComponent<GroupeManager>();
                    if (gm == null)
                    {

                        // Each item is set at radius val from the centre, with angle 0 at +x and
                        // angle 90 at −z. Each item's yaw is then set to its angle.
                        Vector3 v = CentrePlacement - new Vector3(-val * Mathf.Cos(angle * Mathf.PI / 180.0f), 0f, val * Mathf.Sin(angle * Mathf.PI / 180.0f));
                        listePosition.Add(go.transform.position);
                        listeRotation.Add(go.transform.rotation.eulerAngles);
                        go.transform.position = v;
                        go.transform.localRotation = Quaternion.Euler(go.transform.localRotation.x, angle, go.transform.localRotation.z);

                        angle += AngleOk;
                    }
                    else
                    {
                        // A group is moved to the centre first, and its children are then placed
                        // in world space around it.
                        gm.transform.position = CentrePlacement;
                        foreach (GizmoSelect gs in gm.listeFils)
                        {
                            GameObject gTemp = gs.gameObject;
                            Vector3 v = CentrePlacement - new Vector3(-val * Mathf.Cos(angle * Mathf.PI / 180.0f), 0f, val * Mathf.Sin(angle * Mathf.PI / 180.0f));
                            listePosition.Add(gTemp.transform.position);
                            listeRotation.Add(gTemp.transform.rotation.eulerAngles);
                            gTemp.transform.position = v;
                            gTemp.transform.localRotation = Quaternion.Euler(gTemp.transform.localRotation.x, angle, gTemp.transform.localRotation.z);
                            angle += AngleOk;
                        }
                    }
                }

                // Positions and rotations are recorded as two separate undo steps.
                AjouterAction(Actions.TypeAction._Translation, listePosition);
                AjouterAction(Actions.TypeAction._Rotation, listeRotation);
            }

            // The gizmo is flagged for refresh whenever two or more entries are selected.
            gizmoControl.necessiteUpdate = true;
        }
    }

    public void PositionnerCercle(float val, float ang)
    {
        Debug.Log( "obsolete");
        if (listeObjetSelected.Count > 0 && VerifierSiNombre())
        {
            // Each item goes to centre + (val,0,0), then turns about the centre's vertical axis by
            // its angle, which carries it around the arc. The step is ang divided by the count.
            float AngleOk = ang / listeObjetSelected.Count;
            Vector3 centre = getCentre2(listeObjetSelected);
            Vector3 vd = (centre - new Vector3(-val, 0f, 0f));
            float angle = 0.0f;
            List<Vector3> listePosition = new List<Vector3>();
            List<Vector3> listeRotation = new List<Vector3>();

            foreach (GameObject go in listeObjetSelected)
            {

                listePosition.Add(go.transform.position);
                listeRotation.Add(go.transform.rotation.eulerAngles);
                go.transform.position = vd;
                go.transform.RotateAround(centre, Vector3.up, angle);

                angle += AngleOk;
            }
            AjouterAction(Actions.TypeAction._Translation, listePosition);
            AjouterAction(Actions.TypeAction._Rotation, listeRotation);
        }
    }

    public void positionnerMatrixSpecific(float interDistX, float interDistY, int identifMatrix, float addX = 0.0f, float addY = 0.0f, float addZ = 0.0f, bool centrage = false)
    {
        Projecteur[,] matriceProj = MatriceManager[identifMatrix].positionProj;
        // The spacing is stored on the MatrixInfo before the cells are laid out.
        MatriceManager[identifMatrix].interDistX = interDistX;
        MatriceManager[identifMatrix].interDistY = interDistY;
        int xdim = matriceProj.GetLength(0);
        int ydim = matriceProj.GetLength(1);

        float cenx = 0.0f;
        float ceny = 0.0f;

        // This default anchor is used only when cell [0,0] is empty. Otherwise the grid is
        // anchored at the matrix's current centre plus the add offsets, and centrage moves it left
        // by half its width and up by half its height: xdim 3, ydim 2, spacing 1 gives columns at
        // −1, 0, 1 and rows at 0.5, −0.5.
        Vector3 centrePos = new Vector3(-1.0f * interDistX * (xdim - 1) / 2.0f, interDistY * ydim, 0.0f);
        Vector3 centreMatrice = GetCentreSpecific(identifMatrix);
        if (matriceProj[0, 0] != null)
        {
            if (centrage)
            {
                cenx = -1.0f * interDistX * (xdim - 1.0f) / 2.0f;
                ceny = interDistY * (ydim - 1.0f) / 2.0f;

            }
            centrePos = centreMatrice + new Vector3(cenx + addX, ceny + addY, addZ);
        }


        float px = 0.0f;
        float py = 0.0f;
        int cnt = 1;

        List<Vector3> list = new List<Vector3>();
        List<GameObject> listeGao = new List<GameObject>();
        int index = 0;
        // Rows are walked in the outer loop and columns in the inner one, so index is y * xdim +
        // x, and px, py come out as x * interDistX and −y * interDistY.
        for (int y = 0; y < ydim; y++)
        {
            for (int x = 0; x < xdim; x++)
            {
                // A new row starts each time index reaches another multiple of xdim. x resets and
                // the row drops by interDistY. Empty cells still take up a slot.
                if (index - (xdim * cnt) == 0)
                {
                    cnt += 1;
                    px = 0.0f;
                    py -= interDistY;
                }
                if (matriceProj[x, y] != null)
                {
                    list.Add(matriceProj[x, y].transform.position);
                    listeGao.Add(matriceProj[x, y].gameObject);
                    matriceProj[x, y].transform.position = centrePos + new Vector3(px, py, 0.0f);
                    if (resetRotation == true)
                    {
                        matriceProj[x, y].transform.localRotation = Quaternion.identity;
                    }
                }
                px += interDistX;
                index++;
            }

        }

        gizmoControl.refreshPositionGizmo();
        // The undo step pairs each old position with the object that moved, in list order.
        AjouterAction(Actions.TypeAction._Translation, list, listeGao);
    }
    
    public int verifierMatrixLight()
    {
        // Returns the matrix id shared by every light in the selection, group children included.
        // Returns -1 when two lights differ, when one has no matrix, or when there is no light.
        // Non-light entries are skipped: lights with ids 2 and 2 plus a chair give 2, while ids 2
        // and 3 give -1.
        int identifMat = -1;
        if ( listeObjetSelected.Count > 0 )
        {
            foreach (GameObject g in listeObjetSelected)
            {
                if (g.tag == "GROUPE")
                {
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm != null)
                    {
                        foreach (GizmoSelect gs in gm.listeFils)
                        {
                            if (gs.tag == "LIGHT")
                            {
                                Projecteur p = gs.GetComponent<Projecteur>();
                                if (p != null)
                                {
                                    if (identifMat == -1)
                                    {
                                        identifMat = p.idMatrix;
                                    }
                                    else
                                    {
                                        if (identifMat != p.idMatrix)
                                        {
                                            return -1;
                                        }
                                    }

                                    if (p.idMatrix == -1)
                                    {
                                        return -1;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (g.tag == "LIGHT")
                {
                    Projecteur p = g.GetComponent<Projecteur>();
                    if (p != null)
                    {
                        if(identifMat == -1)
                        {
                            identifMat = p.idMatrix;
                        }
                        else
                        {
                            if(identifMat != p.idMatrix)
                            {
                                return -1;
                            }
                        }
                        
                        if(p.idMatrix == -1)
                        {
                            return -1;
                        }
                    }
                }
            }
            
        }
        return identifMat;
    }

    public void positionnerMatrixClassic(float interDistX, float interDistY, int nbx, int nby, bool centrage = false)
    {
        if (listeObjetSelected.Count == 0)
        {
            return;
        }
        float cenx = 0.0f;
        float ceny = 0.0f;
        // When the nbx * nby cells are too few, one row is added: 3 by 2 with 8 items becomes 3 by
        // 3. Only one row is added, but further rows keep flowing downward for any extra items.
        if ((nbx * nby) < listeObjetSelected.Count)
        {
            nby++;
        }

        Vector3 centrePos = new Vector3(-1.0f * interDistX * (nbx - 1) / 2.0f, interDistY * nby, 0.0f);

        // The grid is anchored at getCentre(nbx), with any centrage offset added on top.
        Vector3 centrePointCenter = getCentre(nbx);
        if (centrage)
        {
            cenx = -1.0f * interDistX * (nbx - 1.0f) / 2.0f;
            ceny = interDistY * (nby - 1.0f) / 2.0f;
            
        }
        centrePos = centrePointCenter + new Vector3(cenx, ceny, 0.0f);

        
        
        float px = 0.0f;
        float py = 0.0f;
        int cnt = 1;

        List<Vector3> list = new List<Vector3>();
        List<GameObject> listeGao = new List<GameObject>();
        int index = 0;
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag != "GROUPE")
            {
                // index counts items across groups, and every nbx items a new row starts one
                // interDistY lower. With nbx 3, spacing 2, five items and no centrage, the offsets
                // are (0,0), (2,0), (4,0), (0,−dY) and (2,−dY).
                if ((index - (nbx * cnt)) == 0)
                {
                    cnt += 1;
                    px = 0.0f;
                    py -= interDistY;
                }
                list.Add(g.transform.position);
                listeGao.Add(g);
                g.transform.position = centrePos + new Vector3(px, py, 0.0f);
                if (resetRotation == true)
                {
                    g.transform.localRotation = Quaternion.identity;
                }

                px += interDistX;
                index++;
            }
            else
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gs in gm.listeFils)
                    {
                        if ((index - (nbx * cnt)) == 0)
                        {
                            cnt += 1;
                            px = 0.0f;
                            py -= interDistY;
                        }
                        list.Add(gs.gameObject.transform.position);
                        listeGao.Add(gs.gameObject);
                        gs.gameObject.transform.position = centrePos + new Vector3(px, py, 0.0f);
                        if (resetRotation == true)
                        {
                            gs.gameObject.transform.localRotation = Quaternion.identity;
                        }

                        px += interDistX;
                        index++;
                    }
                }
            }
        }

        gizmoControl.refreshPositionGizmo();
        // The undo step holds each moved object's old position, group children included.
        AjouterAction(Actions.TypeAction._Translation, list, listeGao);
    }

    public void positionnerMatrix(float interDistX,float interDistY, int nbx,int nby, bool centrage = false)
    {
        // Lights that all belong to one known matrix get that matrix's own layout. Any other
        // selection gets the plain grid with nbx and nby.
        int index = getMatrixInfoIndex(verifierMatrixLight()); 
        if(index >= 0)
        {
            positionnerMatrixSpecific(interDistX, interDistY, index,0.0f,0.0f,0.0f, centrage);
            return;
        }
        positionnerMatrixClassic(interDistX, interDistY, nbx, nby, centrage);
    }

    public void SupprimerTruss(GameObject gao)
    {
        // Removes the tree row and the list entry only; the object itself stays active.
        GizmoSelect gs = gao.GetComponent<GizmoSelect>();
        if (gs)
        {
            windowTree.Supprimer(gs.targetUI);
        }
        listeObjets.Remove(gao);
    }

    public void supprimer()
    {
        // The step is recorded first, while listeObjetSelected still names everything about to go.
        AjouterAction(Actions.TypeAction._Supprimer, Vector3.zero);
        foreach (GameObject g in listeObjetSelected)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            if (p)
            {
                // A light's world-space UI is hidden along with the light.
                if (p.worldUi)
                {
                    p.worldUi.gameObject.SetActive(false);
                }
            }
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            if (gs != null)
            {
                gs.Unselect();
                windowTree.Supprimer(gs.targetUI);
            }
            else
            {
                // A group releases its id and is unselected through its first child.
                GroupeManager gm = g.GetComponent<GroupeManager>();
                gm.supprimerIdentifiant(gm.id);
                if (gm != null)
                {
                    // A group has a row in each list holding one of its children: that child's row's parent.
                    foreach (GizmoSelect fils in gm.listeFils)
                    {
                        windowTree.Supprimer(fils.targetUI.Parent);
                    }
                    gm.listeFils[0].Unselect();
                }
            }
            // A truss is cancelled in managerTruss by its index.
            TrussAuto ta = g.GetComponent<TrussAuto>();
            if (ta != null)
            {
                managerTruss.AnnulerTruss(managerTruss.getIndex(ta));
            }
            listeObjets.Remove(g);
            
            // Deactivated rather than destroyed, so ajouterUndo can list the item again and
            // reactivate it.
            g.SetActive(false);
        }
        ConfigManager.modifierScene();
        DeSelectionner(true);
    }

    public void SupprimerObjet()
    {
        supprimer();
    }

    public void ajouterUndo(GameObject g)
    {
        // Lists the item again, reactivates it and rebuilds its tree row by tag. A group gets one
        // group row, flagged for the kinds of children it holds.
        listeObjets.Add(g);
        g.SetActive(true);
        if (g.tag == "OBJET")
        {
            g.GetComponent<GizmoSelect>().targetUI = windowTree.AjouterElement(true, g);
        }
        else if (g.tag == "LIGHT")
        {
            g.GetComponent<GizmoSelect>().targetUI = windowTree.AjouterElement(false, g);
        }
        else
        {
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if (gm)
            {
                bool blight = false;
                bool bobj = false;
                for (int y = 0; y < gm.listeFils.Count; y++)
                {
                    if (gm.listeFils[y].gameObject.tag.Equals("OBJET"))
                    {
                        bobj = true;
                    }
                    if (gm.listeFils[y].gameObject.tag.Equals("LIGHT"))
                    {
                        blight = true;
                    }
                }
                windowTree.AjouterGroupe(gm, blight, bobj);
            }
        }
    }

    public void supprimerUndo(GameObject g)
    {
        // Switches off a truss, removes the tree row, and unlists and deactivates the object.
        if (g != null)
        {
            TrussAuto ta = g.GetComponent<TrussAuto>();
            if (ta != null)
            {
                managerTruss.DesactiverTruss(ta);
            }

            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            if (gs)
            {
                windowTree.Supprimer(gs.targetUI);
            }
            listeObjets.Remove(g);
            g.SetActive(false);
        }
    }

    public void dupliquer()
    {
        // When limited is 0 or less, copying is refused outright if the current objects plus the
        // selected entries would pass the cap. With a cap of 10 and 8 objects, 2 selected entries
        // are allowed and 3 are refused.
        if (SocketClient.limited <= 0 && ( getNbObjets()+listeObjetSelected.Count) > SocketClient.Limit.nbObjet)
        {
            if (fenetreDemo)
            {
                fenetreDemo.SetActive(true);
            }
            return;
        }

        List<GameObject> result = new List<GameObject>();
        foreach (GameObject g in listeObjetSelected)
        {
            // Every GizmoSelect in the hierarchy is unselected first, so Instantiate copies an
            // unselected state.
            GizmoSelect[] gs = g.GetComponentsInChildren<GizmoSelect>();
            foreach (GizmoSelect g1 in gs)
            {
                g1.Unselect();
            }

            // Lights are copied by the patch manager and are not gathered into result, so they are
            // not reselected afterwards.
            if (g.tag == "LIGHT")
            {
                Projecteur p = g.GetComponent<Projecteur>();
                sceneManager.patchManager.DupliquerProjecteur(p);
            }
            else if (g.tag == "OBJET")
            {
                // Object copies go on layer 0 and keep the source's name and nomObjet. Their layer
                // name comes from the first GizmoSelect found in the source.
                GameObject gao = Instantiate(g);
                gao.layer = 0;
                gao.name = g.name;
                gao.transform.parent = racineObjets.transform;
                GizmoSelect gs2 = gao.GetComponent<GizmoSelect>();
                if (gs2)
                {
                    gs2.initmaterial();
                    gs2.Unselect();
                    gs2.nomObjet = gs[0].nomObjet;
                    gs2.ModifierMyLayerStr(gs[0].getMyLayer());

                    // The offset along x is the collider width times the local x scale times 1.2,
                    // and it is multiplied by 1.2 again below. Width 1 at scale 2 gives 2.4, so
                    // the copy lands 2.88 away.
                    Vector3 v = new Vector3(g.GetComponent<BoxCollider>().size.x * 1.2f * g.transform.localScale.x, 0, 0f);
                    gao.transform.position = g.transform.position + v;
                    gao.transform.rotation = g.transform.rotation;

                    if (gao != null)
                    {
                        gao.transform.position = g.transform.position + (v * 1.2f);
                        gao.transform.rotation = g.transform.rotation;
                    }
                    // The copy gets its own tree row. A clone without a GizmoSelect is still
                    // listed but gets no row.
                    gs2.targetUI = windowTree.AjouterElement(true, gao);
                }
                
                listeObjets.Add(gao);
                result.Add(gao);
            }

            else
            {
                // A group copy is built and listed by DupliquerGroupe and is not reselected here.
                DupliquerGroupe(g);
            }
        }
        ConfigManager.modifierScene();
        // The originals are deselected, then all object copies are selected together under
        // multiSelect.
        DeSelectionner(true);

        gizmoControl.multiSelect = true;
        foreach (GameObject g in result)
        {
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            if (gs != null)
            {
                gs.Select2();
            }
            else
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    gm.Selectionner();
                }
            }
        }
        gizmoControl.multiSelect = false;

        // The step is built from listeObjetSelected as it stands after the copies are reselected.
        AjouterAction(Actions.TypeAction._Dupliquer, Vector3.zero);
    }
    public void DupliquerGroupe(GameObject original)
    {
        GroupeManager gmOrigi = original.GetComponent<GroupeManager>();

        // The copy group sits 0.5 along world x from the original and is named from its
        // GroupeManager id plus 1.
        nbGroupe++;
        GameObject grp = new GameObject("Groupe");
        grp.tag = "GROUPE";
        GroupeManager gmCopy = grp.AddComponent<GroupeManager>();
        grp.name += (gmCopy.id+1);
        grp.transform.parent = racineObjets.transform;
        grp.transform.position = original.transform.position + new Vector3(0.5f, 0, 0);
        // Listed at once, so the fixture cap counts the copies already in it.
        listeObjets.Add(grp);
        bool b_light = false;
        bool b_obj = false;
        foreach (GizmoSelect gs in gmOrigi.listeFils)
        {
            if (gs.gameObject.tag.Equals("OBJET"))
            {
                // Each object child is cloned as in dupliquer, placed 1.44 times its collider
                // width times its local x scale along world x from its source, and handed to the
                // copy group.
                GameObject gao = Instantiate(gs.gameObject);
                gao.layer = 0;
                gao.name = gs.gameObject.name;
                gao.transform.parent = grp.transform;
                GizmoSelect gs2 = gao.GetComponent<GizmoSelect>();
                if (gs2)
                {
                    gs2.initmaterial();
                    gs2.Unselect();
                    gs2.nomObjet = gs.nomObjet;
                    gs2.ModifierMyLayerStr(gs.getMyLayer());

                    Vector3 v = new Vector3(gs.gameObject.GetComponent<BoxCollider>().size.x * 1.2f * gs.gameObject.transform.localScale.x, 0, 0f);
                    gao.transform.position = gs.gameObject.transform.position + v;
                    gao.transform.rotation = gs.gameObject.transform.rotation;
                    if (gao != null)
                    {
                        gao.transform.position = gs.gameObject.transform.position + (v * 1.2f);
                        gao.transform.rotation = gs.gameObject.transform.rotation;
                    }
                }
                gmCopy.listeFils.Add(gs2);
                gs2.parent = gmCopy;
                // Each copy is removed from listeObjets, where the group stands for it, and
                // nbObjets is lowered by one. Remove does nothing when the copy was never listed.
                listeObjets.Remove(gao);
                nbObjets--;
                b_obj = true;
            }
            if (gs.gameObject.tag.Equals("LIGHT"))
            {
                Projecteur p = gs.gameObject.GetComponent<Projecteur>();
                // A copy refused at the fixture cap leaves the group without it.
                Projecteur copie = sceneManager.patchManager.DupliquerProjecteur(p,true);
                if (copie == null)
                {
                    continue;
                }
                GameObject gao = copie.gameObject;
                gao.transform.parent = grp.transform;
                GizmoSelect gs2 = gao.GetComponent<GizmoSelect>();
                gmCopy.listeFils.Add(gs2);
                gs2.parent = gmCopy;
                listeObjets.Remove(gao);
                nbObjets--;
                b_light = true;
            }
        }
        // The cap refused every copy: no copy group either.
        if (gmCopy.listeFils.Count == 0)
        {
            listeObjets.Remove(grp);
            DestroyImmediate(grp);
            return;
        }

        windowTree.AjouterGroupe(gmCopy, b_light, b_obj);
    }

    public void DupliquerUndo(GameObject g)
    {
        // A plain copy loses its tree row and is unlisted and deactivated. For a group copy, each
        // child is deactivated, then the group is unlisted and deactivated.
        GizmoSelect gs = g.GetComponent<GizmoSelect>();
        if (gs!= null)
        {
            windowTree.Supprimer(gs.targetUI);
            listeObjets.Remove(g);
            g.SetActive(false);
        }
        else
        {
            Debug.Log(" dupliquer undo groupe");
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if(gm != null)
            {
                foreach(GizmoSelect gss in gm.listeFils)
                {
                    gss.gameObject.SetActive(false);
                }
                listeObjets.Remove(g);
                g.SetActive(false);
            }
        }
    }

    public void OnSubmitPosX()
    {
        InputFieldEvent inf = positionX.gameObject.GetComponent<InputFieldEvent>();
        // The submit runs when the field needs no focus or currently has it. The same gate guards
        // every per-axis OnSubmit handler.
        if (inf.necessiteFocus == false || (inf.necessiteFocus == true && inf.focus == true))
        {
            SubmitPosX();
        }
    }

    public void decalerPanel(int nb)// on decale vers la droite les panels x
    {
        // nb 0 hides panel 1 and clears the shift. Panel 2 is hidden every time; then nb 1 shows
        // panel 1 at decalageX, and nb 2 shows both at twice that.
        if (nb == 0)
        {
            panel1x.SetActive(false);
            panelAdecaler.anchoredPosition3D = Vector3.zero;
        }
        panel2x.SetActive(false);
        if (nb >= 1)
        {
            isVisibleRotX1();
        }
        if (nb == 2)
        {
            isVisibleRotX2();
        }
    }

    public void isVisibleRotX1()
    {
        panel1x.SetActive(true);
        panelAdecaler.anchoredPosition3D = new Vector3(decalageX, 0, 0);
    }

    public void isVisibleRotX2()
    {
        panel2x.SetActive(true);
        panelAdecaler.anchoredPosition3D = new Vector3(decalageX * 2, 0, 0);
    }

    public void RotationneXViaSlider(float alpha)
    {
        // The slider runs 0..360 and the angle is the slider value minus 90, so slider 90 means 0°
        // and slider 0 means −90°. Slider 1 drives sub-object 0, and its text field mirrors the
        // angle.
        alpha -= 90.0f;
        AllRotationnerAxeX(alpha, 0);
        inputRotX1.text = "" + alpha;
    }

    public void RotationXVia1(string val)
    {
        float ret = 0.0f;
        // The typed angle is truncated to an int, so "12.7" becomes 12.
        bool bret = float.TryParse(val, out ret);
        if (bret == true)
        {
            RotationXViaInput((int)ret);
        }
    }

    public void RotationXVia2(string val)
    {
        float ret = 0.0f;
        bool bret = float.TryParse(val, out ret);
        if (bret == true)
        {
            RotationXViaInput2((int)ret);
        }
    }

    /// <summary>
    /// Brings input plus the slider's offset of 90 into 0..360 by one wrap. -120 becomes 330 and
    /// 310 becomes 40; -490 stays out of range.
    /// </summary>
    public void RotationXViaInput(int alpha)
    {
        int inpuXmod = alpha + 90;
        if (inpuXmod < 0)
        {
            inpuXmod = 360 + inpuXmod;
        }
        if (inpuXmod > 360)
        {
            inpuXmod -= 360;
        }
        sliderRotX1.value = inpuXmod;
    }

    public void RotationneXViaSlider2(float alpha)
    {
        // Same mapping as RotationneXViaSlider, applied to sub-object 1.
        alpha -= 90.0f;
        AllRotationnerAxeX(alpha, 1);
        inputRotX2.text = "" + alpha;
    }

    public void RotationXViaInput2(int alpha)
    {
        // Same wrap as RotationXViaInput, applied to the second slider.
        int inpuXmod = alpha + 90;
        if (inpuXmod < 0)
        {
            inpuXmod = 360 + inpuXmod;
        }
        if (inpuXmod > 360)
        {
            inpuXmod -= 360;
        }
        sliderRotX2.value = inpuXmod;
    }

    public void AllRotationnerAxeX(float alpha, int indice = -1)
    {
        // With indice -1, the first Projecteur found sets indice from its own indiceForRotation,
        // and that value then holds for every later one. An index past a Projecteur's sub-objects
        // skips that Projecteur.
        foreach (GameObject g in listeObjetSelected)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            if (p != null)
            {
                if (indice == -1)
                {
                    indice = p.indiceForRotation;
                }
                if (indice < p.listeSousObjet.Count)
                {
                    p.listeSousObjet[indice].angle = alpha;
                    p.listeSousObjet[indice].rotationner();
                }
            }
            else
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();

                if (gm != null)
                {
                    foreach (GizmoSelect gs in gm.listeFils)
                    {
                        Projecteur p2 = gs.gameObject.GetComponent<Projecteur>();
                        if (p2 != null)
                        {
                            if (indice == -1)
                            {
                                indice = p2.indiceForRotation;
                            }
                            if (indice < p2.listeSousObjet.Count)
                            {
                                p2.listeSousObjet[indice].angle = alpha;
                                p2.listeSousObjet[indice].rotationner();
                            }
                        }
                    }
                }
            }
        }
    }

    public bool verifierValeur(ref string val)
    {
        // Rejects text that is still being typed, so an unfinished entry moves nothing. An empty
        // field, "-", "-0", "-0." and anything ending in a dot, such as "3.", are all refused;
        // "-0.5" passes.
        if (val.EndsWith(".") == true)
        {
            return false;
        }

        if (val.Length == 0)
        {
            return false;
        }

        if (val.Equals("-"))
        {
            return false;
        }

        if (val.Equals("-0"))
        {
            return false;
        }

        if (val.Equals("-0."))
        {
            return false;
        }

        return true;
    }

    public void SubmitPosX()
    {
        string val = positionX.text;
        // Commas become dots before parsing. The number is then converted from display units by
        // ConvertisseurManager.Convert.
        val = val.Replace(",", ".");
        if (verifierValeur(ref val) == false)
        {
            return;
        }
        float ret = 0;
        bool b = float.TryParse(val, out ret);
        if (b == false)
        {
            return;
        }

        ret = ConvertisseurManager.Convert(ret);

        if (listeObjetSelected.Count > 0)
        {
            // The old world positions are captured first, then every selected entry gets the same
            // world x. A step is recorded only when some entry actually moved: with entries at x 1
            // and 3, entering 3 records both old positions.
            List<Vector3> listeoldPos = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                listeoldPos.Add(g.transform.position);
            }

            bool ok = false;
            int index = 0;
            foreach (GameObject g in listeObjetSelected)
            {
                if (ret != listeoldPos[index].x)
                {
                    ok = true;
                }
                
                g.transform.position = new Vector3(ret, g.transform.position.y, g.transform.position.z);
                index++;
            }

            if (ok)
            {
                AjouterAction(Actions.TypeAction._Translation, listeoldPos);
                gizmoControl.necessiteUpdate = true;
            }
        }
    }

    public void OnSubmitPosY()
    {
        InputFieldEvent ipe = positionY.gameObject.GetComponent<InputFieldEvent>();
        if (ipe.necessiteFocus == false || (ipe.necessiteFocus == true && ipe.focus == true))
        {
            SubmitPosY();
        }
    }

    public void SubmitPosY()
    {
        // Same steps as SubmitPosX, applied to world y.
        string val = positionY.text;
        val = val.Replace(",", ".");
        if (verifierValeur(ref val) == false)
        {
            return;
        }
        float ret = 0;
        bool b = float.TryParse(val, out ret);
        if (b == false)
        {
            return;
        }

        ret = ConvertisseurManager.Convert(ret);

        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> listeoldPos = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                listeoldPos.Add(g.transform.position);
            }
            bool ok = false;

            int index = 0;

            foreach (GameObject g in listeObjetSelected)
            {
                if (ret != listeoldPos[index].y)
                {
                    ok = true;
                }

                g.transform.position = new Vector3(g.transform.position.x, ret, g.transform.position.z);
                
                index++;
            }
            if (ok)
            {
                AjouterAction(Actions.TypeAction._Translation, listeoldPos);
                gizmoControl.necessiteUpdate = true;
            }
        }
    }

    public void OnSubmitPosZ()
    {
        InputFieldEvent ipe = positionZ.gameObject.GetComponent<InputFieldEvent>();
        if (ipe.necessiteFocus == false || (ipe.necessiteFocus == true && ipe.focus == true))
        {
            SubmitPosZ();
        }
    }

    public void SubmitPosZ()
    {
        // Same steps as SubmitPosX, applied to world z.
        string val = positionZ.text;
        val = val.Replace(",", ".");
        if (verifierValeur(ref val) == false)
        {
            return;
        }
        float ret = 0;
        bool b = float.TryParse(val, out ret);
        if (b == false)
        {
            return;
        }

        ret = ConvertisseurManager.Convert(ret);

        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> listeoldPos = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                listeoldPos.Add(g.transform.position);
            }
            bool ok = false;

            int index = 0;
            
            foreach (GameObject g in listeObjetSelected)
            {
                if (ret != listeoldPos[index].z)
                {
                    ok = true;
                }
                g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, ret);
                index++;
            }

            if (ok)
            {
                AjouterAction(Actions.TypeAction._Translation, listeoldPos);
                gizmoControl.necessiteUpdate = true;
            }
        }
    }

    public void OnSubmitPos()
    {
        Debug.Log("obsolete");
        // Moves every entry to one world position read from the three fields. The values are not
        // converted, and float.Parse throws on text it cannot read.
        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> listeoldPos = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                listeoldPos.Add(g.transform.position);
            }
            AjouterAction(Actions.TypeAction._Translation, listeoldPos);
            Vector3 pos = new Vector3(float.Parse(positionX.text), float.Parse(positionY.text), float.Parse(positionZ.text));
            foreach (GameObject g in listeObjetSelected)
            {
                g.transform.position = pos;
            }
        }
    }

    public void OnSubmitRotX()
    {
        InputFieldEvent inf = rotationX.gameObject.GetComponent<InputFieldEvent>();
        if (inf.necessiteFocus == false || (inf.necessiteFocus == true && inf.focus == true))
        {
            SubmitRotX();
        }
    }

    public void SubmitRotX()
    {
        // Degrees are used as typed, without unit conversion. The old Euler angles are recorded
        // before the change, so a step is pushed even when nothing changes. y and z are kept as
        // read back from eulerAngles.
        if (rotationX.text == "-")
        {
            return;
        }
        string val = rotationX.text;
        val = val.Replace(",", ".");
        if (verifierValeur(ref val) == false)
        {
            return;
        }
        float ret = 0;
        bool b = float.TryParse(val, out ret);
        if (b == false)
        {
            return;
        }
        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> listeRot = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                listeRot.Add(g.transform.rotation.eulerAngles);
            }
            AjouterAction(Actions.TypeAction._Rotation, listeRot);
            foreach (GameObject g in listeObjetSelected)
            {
                g.transform.rotation = Quaternion.Euler(ret, g.transform.rotation.eulerAngles.y, g.transform.rotation.eulerAngles.z);
            }
            // Rereading the panel also marks the scene modified.
            UpdatePanel(true);
        }
    }

    public void SubmitRotX2()
    {
        // Adds 10° to world x on each entry, with no undo step.
        if (listeObjetSelected.Count > 0)
        {
            foreach (GameObject g in listeObjetSelected)
            {
                g.transform.rotation = Quaternion.Euler(g.transform.rotation.eulerAngles.x + 10.0f, g.transform.rotation.eulerAngles.y, g.transform.rotation.eulerAngles.z);
            }
            UpdatePanel(true);
        }
    }

    public void OnSubmitRotY()
    {
        InputFieldEvent inf = rotationY.gameObject.GetComponent<InputFieldEvent>();
        if (inf.necessiteFocus == false || (inf.necessiteFocus == true && inf.focus == true))
        {
            SubmitRotY();
        }
    }

    public void SubmitRotY()
    {
        // Same steps as SubmitRotX, applied to y.
        if (rotationY.text == "-")
        {
            return;
        }
        string val = rotationY.text;
        val = val.Replace(",", ".");
        if (verifierValeur(ref val) == false)
        {
            return;
        }
        float ret = 0;
        bool b = float.TryParse(val, out ret);
        if (b == false)
        {
            return;
        }
        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> listeRot = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                listeRot.Add(g.transform.rotation.eulerAngles);
            }
            AjouterAction(Actions.TypeAction._Rotation, listeRot);
            foreach (GameObject g in listeObjetSelected)
            {
                g.transform.rotation = Quaternion.Euler(g.transform.rotation.eulerAngles.x, ret, g.transform.rotation.eulerAngles.z);
            }
            UpdatePanel(true);
        }
    }

    public void OnSubmitRotZ()
    {
        InputFieldEvent inf = rotationZ.gameObject.GetComponent<InputFieldEvent>();
        if (inf.necessiteFocus == false || (inf.necessiteFocus == true && inf.focus == true))
        {
            SubmitRotZ();
        }
    }

    public void SubmitRotZ()
    {
        // Same steps as SubmitRotX, applied to z.
        if (rotationZ.text == "-")
        {
            return;
        }
        string val = rotationZ.text;
        val = val.Replace(",", ".");
        if (verifierValeur(ref val) == false)
        {
            return;
        }
        float ret = 0;
        bool b = float.TryParse(val, out ret);
        if (b == false)
        {
            return;
        }
        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> listeRot = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                listeRot.Add(g.transform.rotation.eulerAngles);
            }
            AjouterAction(Actions.TypeAction._Rotation, listeRot);
            foreach (GameObject g in listeObjetSelected)
            {
                g.transform.rotation = Quaternion.Euler(g.transform.rotation.eulerAngles.x, g.transform.rotation.eulerAngles.y, ret);
            }
            UpdatePanel(true);
        }
    }

    public void OnSubmitRot()
    {
        Debug.Log(" obsolete");
        // Applies one rotation from the three fields to every entry. float.Parse throws on
        // unreadable text.
        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> listeRot = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                listeRot.Add(g.transform.rotation.eulerAngles);
            }
            AjouterAction(Actions.TypeAction._Rotation, listeRot);
            Quaternion qq = Quaternion.Euler(float.Parse(rotationX.text), float.Parse(rotationY.text), float.Parse(rotationZ.text));
            foreach (GameObject g in listeObjetSelected)
            {
                g.transform.rotation = qq;
            }
        }
    }

    public bool estProche(float valeur1, float valeur2)
    {
        // Strict test within ±0.001: 1.0005 counts as close to 1, while 1.002 does not.
        float erreur = 0.001f;
        if (((valeur1 - erreur) < valeur2) && ((valeur1 + erreur) > valeur2))
        {
            return true;
        }
        return false;
    }

    public void OnSubmitScaleX()
    {
        InputFieldEvent inf = scaleX.gameObject.GetComponent<InputFieldEvent>();
        if (inf.necessiteFocus == false || (inf.necessiteFocus == true && inf.focus == true))
        {
            SubmitScaleX();
        }
    }

    public void SubmitScaleX()
    {
        // The number is a target size along x for entry 0. Sizes below 0.005 are refused before
        // unit conversion.
        string val = scaleX.text;

        if (val.Length == 0)
        {
            return;
        }
        val = val.Replace(",", ".");
        if (val.EndsWith("."))
        {
            return;
        }

        float ret = 0;
        bool b = float.TryParse(val, out ret);

        if (b == false)
        {
            return;
        }
        if (ret < 0.005f)
        {
            return;
        }

        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> vec = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                vec.Add(g.transform.localScale);
            }
            ret = ConvertisseurManager.Convert(ret);
            GizmoSelect gs = listeObjetSelected[0].GetComponent<GizmoSelect>();
            // The factor is the target over entry 0's current size, taken from its first child
            // when entry 0 is a group. Every entry is scaled by that same factor: entry 0 at 2
            // wide with 3 entered gives 1.5, and a second entry 4 wide becomes 6.
            float dim = 1.0f;
            if (gs != null)
            {
                dim = ret / gs.dimActuel.x;

            }
            else
            {
                GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    dim = ret / gm.listeFils[0].dimActuel.x;
                }
            }

            // A factor within 0.001 of 1 changes nothing and records no step.
            if (estProche(dim, 1.0f))
            {
                return;
            }

            foreach (GameObject g in listeObjetSelected)
            {
                GizmoSelect gs2 = g.GetComponent<GizmoSelect>();
                // Locked items, and entries without a GizmoSelect such as groups, are left as they
                // are. dimActuel tracks dimDepart times the new scale.
                if (gs2 != null && !gs2.lockSize)
                {
                    float scale = g.transform.localScale.x * dim;
                    g.transform.localScale = new Vector3(scale, g.transform.localScale.y, g.transform.localScale.z);
                    gs2.dimActuel.x = gs2.dimDepart.x * scale;
                 
                    // With proportion on, z and y take the same factor and their fields are
                    // rewritten. The flag is held false in the meantime and put back afterwards,
                    // so it is unchanged on return.
                    bool proportionAvant = bScaleProportion;
                    
                    if (bScaleProportion == true)
                    {
                        bScaleProportion = false;

                        float scale2 = g.transform.localScale.z * dim;
                        g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, scale2);
                        gs2.dimActuel.z = gs2.dimDepart.z * scale2;
                        scaleZ.text = ConvertisseurManager.Get(gs2.dimActuel.z, 2);

                        float scale3 = g.transform.localScale.y * dim;
                        g.transform.localScale = new Vector3(g.transform.localScale.x, scale3, g.transform.localScale.z);
                        gs2.dimActuel.y = gs2.dimDepart.y * scale3;
                        scaleY.text = ConvertisseurManager.Get(gs2.dimActuel.y, 2);
                        bScaleProportion = proportionAvant;
                    }
                }
            }

            // The step holds each entry's localScale from before the change.
            AjouterAction(Actions.TypeAction._Scale, vec);
        }
    }

    public void OnSubmitScaleY()
    {
        InputFieldEvent inf = scaleY.gameObject.GetComponent<InputFieldEvent>();
        if (inf.necessiteFocus == false || (inf.necessiteFocus == true && inf.focus == true))
        {
            SubmitScaleY();
        }
    }

    public void SubmitScaleY()
    {
        // Same steps as SubmitScaleX, measured against entry 0's y size; proportion carries the
        // factor to z and x.
        string val = scaleY.text;

        if (val.Length == 0)
        {
            return;
        }
        val = val.Replace(",", ".");
        if (val.EndsWith("."))
        {
            return;
        }

        float ret = 0;
        bool b = float.TryParse(val, out ret);

        if (b == false)
        {
            return;
        }
        if (ret < 0.005f)
        {
            return;
        }


        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> vec = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                vec.Add(g.transform.localScale);
            }

            GizmoSelect gs = listeObjetSelected[0].GetComponent<GizmoSelect>();
            float dim = 1f;
            ret = ConvertisseurManager.Convert(ret);

            if (gs != null)
            {
                dim = ret / gs.dimActuel.y;
            }
            else
            {
                GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    dim = ret / gm.listeFils[0].dimActuel.y;
                }
            }

            if (estProche(dim, 1.0f))
            {
                return;
            }

            foreach (GameObject g in listeObjetSelected)
            {
                GizmoSelect gs2 = g.GetComponent<GizmoSelect>();
                if (gs2 != null && !gs2.lockSize)
                {
                    float scale = g.transform.localScale.y * dim;
                    g.transform.localScale = new Vector3(g.transform.localScale.x, scale, g.transform.localScale.z);

                    gs2.dimActuel.y = gs2.dimDepart.y * scale;

                    bool proportionAvant = bScaleProportion;
                    if (bScaleProportion == true)
                    {
                        bScaleProportion = false;

                        float scale2 = g.transform.localScale.z * dim;
                        g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, scale2);
                        gs2.dimActuel.z = gs2.dimDepart.z * scale2;
                        scaleZ.text = ConvertisseurManager.Get(gs2.dimActuel.z, 2);

                        float scale3 = g.transform.localScale.x * dim;
                        g.transform.localScale = new Vector3(scale3, g.transform.localScale.y, g.transform.localScale.z);
                        gs2.dimActuel.x = gs2.dimDepart.x * scale3;
                        scaleX.text = ConvertisseurManager.Get(gs2.dimActuel.x, 2);
                        bScaleProportion = proportionAvant;
                    }
                }
            }
            AjouterAction(Actions.TypeAction._Scale, vec);
        }
    }

    public void OnSubmitScaleZ()
    {
        InputFieldEvent inf = scaleZ.gameObject.GetComponent<InputFieldEvent>();
        if (inf.necessiteFocus == false || (inf.necessiteFocus == true && inf.focus == true))
        {
            SubmitScaleZ();
        }
    }

    public void SubmitScaleZ()
    {
        // Same steps as SubmitScaleX, measured against entry 0's z size; proportion carries the
        // factor to x and y.
        string val = scaleZ.text;

        if (val.Length == 0)
        {
            return;
        }
        val = val.Replace(",", ".");
        if (val.EndsWith("."))
        {
            return;
        }

        float ret = 0;
        bool b = float.TryParse(val, out ret);

        if (b == false)
        {
            return;
        }
        if (ret < 0.005f)
        {
            return;
        }


        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> vec = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                vec.Add(g.transform.localScale);
            }

            GizmoSelect gs = listeObjetSelected[0].GetComponent<GizmoSelect>();
            float dim = 1.0f;
            ret = ConvertisseurManager.Convert(ret);

            if (gs != null)
            {
                dim = ret / gs.dimActuel.z;
            }
            else
            {
                GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    dim = ret / gm.listeFils[0].dimActuel.z;
                }
            }

            if (estProche(dim, 1.0f))
            {
                return;
            }

            foreach (GameObject g in listeObjetSelected)
            {
                GizmoSelect gs2 = g.GetComponent<GizmoSelect>();
                if (gs2 != null && !gs2.lockSize)
                {
                    float scale = g.transform.localScale.z * dim;
                    g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, scale);

                    gs2.dimActuel.z = gs2.dimDepart.z * scale;

                    bool proportionAvant = bScaleProportion;
                    if (bScaleProportion == true)
                    {
                        bScaleProportion = false;

                        float scale2 = g.transform.localScale.x * dim;
                        g.transform.localScale = new Vector3(scale2, g.transform.localScale.y, g.transform.localScale.z);
                        gs2.dimActuel.x = gs2.dimDepart.x * scale2;
                        scaleX.text = ConvertisseurManager.Get(gs2.dimActuel.x, 2);

                        float scale3 = g.transform.localScale.y * dim;
                        g.transform.localScale = new Vector3(g.transform.localScale.x, scale3, g.transform.localScale.z);
                        gs2.dimActuel.y = gs2.dimDepart.y * scale3;
                        scaleY.text = ConvertisseurManager.Get(gs2.dimActuel.y, 2);
                        bScaleProportion = proportionAvant;
                    }
                }
            }

            AjouterAction(Actions.TypeAction._Scale, vec);
        }
    }

    public void OnSubmitScale()
    {
        Debug.Log( " obsolete");
        // Writes the three field numbers straight into every localScale, without unit conversion
        // or sizes. float.Parse throws on unreadable text.
        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> vec = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                vec.Add(g.transform.localScale);
            }
            AjouterAction(Actions.TypeAction._Scale, vec);
            foreach (GameObject g in listeObjetSelected)
            {
                g.transform.localScale = new Vector3(float.Parse(scaleX.text), float.Parse(scaleY.text), float.Parse(scaleZ.text));
            }
        }
    }

    public void Deplacer(Vector3 p)
    {
        // Every entry gets the same local position.
        foreach (GameObject g in listeObjetSelected)
        {
            g.transform.localPosition = p;
        }
    }

    public void translate(Vector3 t)
    {
        // Moves every entry by t along the world axes. rotate below turns each entry about its own
        // local axes instead.
        foreach (GameObject g in listeObjetSelected)
        {
            g.transform.Translate(t, Space.World);
        }
    }

    public void rotate(Vector3 r)
    {
        foreach (GameObject g in listeObjetSelected)
        {
            g.transform.Rotate(r);
        }
    }

    public void scale(Vector3 s)
    {
        foreach (GameObject g in listeObjetSelected)
        {
            // Adds s to localScale, then keeps dimActuel equal to dimDepart times localScale on
            // each axis. dimDepart (1,2,1) with scale (1,1,1) plus (0.5,0,0) gives (1.5,2,1).
            g.transform.localScale += s;
            GizmoSelect gs2 = g.GetComponent<GizmoSelect>();
            if (gs2 != null)
            {
                gs2.dimActuel = new Vector3(gs2.dimDepart.x * g.transform.localScale.x, gs2.dimDepart.y * g.transform.localScale.y, gs2.dimDepart.z * g.transform.localScale.z);
            }
        }
    }

    public void changeAffecterByLight()
    {
        // Plain entries all take the checkbox value; in a group, only OBJET children do.
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag != "GROUPE")
            {
                GizmoSelect gs = g.GetComponent<GizmoSelect>();
                gs.changeLayer(checkBoxEclairage.isOn);
            }
            else
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect g1 in gm.listeFils)
                    {
                        if (g1.gameObject.tag == "OBJET")
                        {
                            g1.changeLayer(checkBoxEclairage.isOn);
                        }
                    }
                }
            }
        }
    }

    public void changeSelectionnable()
    {
        // Applies the value to plain entries and every group child, then copies the state to the
        // scene checkbox.
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag != "GROUPE")
            {
                GizmoSelect gs = g.GetComponent<GizmoSelect>();
                gs.changeSelection(checkBoxSelect.isOn);
            }
            else
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect g1 in gm.listeFils)
                    {
                        g1.changeSelection(checkBoxSelect.isOn);
                    }
                }
            }
        }

        checkBoxSelectScene.isOn = checkBoxSelect.isOn;
    }

    public void changeBeamVisible()
    {
        // Only lights, top-level or in a group, take the beam setting.
        foreach (GameObject g in listeObjetSelected)
        {

            if (g.tag == "LIGHT")
            {
                GizmoSelect gs = g.GetComponent<GizmoSelect>();
                gs.changeBeamVisible(checkBoxBeam.isOn);
            }
            else
            if (g.tag == "GROUPE")
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect g1 in gm.listeFils)
                    {
                        if (g1.gameObject.tag == "LIGHT")
                        {
                            g1.changeBeamVisible(checkBoxBeam.isOn);
                        }
                    }
                }
            }
        }
    }

    public void AnnulerAction()
    {
        // Deselects without hiding the panel, then undoes the last step.
        DeSelectionner(false);
        ActionManager.Annuler();
    }

    public void AjouterAction(Actions.TypeAction typ, Vector3 valeur)
    {
        // Builds a step listing the current selection, with valeur stored as its position.
        Actions action = new Actions();
        foreach (GameObject g in listeObjetSelected)
        {
            action.listeObjet.Add(g);
        }
        action.typeAction = typ;
        action.position = valeur;
        ActionManager.Actionner(action);
    }

    /// <summary>
    /// The same list fills both the position and rotation slots. The step type decides which one
    /// undo reads. The values go with listeGao's objects, or the selection's by default.
    /// </summary>
    public void AjouterAction(Actions.TypeAction typ, List<Vector3> liste, List<GameObject> listeGao = null)
    {
        Actions action = new Actions();
        action.typeAction = typ;
        foreach (GameObject g in listeGao ?? listeObjetSelected)
        {
            action.listeObjet.Add(g);
        }

        for (int a = 0; a < liste.Count; a++)
        {
            action.listeTransformPos.Add(liste[a]);
            action.listeTransformRot.Add(liste[a]);
        }

        ActionManager.Actionner(action);
    }
    public void AjouterAction(Actions.TypeAction typ, List<GizmoSelect> liste)
    {
        // The children's GameObjects are copied at call time, so clearing listeFils afterwards
        // leaves the step intact.
        Actions action = new Actions();
        action.typeAction = typ;
        foreach (GizmoSelect g in liste)
        {
            action.listeObjet.Add(g.gameObject);

        }
        ActionManager.Actionner(action);
    }

    public void AjouterAction(Actions.TypeAction typ, GameObject g)
    {
        Actions action = new Actions();
        // Builds a step for one object, with its name stored.
        action.mName = g.name;
        action.typeAction = typ;
        action.listeObjet.Add(g);
        ActionManager.Actionner(action);
    }

    public void AjouterAction(Actions.TypeAction typ,List<GameObject> listeGao)
    {
        Actions action = new Actions();
        action.typeAction = typ;
        foreach (GameObject g in listeGao)
        {
            action.listeObjet.Add(g);
        }
        ActionManager.Actionner(action);
    }

    public void AllerParent()
    {
    }

    public void changerAffecterLightScene()
    {
        // Copies the scene checkbox into the object checkbox, then applies it to the selected
        // lights.
        checkBoxEclairage.isOn = checkBoxLightableScene.isOn;
        changerAffecterLight();
    }

    public void changerRenduFilaire(bool b)
    {
        // true moves entries to the layer named Filaire, and false to the layer named Import. Only
        // each entry's own GameObject layer changes, not its children's.
        string layerName = "Filaire";
        if (!b)
        {
            layerName = "Import";
        }
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag != "GROUPE")
            {
                g.GetComponent<GizmoSelect>().RenduFilaire = b;
                g.layer = LayerMask.NameToLayer(layerName);
            }
            else
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect g1 in gm.listeFils)
                    {
                        g1.RenduFilaire = b;
                        g1.gameObject.layer = LayerMask.NameToLayer(layerName);
                    }
                }
            }
        }
    }

    public void changerAffecterLight()
    {
        // Only lights take the setting, and each one copies it back to the scene checkbox.
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag == "LIGHT")
            {
                g.GetComponent<GizmoSelect>().changeLayer(checkBoxEclairage.isOn);
                checkBoxLightableScene.isOn = checkBoxEclairage.isOn;

            }
        }
    }

    public void changerCastShadow(bool b)
    {
        foreach (GameObject g in listeObjetSelected)
        {
            // Shadow casting on is paired with changeLayer(false), and off with changeLayer(true).
            // Every MeshRenderer under the item takes the mode.
            if (g.tag.Equals("OBJET"))
            {
                GizmoSelect gz = g.GetComponent<GizmoSelect>();
                if (gz != null)
                {
                    gz.CastShadow = b;
                    MeshRenderer[] mrr = g.GetComponentsInChildren<MeshRenderer>();
                    foreach (MeshRenderer mr in mrr)
                    {
                        if (b == true)
                        {
                            mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                        }
                        else
                        {
                            mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                        }
                    }
                    gz.changeLayer(!b);
                }
            }
            if (g.tag.Equals("GROUPE"))
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gz in gm.listeFils)
                    {
                        if (gz.gameObject.tag.Equals("OBJET"))
                        {
                            gz.CastShadow = b;
                            // The renderers here are gathered from the group object g, so the
                            // group's whole hierarchy gets the mode on each OBJET child's pass.
                            MeshRenderer[] mrr = g.GetComponentsInChildren<MeshRenderer>();
                            foreach (MeshRenderer mr in mrr)
                            {
                                if (b == true)
                                {
                                    mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                                }
                                else
                                {
                                    mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                                }
                            }
                            gz.changeLayer(!b);
                        }
                    }
                }
            }
        }
    }

    public void ChangerCastShadow(GameObject g,bool b)
    {
        // Single-object form of changerCastShadow.
        GizmoSelect gz = g.GetComponent<GizmoSelect>();
        if (gz != null)
        {
            gz.CastShadow = b;
            MeshRenderer[] mrr = g.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mr in mrr)
            {
                if (b == true)
                {
                    mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                }
                else
                {
                    mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
            }
            gz.changeLayer(!b);
        }
    }

    public void changerSelection()
    {
        checkBoxSelect.isOn = checkBoxSelectScene.isOn;
    }

    public void proportionScale()
    {
        // Flips the proportion flag and shows the matching sprite. One OEM id has its own pair of
        // sprites.
        if (bScaleProportion == true)
        {
            if (managerOem.idOem == IdOEM.OEM_PELBETEC_LIGHTING)
            {
                ImageButtonScale.sprite = scaleNonProportionPelbetec;
            }
            else
            {
                ImageButtonScale.sprite = scaleNonProportion;
            }
            bScaleProportion = false;
        }
        else
        {
            if (managerOem.idOem == IdOEM.OEM_PELBETEC_LIGHTING)
            {
                ImageButtonScale.sprite = scaleProportionPelbetec;
            }
            else
            {
                ImageButtonScale.sprite = scaleProportion;
            }
            bScaleProportion = true;
        }
    }
    //limite
    public int getNbProj()
    {
        // Counts lights, top-level and inside groups, for the light cap in AjouterProjecteur.
        int nbproj = 0;
        for (int a = 0; a < listeObjets.Count; a++)
        {
            if (listeObjets[a].tag == "LIGHT")
            {
                nbproj++;
            }
            if (listeObjets[a].tag == "GROUPE")
            {
                GroupeManager gm = listeObjets[a].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gs in gm.listeFils)
                    {
                        if (gs.gameObject.tag == "LIGHT")
                        {
                            nbproj++;
                        }
                    }
                }
            }
        }
        return nbproj;
    }

    public int getNbObjetsSelected()
    {
        // Counts the selection's OBJET and LIGHT entries, group children included.
        int nbObj = 0;
        for (int a = 0; a < listeObjetSelected.Count; a++)
        {
            if (listeObjetSelected[a].tag == "OBJET")
            {
                nbObj++;
            }
            if (listeObjetSelected[a].tag == "LIGHT")
            {
                nbObj++;
            }
            if (listeObjetSelected[a].tag == "GROUPE")
            {
                GroupeManager gm = listeObjetSelected[a].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gs in gm.listeFils)
                    {
                        if (gs.gameObject.tag == "OBJET" || gs.gameObject.tag == "LIGHT")
                        {
                            nbObj++;
                        }
                    }
                }
            }
        }
        return nbObj;
    }

    public int getNbObjets()
    {
        // Counts objects only, top-level and inside groups, skipping null children; lights are
        // left to getNbProj. The object cap compares against this count.
        int nbObj = 0;
        for (int a = 0; a < listeObjets.Count; a++)
        {
            if (listeObjets[a].tag == "OBJET")
            {
                nbObj++;
            }
            if (listeObjets[a].tag == "GROUPE")
            {
                GroupeManager gm = listeObjets[a].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gs in gm.listeFils)
                    {
                        if (gs != null)
                        {
                            if (gs.gameObject.tag == "OBJET")
                            {
                                nbObj++;
                            }
                        }
                    }
                }
            }
        }
        return nbObj;
    }
}
