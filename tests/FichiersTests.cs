/*
 * These tests check how scenes and patches are saved and reloaded, the prompts that guard New and
 * Quit, the 3D.ini settings file, the status bar and the display options. Each test starts its own
 * scene with Banc.Demarrer. It then drives buttons, inputs and frames the way a user would, and
 * checks the files written to the app folder and the state that comes back. Statics such as
 * ConfigManager.qualite, showAdresse, patchAuto and the current language outlive a single test, so
 * the test that changes them puts them back. Every test ends by asserting
 * EngineLoop.ExceptionCount is zero, so an exception raised during a frame fails the test even
 * when every other assert passes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene and patch files, settings file, quit guard, status bar.</summary>
public class FichiersTests
{
    [Fact]
    public void InviteSeulementSiNecessaire()
    {
        Scene s = Banc.Demarrer();
        s.menuBar.AfficherNouvelleScene();   // nothing to save: straight to the new-scene panel
        Assert.False(s.confirmation.gameObject.activeSelf);
        Assert.True(s.menuBar.panelNouvelScene.activeSelf);
        s.menuBar.panelNouvelScene.SetActive(false);

        // Importing a cube leaves the scene with unsaved changes, so the next New has to ask
        // before doing anything.
        GameObject a = Banc.Importer(s, "Cube");
        s.menuBar.AfficherNouvelleScene();
        Banc.Cliquer(s.confirmation, "Annuler");   // Cancel: nothing done, nothing pending, the prompt closes
        Assert.False(s.confirmation.gameObject.activeSelf);
        // After Cancel, actionNext must be back to _None. Otherwise the later Save would still run
        // the cancelled New.
        Assert.Equal(SceneManager.ActionSuivante._None, s.sceneManager.actionNext);
        Assert.False(s.menuBar.panelNouvelScene.activeSelf);
        Assert.Equal(new[] { a }, s.objectManager.listeObjets);

        // quitterViaSoft makes Quit the pending action. The Save button then opens the save panel
        // instead of quitting straight away.
        s.config.quitterViaSoft();            // Quit after the cancelled New
        Banc.Cliquer(s.confirmation, "Sauvegarder");   // Save with an empty name: refused, the save panel stays
        // A name made only of blanks counts as no name. The panel stays open, no .csd file is
        // written and dejaSauvegarderScene stays false.
        Banc.Saisir(s.dialogueFichier.nomFichier, "  ");
        Banc.Cliquer(s.dialogueFichier, "Valider");
        Assert.True(s.dialogueFichier.gameObject.activeSelf);
        Assert.Empty(Directory.GetFiles(s.dossierApp, "*.csd"));
        Assert.False(ConfigManager.dejaSauvegarderScene);
        Banc.Saisir(s.dialogueFichier.nomFichier, "q");
        // Once the save succeeds, only the pending Quit runs. QuitRequested becomes true and the
        // new-scene panel stays hidden.
        Banc.Cliquer(s.dialogueFichier, "Valider");   // saved, then quits: the cancelled New is not run
        Assert.True(EngineLoop.QuitRequested);
        Assert.False(s.menuBar.panelNouvelScene.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void NouvelleSceneApresNePasSauvegarder()
    {
        Scene s = Banc.Demarrer();
        GameObject a = Banc.Importer(s, "Cube");
        s.menuBar.AfficherNouvelleScene();   // unsaved changes: the prompt first
        Assert.True(s.confirmation.gameObject.activeSelf);
        Assert.False(s.menuBar.panelNouvelScene.activeSelf);
        Assert.Equal(SceneManager.ActionSuivante._Nouveau, s.sceneManager.actionNext);

        Banc.Cliquer(s.confirmation, "NePasSauvegarder");   // Don't save: the prompt closes, the new-scene panel opens
        Assert.True(s.menuBar.panelNouvelScene.activeSelf && !s.confirmation.gameObject.activeSelf);
        Assert.Equal(SceneManager.ActionSuivante._None, s.sceneManager.actionNext);

        // newScene reads both choices: the toggle turned off selects feet, and interieur set to
        // false selects an outdoor scene.
        s.menuBar.toggleUniteMetre.isOn = false;   // feet, outdoor
        s.sceneManager.interieur = false;
        s.menuBar.newScene();
        // Destroy takes effect at the end of a frame. After this frame, Unity's bool conversion
        // makes the destroyed cube a false value.
        Banc.Frames(1);
        Assert.False(s.menuBar.panelNouvelScene.activeSelf);
        Assert.Empty(s.objectManager.listeObjets);
        Assert.False(a);
        Assert.Empty(s.trussManager.Structure);
        Assert.Equal(ConvertisseurManager.TypeUnitee._Pieds, ConvertisseurManager.unitee);
        Assert.False(s.reglage.interieurEnv);
        // An outdoor scene shows the ground plan and opens the environment panel along with its
        // button.
        Assert.True(s.plan.activeSelf);
        Assert.True(s.reglage.gameObject.activeSelf);   // the environment panel
        Assert.True(s.sceneManager.gaoImageButtonEnv.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void SauverPuisRouvrirLaScene()
    {
        Scene s = Banc.Demarrer();
        ReglageScene r = s.reglage;
        // The width 12 typed here comes back after reopening as the environment's X scale.
        Banc.Saisir(r.inputX, "12");
        // Index 1 points the picker at the floor, so the picker's onValueChanged recolours the
        // floor.
        r.afficherColorPicker(1);
        s.picker.onValueChanged.Invoke(new Color(1, 0, 0, 1));   // floor red
        // A U repeat of 3 is checked after reopening as a texture scale of (3, 1).
        Banc.Saisir(r.infosSol.inputU, "3");
        // Apply is needed so the green pixel reaches the texture that gets saved. The reload
        // checks pixel (0, 0).
        var tex = new Texture2D(2, 2);
        tex.SetPixel(0, 0, Color.green);
        tex.Apply();
        r.changeTextureSol(tex);

        GameObject a = Banc.Importer(s, "Cube"), b = Banc.Importer(s, "Sphere"), c = Banc.Importer(s, "Cylinder");
        c.transform.position = new Vector3(2, 1, 3);
        c.transform.rotation = Quaternion.Euler(0, 45, 0);
        c.transform.localScale = new Vector3(1, 2, 1);
        c.GetComponent<Renderer>().material.color = Color.blue;
        // The cylinder is made unselectable, and the reload must keep it so (Selectionnable
        // false).
        c.GetComponent<GizmoSelect>().changeSelection(false);
        string cfx = Path.Combine(s.dossierApp, "test.cfx");
        // The lyre goes to address 10 in universe 1 and the dimmer to address 1. The patch is
        // written to test.cfx, which is reloaded further down.
        var p = DmxTests.Patcher(s, DmxTests.Fx("Lyre", 10, 1), DmxTests.Fx("Dimmer", 1));
        Projecteur lyre = p[0];
        lyre.transform.position = new Vector3(1, 3, 0);
        TreeViewManager tl = s.treeViewLumieres;
        s.windowManager.afficherFenetre(false);
        foreach (var (q, nom) in new[] { (lyre, "Douche 1"), (p[1], "Douche 2") })   // renamed in the tree
        {
            // Each fixture's row is selected in the lights tree before renommer, because renommer
            // acts on the selected row.
            tl.Tree.Select(ArbreTests.Ligne(tl, q.gameObject));
            tl.renommer(nom);
        }
        // The dimmer's row is the one selected last, so the gel goes on the dimmer. Its colour is
        // kept in gel to compare after the reload.
        s.windowManager.ModifierGelatine(Color.red);   // the dimmer's gel
        Color gel = p[1].GetComponent<Dimmer>().couleur;
        // Select starts a new selection and Select2 adds to it. Grouper then puts cube, sphere and
        // dimmer, in that order, into Groupe1.
        a.GetComponent<GizmoSelect>().Select();
        b.GetComponent<GizmoSelect>().Select2();   // Ctrl+click
        p[1].GetComponent<GizmoSelect>().Select2();
        s.objectManager.Grouper();   // a group that holds a fixture
        // Tool 1 drops a comment where the pointer goes down. Tool 0 draws a dimension from the
        // pointer-down point to the drag point, and its panel position is kept in cot.
        s.outils.activerOutils(1);
        s.outils.OnPointerDown(Banc.Pointeur(900, 500));
        s.outils.listeCommentaire[0].inputTexte.text = "scène";
        s.outils.activerOutils(0);
        s.outils.OnPointerDown(Banc.Pointeur(900, 500));
        s.outils.OnDrag(Banc.Pointeur(1100, 510));
        Vector3 cot = s.outils.listeCotation[0].panelCot.position;
        // This marks the scene as modified, so the New below asks before going on.
        ConfigManager.modifierScene();

        // Save from the new-scene prompt: the unnamed scene takes its name from the save panel
        s.menuBar.AfficherNouvelleScene();
        Banc.Cliquer(s.confirmation, "Sauvegarder");
        Assert.True(s.dialogueFichier.gameObject.activeSelf);
        Banc.Saisir(s.dialogueFichier.nomFichier, "essai");
        Banc.Cliquer(s.dialogueFichier, "Valider");
        // Both paths go through GetFullPath, so the comparison does not depend on separators or
        // relative segments.
        string csd = Path.GetFullPath(Path.Combine(s.dossierApp, "essai.csd"));
        Assert.True(File.Exists(csd));
        Assert.Equal(csd, Path.GetFullPath(s.sceneManager.nomScene));
        Assert.False(s.confirmation.gameObject.activeSelf);
        Assert.True(s.menuBar.panelNouvelScene.activeSelf);
        Assert.True(ConfigManager.dejaSauvegarderScene);
        // The scene is cleared before reopening. Anything found afterwards must therefore come
        // from the files.
        s.menuBar.newScene();

        // The scene is loaded first and its patch second, which is the order the checks below rely
        // on.
        s.sceneManager.chargementScene(csd);
        s.sceneManager.chargerPatch(cfx);
        Banc.Frames(1);
        Assert.Equal(12f, r.gaoEnv.transform.localScale.x);
        Assert.Equal(new Color(1, 0, 0, 0), r.sol.color);   // opaque is stored with alpha 0
        Assert.Equal(new Vector2(3, 1), r.sol.mainTextureScale);
        Assert.Equal(Color.green, ((Texture2D)r.sol.mainTexture).GetPixel(0, 0));
        var objets = s.objectManager.listeObjets;
        // The group holds the cube, the sphere and the dimmer, so the top level lists only the
        // cylinder, the group and the lyre.
        Assert.Equal(new[] { "Cylinder(Clone)", "Groupe1", "Lyre10" }, objets.Select(g => g.name));
        GameObject c2 = objets[0];
        Assert.Equal(new Vector3(2, 1, 3), c2.transform.position);
        // The rotation is compared to 3 decimals because the round trip through a quaternion
        // leaves float error.
        Assert.Equal(45f, c2.transform.eulerAngles.y, 3);
        Assert.Equal(new Vector3(1, 2, 1), c2.transform.localScale);
        Assert.Equal(Color.blue, c2.GetComponent<Renderer>().material.color);
        Assert.False(c2.GetComponent<GizmoSelect>().Selectionnable);
        Assert.Equal(new[] { "Cube(Clone)", "Sphere(Clone)", "Dimmer1" },
            objets[1].GetComponent<GroupeManager>().listeFils.Select(g => g.name));
        // Douche 2 sits inside Groupe1, so it has no top-level row of its own.
        Assert.Equal(new[] { "Douche 1", "Groupe1" }, tl.Tree.Nodes.Select(n => n.Item.Name));   // the old scene's rows are gone
        Assert.Equal(new[] { "Douche 1", "Douche 2" }, s.patchManager.listeProjecteur.Select(q => q.nomProj));
        Assert.Equal(gel, s.patchManager.listeProjecteur[1].GetComponent<Dimmer>().couleur);
        Projecteur l2 = s.patchManager.listeProjecteur[0];
        Assert.Equal((10, 1, "Lyre"), (l2.adresseDmxDepart, l2.univers, l2.profile.nomProfile));
        Assert.Equal(new Vector3(1, 3, 0), l2.transform.position);
        Assert.Equal("scène", s.outils.listeCommentaire.Single().inputTexte.text);
        Assert.Equal(cot, s.outils.listeCotation.Single().panelCot.position);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ChargerUnPatch()
    {
        Scene s = Banc.Demarrer();
        // Leaving out the universe gives universe 0, as the ("Dimmer", 0, 0) entry shows.
        var p = DmxTests.Patcher(s, DmxTests.Fx("Lyre", 10, 1), DmxTests.Fx("Dimmer", 0), DmxTests.Fx("Laser", 100, 2));
        Assert.Equal(new[] { ("Lyre", 10, 1), ("Dimmer", 0, 0), ("Laser", 100, 2) },
            p.Select(x => (x.profile.nomProfile, x.adresseDmxDepart, x.univers)));
        Assert.All(p, x => Assert.Contains(x.gameObject, s.objectManager.listeObjets));
        // The bar reads the scene name, then " | ", then the patch file name. The scene has no
        // name yet, so the text starts at the separator.
        Assert.Equal(" | test.cfx", ConfigManager.infosBarre.text);

        // Each fixture of the first patch is destroyed, which Unity's bool conversion turns into
        // false.
        DmxTests.Patcher(s, DmxTests.Fx("Dimmer", 5));   // a second patch replaces the first
        Assert.Equal(new[] { 5 }, s.patchManager.listeProjecteur.Select(x => x.adresseDmxDepart));
        Assert.All(p, x => Assert.False(x));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    static string Ini(string app) => Path.Combine(app, "3D.ini");

    /// <summary>
    /// Each line is split at its first colon, so a value may itself contain colons, as a drive path
    /// does. A key that appears twice would make ToDictionary throw.
    /// </summary>
    static System.Collections.Generic.Dictionary<string, string> LireIni(string app) =>
        File.ReadAllLines(Ini(app)).ToDictionary(l => l.Substring(0, l.IndexOf(':')), l => l.Substring(l.IndexOf(':') + 1));

    /// <summary>
    /// Colours are four channels joined by '|'. An empty saveName or patchName means there is no
    /// last scene or patch to reopen.
    /// </summary>
    const string Reglages = "qualite:2\nlangue:1\nresolutionX:1280\nresolutionY:720\ntransparence:True\nsaveName:\npatchName:\n" +
        "color0:1|0.5|0|1\ncolor1:0|0|1|1\ncolor2:0|0|1|1\ncolor3:0|0|1|1\ncolor4:0|0|1|1\ngizmo:False\nfleche:False\nbarreEtat:False\n" +
        "verrous:False\nbeam:False\n";

    [Fact]
    public void FichierDeReglages()
    {
        // CopieApp gives this test its own folder, so the 3D.ini written here does not reach other
        // tests.
        string app = Banc.CopieApp();
        // a last scene that is gone: an empty scene, without the default scene's lock toggle
        File.WriteAllText(Ini(app), Reglages.Replace("saveName:", "saveName:" + app + "/parti.csd") + "epingle:False\nshowAdresse:False\npatchAuto:False\nHD:True\nShadow:False\nposX:100\nposY:50\n");
        // The statics this test changes are kept here and put back at the end.
        int langue = LangueManager.current, qualite = ConfigManager.qualite;
        Scene s = Banc.Demarrer(app);
        ConfigManager c = s.config;
        Assert.True(c.ini3D);
        Assert.Equal(2, ConfigManager.qualite);
        Assert.Equal(2f, c.sliderQualite.value);
        // langue:1 selects _Anglais.
        Assert.Equal(LangueManager.TypeLangue._Anglais, s.langueManager.currentLangue);
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        Assert.True(c.transparence.isOn);
        Assert.Equal(new Color(1, 0.5f, 0, 1), c.imageColor[0].color);
        Assert.False(s.sceneManager.gaoImageGizmo.activeSelf);
        Assert.False(s.menuBar.gaoImageFlecheCam1.activeSelf);
        Assert.False(c.barreEtat.activeSelf);
        Assert.False(s.menuBar.VerrousBarre);
        Assert.False(ModeManager.bShowBeam);
        Assert.False(s.menuBar.bWindowTop);
        Assert.False(ConfigManager.showAdresse);
        Assert.False(s.modeManager.patchAutoToggle.isOn);
        Assert.True(c.toggleHD.isOn);
        Assert.False(c.toggleOmbre.isOn);

        // Nothing is unsaved, so the quit goes through at once and writes 3D.ini.
        Application.Quit();   // written back at quit
        var ini = LireIni(app);
        // Every setting must be written back unchanged. saveName is skipped because its written
        // value is not checked.
        foreach (string l in (Reglages + "HD:True\nShadow:False\nposX:100\nposY:50").Split('\n').Where(l => l != "saveName:"))
            Assert.Equal(l, l.Split(':')[0] + ":" + ini[l.Split(':')[0]]);
        Assert.Equal(0, EngineLoop.ExceptionCount);
        s.langueManager.ChangeLangue(s.langueManager.getType(langue));   // statics back for the other tests
        ConfigManager.showAdresse = ConfigManager.patchAuto = true;
        ConfigManager.qualite = qualite;
    }

    [Fact]
    public void ReglagesManquantsPrennentLeurDefaut()
    {
        string app = Banc.CopieApp();
        // This file has none of epingle, showAdresse, patchAuto, HD or Shadow. Each missing key
        // must get its default in infoGlobal.
        File.WriteAllText(Ini(app), Reglages.Replace("langue:1", "langue:0"));
        Scene s = Banc.Demarrer(app);
        Assert.Equal("True", ConfigManager.infoGlobal["epingle"]);
        Assert.Equal("True", ConfigManager.infoGlobal["showAdresse"]);
        Assert.Equal("True", ConfigManager.infoGlobal["patchAuto"]);
        // Unlike the others, HD takes the toggle's current state as its default.
        Assert.Equal(s.config.toggleHD.isOn.ToString(), ConfigManager.infoGlobal["HD"]);
        Assert.Equal("True", ConfigManager.infoGlobal["Shadow"]);
        Assert.True(s.config.toggleOmbre.isOn);
        // On quit, the default value of Shadow is written into the file.
        Application.Quit();
        Assert.Equal("True", LireIni(app)["Shadow"]);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void DerniereSceneAbimee()
    {
        string app = Banc.CopieApp();
        File.WriteAllText(Ini(app), Reglages.Replace("saveName:", "saveName:" + app + "/parti.csd").Replace("patchName:", "patchName:" + app + "/parti.cfx"));
        // The XML here is cut off, so the scene can't be read while its patch file stays valid.
        File.WriteAllText(Path.Combine(app, "parti.csd"), "<Scene><objets>");   // a damaged scene, then its patch of two dimmers
        var patch = new SceneManager.FichierPatch();
        patch.fixtures.AddRange(new[] { DmxTests.Fx("Dimmer", 1), DmxTests.Fx("Dimmer", 2) });
        DmxTests.EcrirePatch(Path.Combine(app, "parti.cfx"), patch);
        // Console output is captured so the warning for the unreadable scene can be checked.
        var sortie = new StringWriter();
        var avant = System.Console.Out;
        System.Console.SetOut(sortie);
        Scene s = Banc.Demarrer(app);   // reported, an empty scene, the patch reopened, nothing thrown
        System.Console.SetOut(avant);
        Assert.Contains("Warning: Scène illisible : " + app + "/parti.csd", sortie.ToString());
        Assert.Equal(new[] { "Dimmer1", "Dimmer2" }, s.patchManager.listeProjecteur.Select(p => p.nomProj));
        // The two objects are the two dimmers from the patch.
        Assert.Equal(2, s.objectManager.listeObjets.Count);
        // When the scene can't be read, the program falls back to an indoor scene.
        Assert.True(s.reglage.interieurEnv);
        Assert.Equal(" | parti.cfx", ConfigManager.infosBarre.text);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void QuitterAttendLaConfirmation()
    {
        string app = Banc.CopieApp();
        Scene s = Banc.Demarrer(app);
        // A DmxTests.Console stands in for the other end of the DMX link. Two frames after
        // Accepter, the client reports the link as up.
        var console = new DmxTests.Console(s);
        s.socketClient.StartInfoDmx();
        console.Accepter();
        Banc.Frames(2);
        Assert.True(s.socketClient.IPLogiciel);
        Banc.Importer(s, "Cube");
        Application.Quit();   // unsaved: the quit is cancelled and the confirmation opens
        Assert.False(EngineLoop.QuitRequested);
        Assert.True(s.confirmation.gameObject.activeSelf);
        Assert.Equal(SceneManager.ActionSuivante._Quitter, s.sceneManager.actionNext);
        Banc.Cliquer(s.confirmation, "Annuler");
        Assert.Equal(SceneManager.ActionSuivante._None, s.sceneManager.actionNext);
        Assert.False(s.confirmation.gameObject.activeSelf);
        Banc.Frames(2);
        Assert.False(EngineLoop.QuitRequested);
        // Settings are written only once a quit is confirmed, so the cancelled quit leaves no
        // 3D.ini.
        Assert.False(File.Exists(Ini(app)));

        Application.Quit();
        Banc.Cliquer(s.confirmation, "QuitterAnnuler");   // the quit prompt's Cancel: it closes, the program stays
        Assert.False(s.confirmation.gameObject.activeSelf || EngineLoop.QuitRequested);
        Application.Quit();
        // QuitterOK is the only path in this test that closes the link and writes the file.
        Banc.Cliquer(s.confirmation, "QuitterOK");   // OK: DMX link closed, settings written, program quits
        Assert.True(EngineLoop.QuitRequested);
        Assert.False(s.socketClient.IPLogiciel);
        Assert.True(File.Exists(Ini(app)));
        // The test console's listener is stopped so it does not stay open after the test.
        console.ecoute.Stop();
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void BarreDEtatEtSesEtoiles()
    {
        Scene s = Banc.Demarrer();
        GameObject cube = Banc.Importer(s, "Cube");
        // Saving under a name gives the bar "barre.csd". A star later marks each part that has
        // unsaved changes.
        s.sceneManager.sauverScene(Path.Combine(s.dossierApp, "barre.csd"));
        Projecteur lyre = DmxTests.Patcher(s, DmxTests.Fx("Lyre", 10, 1))[0];
        Text barre = ConfigManager.infosBarre;
        Assert.Equal("barre.csd | test.cfx", barre.text);
        cube.GetComponent<GizmoSelect>().Select();
        Banc.Saisir(s.objectManager.rotationY, "30");   // an object turned: the scene is unsaved
        Assert.Equal("barre.csd* | test.cfx", barre.text);
        lyre.GetComponent<GizmoSelect>().Select();
        Banc.Saisir(s.objectManager.rotationY, "90");   // a fixture turned: the patch too
        Assert.Equal("barre.csd* | test.cfx*", barre.text);
        Assert.False(ConfigManager.dejaSauvegarderPatch);
        // The scene already has a name, so Save writes without the dialog and clears both stars.
        s.sceneManager.choixSauvegarder();              // Save, the scene has a name
        Assert.Equal("barre.csd | test.cfx", barre.text);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void SceneQuiPorteSonPatch()
    {
        Scene s = Banc.Demarrer();
        DmxTests.Patcher(s, DmxTests.Fx("Lyre", 10, 1), DmxTests.Fx("Dimmer", 3));
        s.patchManager.listeProjecteur[1].transform.position = new Vector3(0, 4, 1);
        // With SceneWithPatch set, sauverScene stores the fixtures inside the .csd.
        s.sceneManager.SceneWithPatch = true;
        string csd = Path.Combine(s.dossierApp, "avecpatch.csd");
        s.sceneManager.sauverScene(csd);
        // An empty path empties the patch, so the fixtures checked below can only come from the
        // scene file.
        s.sceneManager.chargerPatch("");
        Assert.Empty(s.patchManager.listeProjecteur);

        s.sceneManager.chargementScene(csd);   // the fixtures come back with the scene alone
        Assert.True(s.sceneManager.SceneWithPatch);
        Assert.Equal(new[] { (10, 1), (3, 0) }, s.patchManager.listeProjecteur.Select(p => (p.adresseDmxDepart, p.univers)));
        Assert.Equal(new Vector3(0, 4, 1), s.patchManager.listeProjecteur[1].transform.position);
        Assert.Equal("avecpatch.csd* |", ConfigManager.infosBarre.text);   // the start clears the star after loading
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void OptionsDAffichage()
    {
        Scene s = Banc.Demarrer();
        Projecteur p = DmxTests.Patcher(s, DmxTests.Fx("Lyre", 10, 1))[0];
        ConfigManager c = s.config;
        int largeur = Screen.width;
        // ModePleinEcran toggles the mode. The second call goes back to a window of the same width
        // and shows fenetreTexture again.
        c.ModePleinEcran();
        Assert.True(Screen.fullScreen);
        Assert.Equal(ConfigManager.TypeFenetre._Fullscreen, ConfigManager.typefenetre);
        Assert.False(c.fenetreTexture.activeSelf);
        c.ModePleinEcran();
        Assert.False(Screen.fullScreen);
        Assert.Equal(largeur, Screen.width);
        Assert.True(c.fenetreTexture.activeSelf);

        // Each level maps to its own label and shadow setting. Only level 1 turns the fixture's
        // shadows off.
        foreach (var (niveau, message, ombre) in new[] { (5, "Haute définition", true), (1, "Normal", false), (3, "Ombre activée", true),
            (2, "Ombre Off", true) })
        {
            c.sliderQualite.value = niveau;
            Assert.Equal(niveau, ConfigManager.qualite);
            Assert.Equal(message, c.TexteQualite.text);
            Assert.Equal(ombre, p.mLight.shadows != LightShadows.None);
        }
        c.toggleOmbre.isOn = false;
        Assert.Equal(LightShadows.None, p.mLight.shadows);
        Assert.False(ConfigManager.shadows);
        c.transparence.isOn = true;
        // Turning transparency on gives every background an alpha of 0.3. Turning it off puts them
        // back to 1.
        Assert.All(c.listeBackground, i => Assert.Equal(0.3f, i.color.a));
        c.transparence.isOn = false;
        Assert.All(c.listeBackground, i => Assert.Equal(1f, i.color.a));
        c.toggleBarreEtat.isOn = false;
        Assert.False(c.barreEtat.activeSelf);
        RectTransform mode = s.modeManager.GetComponent<RectTransform>();
        float y = mode.anchoredPosition.y;
        c.toggleBarreEtat.isOn = true;
        Assert.True(c.barreEtat.activeSelf);
        Assert.Equal(y + 25, mode.anchoredPosition.y);   // the bottom panels rise above the bar

        c.afficherSliderQualite(true);
        Assert.True(c.panelForQualite.activeSelf);
        c.afficherSliderQualite(false);   // no quality choice: level 1, shadows and HD off and locked
        Assert.False(c.panelForQualite.activeSelf);
        Assert.Equal(1, ConfigManager.qualite);
        Assert.False(c.toggleOmbre.isOn || c.toggleHD.isOn || c.toggleOmbre.interactable || c.toggleHD.interactable);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void SceneExterieureEnPieds()
    {
        Scene s = Banc.Demarrer();
        s.menuBar.toggleUniteMetre.isOn = false;
        s.sceneManager.interieur = false;
        s.menuBar.newScene();
        // 100 is typed in feet. After the reload the field shows it with two decimals and the plan
        // keeps the same scale.
        Banc.Saisir(s.reglage.inputX, "100");
        Vector3 taille = s.plan.transform.localScale;
        string csd = Path.Combine(s.dossierApp, "dehors.csd");
        s.sceneManager.sauverScene(csd);
        s.menuBar.toggleUniteMetre.isOn = true;
        s.sceneManager.interieur = true;
        s.menuBar.newScene();

        s.sceneManager.chargementScene(csd);   // outdoor and in feet again, same ground
        Assert.False(s.reglage.interieurEnv);
        Assert.True(s.plan.activeSelf);
        Assert.Equal(ConvertisseurManager.TypeUnitee._Pieds, ConvertisseurManager.unitee);
        Assert.Equal(taille, s.plan.transform.localScale);
        Assert.Equal("100.00", s.reglage.inputX.text);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
