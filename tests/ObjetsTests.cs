/*
 * Exercises the object editor of a started scene: primitives and light fixtures are added through
 * Banc, then selected by click, Ctrl+click or a dragged rectangle, and edited by typing into
 * ObjectManager fields or with key shortcuts. Ctrl+G groups or ungroups, Ctrl+D duplicates, Delete
 * hides and Ctrl+Z undoes one recorded step, so several tests check that each step is recorded in
 * ActionManager and reverses. Assertions read listeObjets, the selection list, tree view rows, the
 * patch's fixture list and transforms. Fields show two decimals in the scene unit, while
 * transforms stay in metres, and each test ends by checking that the engine loop saw no
 * exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Objects in the scene: add, select, transform, group, duplicate, delete, undo, layouts, flags, colours, sub-parts.</summary>
public class ObjetsTests
{
    /// <summary>A primitive added from the preview panel, as the Import button does; then placed.</summary>
    static GameObject Ajouter(Scene s, string nom, float x = 0, float z = 0)
    {
        // Only x and z are set, so the height the import chose stays.
        GameObject g = Banc.Importer(s, nom);
        g.transform.position = new Vector3(x, g.transform.position.y, z);
        return g;
    }

    static Projecteur Fixture(Scene s, string profil, string nom)
    {
        // A fixture of the named profile, raised to y 3 above the origin.
        Projecteur p = Banc.Lumiere(s, profil, nom, 1, 1);
        p.transform.position = new Vector3(0, 3, 0);
        return p;
    }

    /// <summary>
    /// Select makes this object the whole selection, or its group when it is a grouped member.
    /// </summary>
    static void Cliquer(GameObject g) { g.GetComponent<GizmoSelect>().Select(); }

    /// <summary>Ctrl+click: the object joins the selection.</summary>
    static void CliquerCtrl(GameObject g) { g.GetComponent<GizmoSelect>().Select2(); }

    /// <summary>
    /// Returns the manager's own list, so a result kept from an earlier call changes with later
    /// selections.
    /// </summary>
    static List<GameObject> Selection(Scene s) { return s.objectManager.listeObjetSelected; }

    static void Tirer(Scene s, Vector2 de, Vector2 a)
    {
        // One pointer event is reused: it begins at the start point, moves to the end point, then
        // drags and ends there, the order a real drag produces.
        var d = Banc.Pointeur(de.x, de.y);
        s.panelSelection.OnBeginDrag(d);
        d.position = a;
        s.panelSelection.OnDrag(d);
        s.panelSelection.OnEndDrag(d);
    }

    /// <summary>A click on the background (nothing selected), then a rectangle over the whole screen.</summary>
    static void ToutPrendre(Scene s)
    {
        s.objectManager.DeSelectionner();
        // The rectangle runs from the screen's bottom-left corner to its top-right corner,
        // covering every visible object.
        Tirer(s, new Vector2(0, 0), new Vector2(Screen.width, Screen.height));
    }

    [Fact]
    public void AjouterDesPrimitives()
    {
        Scene s = Banc.Demarrer();
        // The scene is named and saved first, so the title bar holds a saved name for the * that
        // follows the imports.
        ConfigManager.modifierName("salle", "");
        ConfigManager.sauverScene();
        foreach (string n in new[] { "Cube", "Sphere", "Cylinder", "Cone", "Pyramide", "Plan" })
            Ajouter(s, n);
        Banc.Frames(2);
        ObjectManager om = s.objectManager;
        // Six imports give six objects tagged OBJET under lesObjets, and six tree rows.
        Assert.Equal(6, om.listeObjets.Count);
        Assert.All(om.listeObjets, g => { Assert.Equal("OBJET", g.tag); Assert.Same(s.lesObjets.transform, g.transform.parent); });
        Assert.Equal(6, s.treeViewObjets.Tree.Nodes.Count);
        // The cube, imported first, sits at y 0.5.
        Assert.Equal(0.5f, om.listeObjets[0].transform.position.y, 3);
        Assert.Equal(om.listeObjets, Selection(s));    // each import joins the selection
        Assert.StartsWith("salle.csd* |", ConfigManager.infosBarre.text);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void LimiteDemoRefuseAjoutEtDuplication()
    {
        Scene s = Banc.Demarrer();
        // Exactly nbObjet adds reach the cap without opening the demo window.
        for (int i = 0; i < SocketClient.Limit.nbObjet; i++) Ajouter(s, "Cube");
        Assert.False(s.objectManager.fenetreDemo.activeSelf);
        // One more add is refused: the count stays at the cap and the demo window opens.
        Ajouter(s, "Sphere");
        Assert.Equal(SocketClient.Limit.nbObjet, s.objectManager.listeObjets.Count);
        Assert.True(s.objectManager.fenetreDemo.activeSelf);
        s.objectManager.fenetreDemo.SetActive(false);
        // After the window is closed, Ctrl+D at the cap is refused the same way.
        Banc.Touche(KeyCode.D, KeyCode.LeftControl);
        Assert.Equal(SocketClient.Limit.nbObjet, s.objectManager.listeObjets.Count);
        Assert.True(s.objectManager.fenetreDemo.activeSelf);
        // lights have their own cap: a copy past it is refused by the patch
        for (int i = 0; i < SocketClient.Limit.nbProj; i++) Fixture(s, "Dimmer", "PAR " + i);
        // With nbProj lights, copying the last one leaves both the patch list and the object
        // manager's light count at the cap.
        Cliquer(s.patchManager.listeProjecteur.Last().gameObject);
        Banc.Touche(KeyCode.D, KeyCode.LeftControl);
        Assert.Equal(SocketClient.Limit.nbProj, s.patchManager.listeProjecteur.Count);
        Assert.Equal(SocketClient.Limit.nbProj, s.objectManager.getNbProj());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void SelectionnerCliquerCtrlRectangle()
    {
        Scene s = Banc.Demarrer();
        GameObject a = Ajouter(s, "Cube", -1), b = Ajouter(s, "Sphere", 1.5f, 2);
        // The layer is set before the click, so the panel shows it in the layer combo.
        a.GetComponent<GizmoSelect>().ModifierMyLayerStr("Decor");
        Cliquer(a);
        Assert.Equal(new[] { a }, Selection(s));
        ObjectManager om = s.objectManager;
        // Fields show two decimals, so x -1 reads "-1.00" and the height 0.5 reads "0.50".
        Assert.Equal("-1.00", om.positionX.text);
        Assert.Equal("0.50", om.positionY.text);
        Assert.Equal("1.00", om.scaleX.text);
        Assert.True(om.checkBoxSelect.isOn);
        Assert.Equal("Decor", om.comboLayerObj.captionText.text);
        Cliquer(b);
        Assert.Equal(new[] { b }, Selection(s));
        Assert.Equal("1.50", om.positionX.text);
        // Ctrl+click appends, keeping click order: b, then a.
        CliquerCtrl(a);
        Assert.Equal(new[] { b, a }, Selection(s));

        om.DeSelectionner();
        Assert.Empty(Selection(s));
        // a rectangle drawn from bottom-right to top-left around both objects
        Tirer(s, new Vector2(1900, 10), new Vector2(10, 1000));
        // Both objects are caught even though the drag runs against both screen axes.
        Assert.Equal(2, Selection(s).Count);
        om.DeSelectionner();
        // A small rectangle near the corner holds no object and leaves the selection empty.
        Tirer(s, new Vector2(10, 10), new Vector2(20, 20));
        Assert.Empty(Selection(s));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void DeplacerTournerRedimensionner()
    {
        Scene s = Banc.Demarrer();
        ObjectManager om = s.objectManager;
        GameObject a = Ajouter(s, "Cube");
        // A comma is read as the decimal point, so "2,5" moves the cube to x 2.5 while y keeps
        // 0.5.
        Banc.Saisir(om.positionX, "2,5");
        Banc.Saisir(om.positionZ, "-1");
        Banc.Proche(new Vector3(2.5f, 0.5f, -1f), a.transform.position);
        Banc.Saisir(om.rotationY, "90");
        Assert.Equal(90f, a.transform.eulerAngles.y, 2);
        // Scaling to 3 updates both localScale and the GizmoSelect size dimActuel.
        Banc.Saisir(om.scaleX, "3");
        Assert.Equal(3f, a.transform.localScale.x, 3);
        Assert.Equal(3f, a.GetComponent<GizmoSelect>().dimActuel.x, 3);
        // several picks: all take the first one's factor, each shows its own size
        GameObject b = Ajouter(s, "Cube", 2);
        Cliquer(a);
        CliquerCtrl(b);
        // a is at 3, so typing 6 is a factor of 2: a goes to 6, and b goes from 1 to 2.
        Banc.Saisir(om.scaleX, "6");
        Assert.Equal(2f, b.GetComponent<GizmoSelect>().dimActuel.x, 3);
        // proportional: the other two axes follow
        Cliquer(a);
        // With proportional mode on and a's scale at (6, 1, 1), typing 2 on y doubles all three
        // axes, giving (12, 2, 2).
        om.proportionScale();
        Banc.Saisir(om.scaleY, "2");
        Banc.Proche(new Vector3(12f, 2f, 2f), a.transform.localScale);
        Assert.Equal("12.00", om.scaleX.text);
        // the + button held: one step each time the hold passes speed; a typo left in the field is refused
        ButtonEvent plus = GameObject.Find("positionYPlus").GetComponent<ButtonEvent>();
        foreach (string texte in new[] { "abc", "0.5" })
        {
            // The held button reads the field: with "abc" the height stays 0.5, and with "0.5" it
            // ends at 2.5.
            om.positionY.text = texte;
            plus.OnPointerDown(null);
            // 30 frames pass with the button down, then 30 more after release, before the height
            // is read.
            Banc.Frames(30);
            plus.OnPointerUp(null);
            Banc.Frames(30);
            Assert.Equal(texte == "abc" ? 0.5f : 2.5f, a.transform.position.y, 3);
        }
        // After the steps the field is rewritten from the new height.
        Assert.Equal("2.50", om.positionY.text);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void SaisiesRefusees()
    {
        Scene s = Banc.Demarrer();
        ObjectManager om = s.objectManager;
        GameObject a = Ajouter(s, "Cube");
        // Size of the undo list before the bad entries; none of them may add a step.
        int pas = ActionManager.listeActions.Count;
        // An empty entry, a lone minus, "-0", a trailing point and letters are each tried on
        // position, rotation and scale.
        foreach (string t in new[] { "", "-", "-0", "1.", "abc" })
        {
            Banc.Saisir(om.positionX, t);
            Banc.Saisir(om.rotationX, t);
            Banc.Saisir(om.scaleX, t);
        }
        // The last entries set scale and height back to their start values, and the transform must
        // still match the import.
        Banc.Saisir(om.scaleX, "0.001");
        Banc.Saisir(om.scaleX, "1");
        Banc.Saisir(om.positionY, "0.5");
        Banc.Proche(new Vector3(0, 0.5f, 0), a.transform.position);
        Assert.Equal(Quaternion.identity, a.transform.rotation);
        Assert.Equal(Vector3.one, a.transform.localScale);
        Assert.Equal(pas, ActionManager.listeActions.Count);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void UniteEnPieds()
    {
        Scene s = Banc.Demarrer();
        // Feet are chosen before the new scene, so the fields below show feet.
        s.menuBar.toggleUniteMetre.isOn = false;
        s.menuBar.newScene();
        Banc.Frames(2);
        ObjectManager om = s.objectManager;
        GameObject a = Ajouter(s, "Cube", 0), b = Ajouter(s, "Cube", 3);
        Cliquer(a);
        // A 1 m scale shown in feet is 1 / 0.3048 = 3.28.
        Assert.Equal("3.28", om.scaleX.text);
        CliquerCtrl(b);
        // The typed value goes to both selected cubes: 10 ft is 3.048 m.
        Banc.Saisir(om.positionX, "10");
        Assert.Equal(3.048f, a.transform.position.x, 3);
        Assert.Equal(3.048f, b.transform.position.x, 3);
        Cliquer(a);
        // Reselecting a shows its stored x back in feet, as 10.00.
        Assert.Equal("10.00", om.positionX.text);
        // 6,56 ft, with a comma, gives 6.56 × 0.3048 = 1.9995, which is 2 m to two decimals.
        Banc.Saisir(om.scaleX, "6,56");
        Assert.Equal(2f, a.transform.localScale.x, 2);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void GrouperDegrouperDupliquerSupprimer()
    {
        Scene s = Banc.Demarrer();
        ObjectManager om = s.objectManager;
        GameObject a = Ajouter(s, "Cube", -1), b = Ajouter(s, "Sphere", 1);
        // one object alone is not grouped
        Cliquer(a);
        // Ctrl+G with one object leaves the list unchanged.
        Banc.Touche(KeyCode.G, KeyCode.LeftControl);
        Assert.Equal(new[] { a, b }, om.listeObjets);
        CliquerCtrl(b);
        Banc.Touche(KeyCode.G, KeyCode.LeftControl);
        // The group replaces both objects in listeObjets, is tagged GROUPE, parents both, sits at
        // x 0 between -1 and 1, and has one tree row.
        GameObject grp = om.listeObjets.Single();
        Assert.Equal("GROUPE", grp.tag);
        Assert.Same(grp.transform, a.transform.parent);
        Assert.Equal(0f, grp.transform.position.x, 3);
        Assert.Single(s.treeViewObjets.Tree.Nodes);
        // Clicking a member selects its group; Ctrl+G on a group ungroups it, returns the members
        // to lesObjets and deactivates the group.
        Cliquer(a);
        Assert.Equal(new[] { grp }, Selection(s));
        Banc.Touche(KeyCode.G, KeyCode.LeftControl);
        Assert.Equal(new[] { a, b }, om.listeObjets);
        Assert.Same(s.lesObjets.transform, a.transform.parent);
        Assert.False(grp.activeSelf);

        Cliquer(a);
        Banc.Touche(KeyCode.D, KeyCode.LeftControl);
        GameObject copie = om.listeObjets.Last();
        Assert.Equal(3, om.listeObjets.Count);
        // The copy comes after the originals, offset in x from a's -1, and becomes the only
        // selection.
        Assert.Equal(-1f + 1.44f, copie.transform.position.x, 3);
        Assert.Equal(new[] { copie }, Selection(s));
        Assert.Equal(3, s.treeViewObjets.Tree.Nodes.Count);
        // Delete leaves the copy inactive, removes its row and clears the selection.
        Banc.Touche(KeyCode.Delete);
        Assert.False(copie.activeSelf);
        Assert.Equal(new[] { a, b }, om.listeObjets);
        Assert.Equal(2, s.treeViewObjets.Tree.Nodes.Count);
        Assert.Empty(Selection(s));

        // lights: a copy goes through the patch, a delete hides it
        Projecteur p = Fixture(s, "Lyre", "Lyre 1");
        Cliquer(p.gameObject);
        // Copying a light adds a fixture of the same profile to the patch and a row to the light
        // tree.
        Banc.Touche(KeyCode.D, KeyCode.LeftControl);
        Assert.Equal(2, s.patchManager.listeProjecteur.Count);
        Projecteur p2 = s.patchManager.listeProjecteur[1];
        Assert.Equal("Lyre", p2.profile.nomProfile);
        Assert.Equal(2, s.treeViewLumieres.Tree.Nodes.Count);
        Cliquer(p2.gameObject);
        Banc.Touche(KeyCode.Delete);
        Assert.False(p2.gameObject.activeSelf);
        Assert.Single(s.treeViewLumieres.Tree.Nodes);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void AnnulerChaqueEtape()
    {
        Scene s = Banc.Demarrer();
        ObjectManager om = s.objectManager;
        GameObject a = Ajouter(s, "Cube", -1), b = Ajouter(s, "Sphere", 1);
        // move, rotate, scale, each undone by Ctrl+Z
        Cliquer(a);
        Banc.Saisir(om.positionX, "4");
        Banc.Saisir(om.rotationZ, "45");
        Banc.Saisir(om.scaleX, "2");
        // Undo runs in reverse order: scale first (dimActuel included), then rotation, then
        // position.
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Equal(1f, a.transform.localScale.x, 3);
        Assert.Equal(1f, a.GetComponent<GizmoSelect>().dimActuel.x, 3);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, a.transform.rotation), 2);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Equal(-1f, a.transform.position.x, 3);
        // group, ungroup
        Cliquer(a);
        CliquerCtrl(b);
        // Undoing the grouping puts both objects back under lesObjets.
        Banc.Touche(KeyCode.G, KeyCode.LeftControl);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Equal(new[] { a, b }, om.listeObjets);
        Assert.Same(s.lesObjets.transform, b.transform.parent);
        Cliquer(a);
        CliquerCtrl(b);
        Banc.Touche(KeyCode.G, KeyCode.LeftControl);
        Cliquer(a);
        // A group and then an ungroup: the first undo brings back the same group, and the second
        // ungroups it again.
        Banc.Touche(KeyCode.G, KeyCode.LeftControl);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        GameObject grp = om.listeObjets.Single();
        Assert.Same(grp.transform, a.transform.parent);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Equal(new[] { a, b }, om.listeObjets);
        // duplicate
        Cliquer(b);
        Banc.Touche(KeyCode.D, KeyCode.LeftControl);
        GameObject copie = om.listeObjets.Last();
        // Undoing a duplicate hides the copy and removes its row.
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.False(copie.activeSelf);
        Assert.Equal(new[] { a, b }, om.listeObjets);
        Assert.Equal(2, s.treeViewObjets.Tree.Nodes.Count);
        // delete, undone: the row comes back, and a new delete removes that row
        Cliquer(b);
        Banc.Touche(KeyCode.Delete);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.True(b.activeSelf);
        Assert.Equal(2, s.treeViewObjets.Tree.Nodes.Count);
        // This second delete must remove b's row, the one the undo brought back, leaving only a's
        // row.
        Cliquer(b);
        Banc.Touche(KeyCode.Delete);
        Assert.Equal(new[] { a }, s.treeViewObjets.Tree.Nodes.Select(n => n.Item.Target));
        // add: the step holds the selection the import leaves, here the new object alone
        om.DeSelectionner();
        GameObject c = Ajouter(s, "Cylinder", 3);
        // Undoing the add hides the cylinder and removes its row.
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.False(c.activeSelf);
        Assert.Equal(new[] { a }, om.listeObjets);
        Assert.Single(s.treeViewObjets.Tree.Nodes);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void DisposerEnLigneCercleMatrice()
    {
        Scene s = Banc.Demarrer();
        ObjectManager om = s.objectManager;
        GameObject[] c = { Ajouter(s, "Cube", 0), Ajouter(s, "Cube", 1), Ajouter(s, "Cube", 5) };
        ToutPrendre(s);
        // The line uses a spacing of 2: x values 0, 1 and 5 become 0.5, 2.5 and 4.5.
        om.PositionnerLigneH(2);
        Assert.Equal(new[] { 0.5f, 2.5f, 4.5f }, c.Select(g => g.transform.position.x));
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Equal(new[] { 0f, 1f, 5f }, c.Select(g => g.transform.position.x));

        ToutPrendre(s);
        // The cubes, whose x values average 2, go on a half circle of radius 3 around x 2: x 5,
        // then (2, -3) turned 90° about y, then x -1.
        om.PositionnerCercle2(3, 180);
        Banc.Proche(new Vector3(5, 0.5f, 0), c[0].transform.position);
        Banc.Proche(new Vector3(2, 0.5f, -3), c[1].transform.position);
        Banc.Proche(new Vector3(-1, 0.5f, 0), c[2].transform.position);
        Assert.Equal(90f, c[1].transform.eulerAngles.y, 2);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        // Two undos bring c[1] back to x 1 with no rotation.
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Banc.Proche(new Vector3(1, 0.5f, 0), c[1].transform.position);
        Assert.Equal(Quaternion.identity, c[1].transform.rotation);

        // a plain grid: 2 columns, the third object opens a second row
        Vector3[] avant = c.Select(g => g.transform.position).ToArray();
        ToutPrendre(s);
        // c[1] ends 1.5 to the right of c[0], while c[2] starts the next row under c[0], 2 lower
        // in y.
        om.positionnerMatrix(1.5f, 2, 2, 1);
        Assert.Equal(1.5f, c[1].transform.position.x - c[0].transform.position.x, 3);
        Assert.Equal(c[0].transform.position.x, c[2].transform.position.x, 3);
        Assert.Equal(-2f, c[2].transform.position.y - c[0].transform.position.y, 3);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);   // undone, each object is back in place
        Assert.Equal(avant, c.Select(g => g.transform.position));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void DisposerUneMatriceDuPatchEtAnnuler()
    {
        Scene s = Banc.Demarrer();
        var patch = new SceneManager.FichierPatch();
        // One matrix and four dimmers whose cells come from (i % 2, i / 2): 0 → (0,0), 1 → (1,0),
        // 2 → (0,1), 3 → (1,1).
        patch.matrices.Add(new tmpEcartMat(0, 1, 1, 2, 2));
        for (int i = 0; i < 4; i++)
            patch.fixtures.Add(new Fixture { name = "PAR " + i, nomProfile = "Dimmer", adresse = 1 + i, univers = 1, idMatrice = 0, indiceXmat = i % 2, indiceYmat = i / 2 });
        string cfx = System.IO.Path.Combine(s.dossierApp, "matrice.cfx");
        // The patch is written to a .cfx file and loaded back, so the fixtures come from the patch
        // loader.
        DmxTests.EcrirePatch(cfx, patch);
        s.sceneManager.chargerPatch(cfx);
        List<Projecteur> p = s.patchManager.listeProjecteur;
        Assert.Equal(4, p.Count);
        Vector3[] avant = { new Vector3(-1, 3, 0), new Vector3(1, 3, 0), new Vector3(-1, 2, 0), new Vector3(1, 2, 1) };
        for (int i = 0; i < 4; i++) p[i].transform.position = avant[i];
        Cliquer(p[3].gameObject);   // picked against the matrix's order
        for (int i = 2; i >= 0; i--) CliquerCtrl(p[i].gameObject);
        Assert.Equal(4, Selection(s).Count);
        // The fixtures land by matrix cell, not by pick order, 3 apart in x and 2 apart in y, with
        // p[0] at the mean of the four start positions, (0, 2.5, 0.25); the matrix keeps the new x
        // spacing.
        s.objectManager.positionnerMatrix(3, 2, 9, 9);
        Vector3 o = p[0].transform.position;
        Banc.Proche(new Vector3(0, 2.5f, 0.25f), o);
        Banc.Proche(o + new Vector3(3, 0, 0), p[1].transform.position);
        Banc.Proche(o + new Vector3(0, -2, 0), p[2].transform.position);
        Banc.Proche(o + new Vector3(3, -2, 0), p[3].transform.position);
        Assert.Equal(3f, s.objectManager.MatriceManager[0].interDistX);
        // One undo restores all four start positions.
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Equal(avant, p.Select(x => x.transform.position));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void DrapeauxParObjetEtDeScene()
    {
        Scene s = Banc.Demarrer();
        ObjectManager om = s.objectManager;
        GameObject a = Ajouter(s, "Cube");
        GizmoSelect gs = a.GetComponent<GizmoSelect>();
        // Unchecking lighting clears AffecterParLight on the selected cube.
        om.checkBoxEclairage.isOn = false;
        Assert.False(gs.AffecterParLight);
        // Wireframe moves the cube to LayerFilaire, and unchecking it moves the cube back to
        // LayerImport.
        om.checkBoxFilaire.isOn = true;
        Assert.True(gs.RenduFilaire);
        Assert.Equal(SceneBuilder.LayerFilaire, a.layer);
        om.checkBoxFilaire.isOn = false;
        Assert.Equal(SceneBuilder.LayerImport, a.layer);
        // Turning shadow casting off also turns off the MeshRenderer's shadows.
        om.changerCastShadow(false);
        Assert.False(gs.CastShadow);
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, a.GetComponent<MeshRenderer>().shadowCastingMode);

        Projecteur p = Fixture(s, "Lyre", "Lyre 1");
        Cliquer(p.gameObject);
        // The beam checkbox shows only for a light; unchecking it hides the cone.
        Assert.True(om.checkBoxBeam.gameObject.activeSelf);
        om.checkBoxBeam.isOn = false;
        Assert.False(p.GetComponent<GizmoSelect>().BeamVisible);
        Assert.False(p.cone.activeSelf);
        om.checkBoxLightableScene.isOn = false;
        Assert.False(p.GetComponent<GizmoSelect>().AffecterParLight);

        // scene-wide "selectable" off: the selection can no longer be picked
        CliquerCtrl(a);
        // The scene checkbox acts on every selected object, the cube and the light alike.
        om.checkBoxSelectScene.isOn = false;
        Assert.False(gs.Selectionnable);
        Assert.False(p.GetComponent<GizmoSelect>().Selectionnable);
        om.DeSelectionner();
        // After that, neither a click nor a full-screen rectangle picks anything.
        Cliquer(a);
        ToutPrendre(s);
        Assert.Empty(Selection(s));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void CouleurDesMateriauxParLeSelecteur()
    {
        Scene s = Banc.Demarrer();
        ObjectManager om = s.objectManager;
        GameObject a = Ajouter(s, "Cube", -1), b = Ajouter(s, "Cube", 1);
        Cliquer(a);
        CliquerCtrl(b);
        // The two cubes share a single swatch, placed under panelMateriaux.
        MaterialInfos2 pastille = Assert.Single(om.listeForMat2);
        Assert.Same(om.panelMateriaux.transform, pastille.transform.parent);
        // Clicking the swatch opens the picker, and a picker change then recolours both cubes and
        // the swatch.
        pastille.OnPointerClick(new PointerEventData(s.eventSystem));
        Assert.True(s.colorPicker.activeSelf);
        s.picker.onValueChanged.Invoke(Color.red);
        Assert.Equal(Color.red, a.GetComponent<MeshRenderer>().sharedMaterial.color);
        Assert.Equal(Color.red, b.GetComponent<MeshRenderer>().sharedMaterial.color);
        Assert.Equal(Color.red, pastille.image.color);
        // a new selection rebuilds the swatches: the old one no longer listens to the picker
        Cliquer(a);
        // Blue after the reselection, with no swatch clicked, leaves a red.
        s.picker.onValueChanged.Invoke(Color.blue);
        Assert.Equal(Color.red, a.GetComponent<MeshRenderer>().sharedMaterial.color);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void TournerLesSousPartiesDuneFixture()
    {
        Scene s = Banc.Demarrer();
        ObjectManager om = s.objectManager;
        Projecteur p = Fixture(s, "Dimmer", "PAR 1");
        // The Dimmer profile gives one sub-part, so only the single-axis panel shows and
        // panelAdecaler moves 30 to the right.
        SousObjet etrier = Assert.Single(p.listeSousObjet);
        Cliquer(p.gameObject);
        Assert.True(om.panel1x.activeSelf);
        Assert.False(om.panel2x.activeSelf);
        Banc.Proche(new Vector3(30, 0, 0), om.panelAdecaler.anchoredPosition3D);
        // The slider reads 90 above the angle: 135 gives 45°, and typing 0 sets the slider to 90
        // with no rotation.
        om.sliderRotX1.value = 135;
        Assert.Equal(45f, etrier.transform.localEulerAngles.x, 2);
        Assert.Equal("45", om.inputRotX1.text);
        Banc.Saisir(om.inputRotX1, "0");
        Assert.Equal(90f, om.sliderRotX1.value);
        Assert.Equal(0f, etrier.angle);
        Assert.Equal(Quaternion.identity, etrier.transform.localRotation);
        // A negative angle is kept as typed, -30.
        Banc.Saisir(om.inputRotX1, "-30");
        Assert.Equal(-30f, etrier.angle);
        // an object without sub-parts hides both sub-panels
        Cliquer(Ajouter(s, "Cube"));
        // Selecting a cube, which has no sub-parts, hides both panels and returns the offset to
        // zero.
        Assert.False(om.panel1x.activeSelf);
        Assert.Equal(Vector3.zero, om.panelAdecaler.anchoredPosition3D);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
