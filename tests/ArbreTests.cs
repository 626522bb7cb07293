using System.Linq;
using UIWidgets;
using UnityEngine;
using Xunit;

/// <summary>The scene tree window: object and light lists, selection from the rows, the info panel and its edits.</summary>
public class ArbreTests
{

    internal static TreeNode<TreeViewItem> Ligne(TreeViewManager t, GameObject g) => t.Tree.Nodes.First(n => n.Item.Target == g);

    /// <summary>The objects of the rows, cube first.</summary>
    static GameObject[] Cibles(ObservableList<TreeNode<TreeViewItem>> lignes) => lignes.Select(n => n.Item.Target).OrderBy(g => g.name).ToArray();

    /// <summary>Selects a row with Control held (Control pressed during a frame turns the tree's multiple mode on).</summary>
    static void SelectionCtrl(TreeViewManager t, TreeNode<TreeViewItem> n)
    {
        Input.SetKey(KeyCode.LeftControl, true);
        EngineLoop.Step();
        t.Tree.Select(n);
        Input.SetKey(KeyCode.LeftControl, false);
        EngineLoop.Step();
    }

    /// <summary>Ctrl+click on objects in 3D: they join the selection.</summary>
    static void Choisir(params GameObject[] objets)
    {
        foreach (GameObject g in objets) g.GetComponent<GizmoSelect>().Select2();
        EngineLoop.Step();
    }

    [Fact]
    public void ListesDesObjetsEtDesLumieres()
    {
        Scene s = Banc.Demarrer();
        TreeViewManager to = s.treeViewObjets, tl = s.treeViewLumieres;
        GameObject a = Banc.Importer(s, "Cube"), b = Banc.Importer(s, "Sphere");
        Projecteur d = Banc.Lumiere(s, "Dimmer", "Face 1"), l = Banc.Lumiere(s, "Lyre", "Lyre 1");
        Assert.Equal(new[] { a, b }, to.Tree.Nodes.Select(n => n.Item.Target));
        Assert.All(to.Tree.Nodes, n => Assert.Same(to.tabSprite[1], n.Item.Icon));
        Assert.Equal(new[] { "Face 1", "Lyre 1" }, tl.Tree.Nodes.Select(n => n.Item.Name));
        Assert.Same(tl.tabSprite[23], Ligne(tl, d.gameObject).Item.Icon);   // TRAD/TRAD1.png
        Assert.Same(tl.tabSprite[12], Ligne(tl, l.gameObject).Item.Icon);   // MH/MH1.png

        // grouping puts the members' rows under the group's row
        Choisir(a, b);
        s.objectManager.Grouper();
        GroupeManager g = s.objectManager.listeObjets.Last().GetComponent<GroupeManager>();
        TreeNode<TreeViewItem> ng = Assert.Single(to.Tree.Nodes);
        Assert.Equal((g.gameObject, to.tabSprite[0]), (ng.Item.Target, ng.Item.Icon));
        Assert.Equal(new[] { a, b }, Cibles(ng.Nodes));

        // ungrouped, the rows come back to the top
        Choisir(a);
        s.objectManager.DeGrouper();
        Assert.Equal(new[] { a, b }, Cibles(to.Tree.Nodes));
        // a delete removes the row, from whichever list
        Choisir(a);
        s.objectManager.supprimer();
        Assert.Equal(new[] { b }, to.Tree.Nodes.Select(n => n.Item.Target));
        l.GetComponent<GizmoSelect>().Select2();
        s.objectManager.supprimer();
        Assert.Equal(new[] { "Face 1" }, tl.Tree.Nodes.Select(n => n.Item.Name));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void GroupeDunObjetEtDuneFixture()
    {
        Scene s = Banc.Demarrer();
        ObjectManager om = s.objectManager;
        TreeViewManager to = s.treeViewObjets, tl = s.treeViewLumieres;
        GameObject a = Banc.Importer(s, "Cube");
        Projecteur p = Banc.Lumiere(s, "Lyre", "Lyre 1");
        Banc.Lumiere(s, "Dimmer", "Face 1");
        Choisir(a, p.gameObject);
        om.Grouper();
        GameObject g = om.listeObjets.Last();
        // its row in the light list stands for the fixture
        s.windowManager.afficherFenetre(false);
        tl.Tree.Select(Ligne(tl, g));
        Assert.Equal((p, g), (s.windowManager.projCurrent, om.listeObjetSelected.Single()));

        // a copy: the fixture's copy sits in the copy group, its row under the group's row only
        Banc.Touche(KeyCode.D, KeyCode.LeftControl);
        GameObject copie = om.listeObjets.Last();
        Projecteur pc = s.patchManager.listeProjecteur.Last();
        Assert.Same(copie.transform, pc.transform.parent);
        Assert.Equal(3, tl.Tree.Nodes.Count);
        TreeNode<TreeViewItem> ligne = Assert.Single(Ligne(tl, copie).Nodes);
        Assert.Equal((pc.gameObject, "Lyre 1", tl.tabSprite[12]), (ligne.Item.Target, ligne.Item.Name, ligne.Item.Icon));
        // one below the fixture cap a group of two fixtures gets one copy; at the cap the copy group gets the
        // object's copy only, a group of fixtures no copy
        while (s.patchManager.listeProjecteur.Count < SocketClient.Limit.nbProj - 1) Banc.Lumiere(s, "Dimmer", "PAR");
        Projecteur dernier = s.patchManager.listeProjecteur.Last();
        Choisir(dernier.gameObject, s.patchManager.listeProjecteur[^2].gameObject);
        om.Grouper();
        GameObject pars = om.listeObjets.Last();
        dernier.GetComponent<GizmoSelect>().Select();
        Banc.Touche(KeyCode.D, KeyCode.LeftControl);
        Assert.Equal(SocketClient.Limit.nbProj, om.getNbProj());
        Assert.Equal("LIGHT", om.listeObjets.Last().GetComponent<GroupeManager>().listeFils.Single().tag);
        a.GetComponent<GizmoSelect>().Select();
        Choisir(dernier.gameObject);
        Banc.Touche(KeyCode.D, KeyCode.LeftControl);
        Assert.Equal("OBJET", om.listeObjets.Last().GetComponent<GroupeManager>().listeFils.Single().tag);
        Assert.Equal(pars, om.listeObjets[^3]);
        Assert.Same(pars.transform, dernier.transform.parent);

        // a delete removes the group's row from both lists
        a.GetComponent<GizmoSelect>().Select();
        Banc.Touche(KeyCode.Delete);
        Assert.DoesNotContain(to.Tree.Nodes.Concat(tl.Tree.Nodes), n => n.Item.Target == g);
        s.menuBar.newScene();   // so does a new scene, for the copy group
        Assert.Empty(to.Tree.Nodes.Concat(tl.Tree.Nodes));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void BasculerListesOuvrirFermerFenetre()
    {
        Scene s = Banc.Demarrer();
        WindowManager w = s.windowManager;
        w.cacherFenetre();
        Assert.False(w.windowSceneDialog.activeSelf);
        w.afficherFenetre(false);
        Assert.True(w.windowSceneDialog.activeSelf && !w.ObjectsVisible);
        Assert.True(s.treeViewLumieres.Tree.gameObject.activeSelf && !s.treeViewObjets.Tree.gameObject.activeSelf);
        w.AfficherListeObjet();
        Assert.True(w.ObjectsVisible && s.treeViewObjets.Tree.gameObject.activeSelf && !s.treeViewLumieres.Tree.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void SelectionDesLignesEtPanneauInfos()
    {
        Scene s = Banc.Demarrer();
        WindowManager w = s.windowManager;
        TreeViewManager tl = s.treeViewLumieres;
        Projecteur l1 = Banc.Lumiere(s, "Lyre", "Lyre 1", 4, 1), l2 = Banc.Lumiere(s, "Lyre", "Lyre 2", 20, 1), d = Banc.Lumiere(s, "Dimmer", "Face 1", 511, 2);
        w.afficherFenetre(false);
        d.GetComponent<GizmoSelect>().Select();   // picked in 3D: a plain click on a row replaces it, Ctrl+click adds
        tl.Tree.Select(Ligne(tl, l1.gameObject));
        SelectionCtrl(tl, Ligne(tl, l2.gameObject));
        Assert.Equal(new[] { l1.gameObject, l2.gameObject }, s.objectManager.listeObjetSelected);
        Assert.Equal(new[] { l1, l2 }, w.listProjCurrent);
        Assert.True(w.panelInfoLight.activeSelf);
        Assert.Equal(("21 (2)", 16f, 575f), (tl.textAdresseDMX.text, tl.spinnerAngle.Value, tl.spinnerIntensite.Value));
        Assert.Equal((540, 2.5f), (tl.spinnerAmpliPan.Value, tl.spinnerTimePan.Value));   // time: ms in the profile, s shown
        Assert.True(tl.toggleFaisceau.isOn && tl.toggleShadowLight.isOn && tl.toggleSelectionLight.isOn);
        Assert.Equal(0, tl.comboLayer.value);   // no layer
        Assert.True(tl.gaoTextPanAmpli.activeSelf && !tl.imbuttonColor.gameObject.activeSelf);

        // a single dimmer: no pan/tilt, the colour button shows the dimmer's colour
        tl.Tree.Select(Ligne(tl, d.gameObject));
        Assert.Equal(new[] { d }, w.listProjCurrent);
        Assert.Equal(new[] { d.gameObject }, s.objectManager.listeObjetSelected);   // a plain click picks it alone
        Assert.Equal("512 (3)", tl.textAdresseDMX.text);
        Assert.True(!tl.gaoTextPanAmpli.activeSelf && tl.imbuttonColor.gameObject.activeSelf && tl.Tree.gameObject.activeInHierarchy);
        Color c = d.GetComponent<Dimmer>().couleur;
        Assert.Equal(new Color(c.r, c.g, c.b, 1f), tl.imbuttonColor.color);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ModifierLaSelectionDepuisLePanneau()
    {
        Scene s = Banc.Demarrer();
        WindowManager w = s.windowManager;
        TreeViewManager tl = s.treeViewLumieres;
        Projecteur l1 = Banc.Lumiere(s, "Lyre", "Lyre 1"), l2 = Banc.Lumiere(s, "Lyre", "Lyre 2"), d = Banc.Lumiere(s, "Dimmer", "Face 1");
        w.afficherFenetre(false);
        tl.Tree.Select(Ligne(tl, l1.gameObject));
        SelectionCtrl(tl, Ligne(tl, l2.gameObject));
        tl.toggleSelectionLight.isOn = false;
        tl.toggleFaisceau.isOn = false;
        tl.toggleShadowLight.isOn = false;
        tl.spinnerAngle.Value = 25f; w.ModifierAngle();
        tl.spinnerIntensite.Value = 700.9f; w.ModifierIntensite();
        tl.spinnerAmpliPan.Value = 360; w.ModifierAmplitudePan();
        tl.spinnerAmpliTilt.Value = 180; w.ModifierAmplitudeTilt();
        tl.spinnerTimePan.Value = 1.2345f; w.ModifierVitessePan();
        tl.spinnerTimeTilt.Value = 3f; w.ModifierVitesseTilt();
        foreach (Projecteur p in new[] { l1, l2 })
        {
            Assert.False(p.GetComponent<GizmoSelect>().Selectionnable || p.GetComponent<GizmoSelect>().BeamVisible || p.cone.activeSelf);
            Assert.Equal((25f, 700), (p.mLight.spotAngle, p.prof3D.puissanceLampe));
            Assert.Equal((360, 180, 1234, 3000), (p.prof3D.GetAmpliPan(), p.prof3D.GetAmpliTilt(), p.prof3D.TimePan, p.prof3D.TimeTilt));
        }

        // the gel colour goes to a single-dimmer fixture only
        Color avant = l1.GetComponent<Dimmer>().couleur;
        w.ModifierGelatine(Color.red);
        Assert.Equal(avant, l1.GetComponent<Dimmer>().couleur);
        tl.Tree.Select(Ligne(tl, d.gameObject));
        w.ModifierGelatine(Color.blue);
        Assert.Equal(Color.blue, d.GetComponent<Dimmer>().couleur);
        Assert.Equal(Color.blue, tl.imbuttonColor.color);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void RenommerDepuisArbre()
    {
        Scene s = Banc.Demarrer();
        GameObject a = Banc.Importer(s, "Cube");
        Projecteur p = Banc.Lumiere(s, "Dimmer", "Face 1");
        s.treeViewObjets.Tree.Select(Ligne(s.treeViewObjets, a));
        s.treeViewObjets.renommer("Table");
        Assert.Equal(("Table", "Table"), (a.name, Ligne(s.treeViewObjets, a).Item.Name));
        s.windowManager.afficherFenetre(false);
        s.treeViewLumieres.Tree.Select(Ligne(s.treeViewLumieres, p.gameObject));
        s.treeViewLumieres.renommer("Contre 1");
        Assert.Equal("Contre 1", p.nomProj);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void GrouperDegrouperDeselectionnerViderDepuisArbre()
    {
        Scene s = Banc.Demarrer();
        WindowManager w = s.windowManager;
        TreeViewManager to = s.treeViewObjets;
        GameObject a = Banc.Importer(s, "Cube"), b = Banc.Importer(s, "Sphere");
        Choisir(a, b);
        s.objectManager.Grouper();

        // the toolbar's ungroup on a group row puts its members' rows back at the top
        to.Tree.Select(to.Tree.Nodes[0]);
        w.GrouperDegouper();
        Assert.Equal(new[] { a, b }, Cibles(to.Tree.Nodes));
        Assert.Same(Ligne(to, a), a.GetComponent<GizmoSelect>().targetUI);   // the object keeps its row

        // on top-level rows it adds a new group row
        to.Tree.Select(to.Tree.Nodes[0]);
        SelectionCtrl(to, to.Tree.Nodes[1]);
        w.GrouperDegouper();
        Assert.Equal(3, to.Tree.Nodes.Count);
        Assert.Same(to.tabSprite[0], to.Tree.Nodes[2].Item.Icon);

        // deselecting a row unselects the objects picked from the tree
        to.Tree.Deselect(to.Tree.Nodes[1]);
        Assert.Empty(w.listSelCurrent);

        // refresh notifies the lists; clearing empties both
        int changes = 0;
        to.Tree.Nodes.OnChange += () => changes++;
        w.refresh();
        Assert.Equal(1, changes);
        Banc.Lumiere(s, "Dimmer", "Face 1");
        w.ClearAll();
        Assert.Empty(to.Tree.Nodes.Concat(s.treeViewLumieres.Tree.Nodes));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ObjetsDepuisLePanneauEtObjetNonSelectionnable()
    {
        Scene s = Banc.Demarrer();
        TreeViewManager to = s.treeViewObjets;
        GameObject a = Banc.Importer(s, "Cube"), b = Banc.Importer(s, "Sphere");
        to.Tree.Select(Ligne(to, a));   // a plain click: a alone, though the imports left both picked
        Assert.Equal(new[] { a }, s.objectManager.listeObjetSelected);
        SelectionCtrl(to, Ligne(to, b));
        Assert.True(s.windowManager.panelInfoObjets.activeSelf && to.toggleShadow.isOn && to.toggleSelection.isOn);
        Assert.Equal(new[] { a, b }, s.objectManager.listeObjetSelected.OrderBy(g => g.name));
        to.Tree.Select(Ligne(to, a));   // a plain click on a row already picked: its object alone
        Assert.Equal(new[] { a }, s.objectManager.listeObjetSelected);
        SelectionCtrl(to, Ligne(to, b));
        to.toggleShadow.isOn = false;
        to.toggleSelection.isOn = false;
        foreach (GameObject g in new[] { a, b })
        {
            Assert.False(g.GetComponent<GizmoSelect>().CastShadow || g.GetComponent<GizmoSelect>().Selectionnable);
            Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, g.GetComponent<MeshRenderer>().shadowCastingMode);
        }

        // rows deselected take their objects out of the 3D selection; a row whose object is not
        // selectable shows its info but does not select it in 3D
        to.Tree.Deselect(Ligne(to, b));
        to.Tree.Deselect(Ligne(to, a));
        to.Tree.Select(Ligne(to, a));
        Assert.Empty(s.objectManager.listeObjetSelected);
        Assert.False(to.toggleSelection.isOn);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
