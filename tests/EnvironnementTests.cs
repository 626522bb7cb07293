/*
 * Exercises ReglageScene through the same fields, toggles, sliders, import dialog and colour
 * picker a user works with, then checks materials, transforms and the undo list
 * ActionManager.listeActions. Png writes a real image into the app copy, so texture import reads
 * an actual file. Tests that feed bad input record the action count first and compare afterwards,
 * so rejected input must record nothing. Undo is driven with Ctrl+Z through Banc.Touche, and
 * records come back in reverse order. Each test ends by checking that the engine loop raised no
 * exceptions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The environment (room or ground): surfaces, size, textures, tiling, colours, the grid, undo.</summary>
public class EnvironnementTests
{
    /// <summary>The image file a user would pick: a 4x2 red PNG.</summary>
    static string Png(Scene s)
    {
        var t = new Texture2D(4, 2);
        // SetPixels needs exactly width × height colours, so the array holds 8 for the 4 × 2
        // texture.
        t.SetPixels(Enumerable.Repeat(Color.red, 8).ToArray());
        string f = Path.Combine(s.dossierApp, "brique.png");
        File.WriteAllBytes(f, t.EncodeToPNG());
        return f;
    }

    [Fact]
    public void BasculerExterieurPuisInterieurReinitialiseLesSurfaces()
    {
        Scene s = Banc.Demarrer();
        ReglageScene r = s.reglage;
        // A non-default tiling and a texture are set first, so the switch to outdoor can be seen
        // resetting them.
        r.UVSol.value = 4;
        r.sol.mainTexture = new Texture2D(2, 2);

        r.toggleExterieur.isOn = true;   // the user picks outdoor
        Assert.False(s.cube.activeSelf);
        Assert.True(s.plan.activeSelf);
        Assert.Same(s.plan, r.gaoEnv);
        Assert.True(r.toggleExterieur.isOn);
        Assert.False(r.toggleInterieur.isOn);
        Assert.True(r.infosSol.gameObject.activeSelf);
        Assert.False(r.infosPlafond.gameObject.activeSelf);
        Assert.True(r.skybox.enabled);
        Assert.Equal(new Vector3(50, 10, 50), r.dimension);
        Assert.Equal("50.00", r.inputX.text);
        Assert.Null(r.sol.mainTexture);
        Assert.Equal("Diffuse", r.sol.shader.name);
        Assert.Equal(new Vector2(1, 1), r.sol.mainTextureScale);
        Assert.Equal(new Color(0.33f, 0.33f, 0.33f, 0), r.sol.color);
        string csd = Path.Combine(s.dossierApp, "dehors.csd");
        // Saving and reloading checks that the outdoor choice survives the round trip.
        s.sceneManager.sauverScene(csd);
        s.sceneManager.chargementScene(csd);   // saved outdoor, reopened outdoor
        Assert.True(s.plan.activeSelf && !s.cube.activeSelf && r.toggleExterieur.isOn);

        r.toggleInterieur.isOn = true;
        Assert.True(s.cube.activeSelf);
        Assert.False(s.plan.activeSelf);
        Assert.True(r.infosPlafond.gameObject.activeSelf);
        Assert.False(r.skybox.enabled);
        Assert.Equal(new Vector3(20, 8, 20), r.dimension);
        // The camera target sits at half the room's height: 8 / 2 = 4.
        Assert.Equal(4f, s.cibleCamera.transform.position.y);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void TailleDeLaSalleDepuisLesChamps()
    {
        Scene s = Banc.Demarrer();
        ReglageScene r = s.reglage;
        // A comma decimal is accepted and redisplayed with a dot.
        Banc.Saisir(r.inputX, "12,5");
        Banc.Saisir(r.inputY, "6");
        Assert.Equal("12.5", r.inputX.text);
        Banc.Proche(new Vector3(12.5f, 6, 20), s.cube.transform.localScale);
        // The cube is centred at half its height, 6 / 2 = 3, so its floor stays at y = 0.
        Assert.Equal(3f, s.cube.transform.position.y, 3);
        Assert.Equal(3f, s.cibleCamera.transform.position.y, 3);
        // The numbered cube sits at 0.99 of the room's size.
        Banc.Proche(new Vector3(12.5f, 6, 20) * 0.99f, s.cubeChiffre.transform.localScale);
        // a whole size (as a scene file gives it): floor at y = 0, camera at half the new height
        r.changeDim(new Vector3(10, 4, 10));
        Assert.Equal((2f, 2f), (s.cube.transform.position.y, s.cibleCamera.transform.position.y));

        // all three at once (the fields' confirm)
        r.inputX.text = "10";
        r.inputY.text = "5";
        r.inputZ.text = "15";
        r.changeDimensions2();
        Banc.Proche(new Vector3(10, 5, 15), s.cube.transform.localScale);

        // a new scene in feet: the numbered cube comes back, sizes are typed in feet
        s.menuBar.toggleUniteMetre.isOn = false;
        s.menuBar.newScene();
        Assert.True(s.cubeChiffre.activeSelf);
        Banc.Proche(new Vector3(10, 5, 15) * 0.99f, s.cubeChiffre.transform.localScale);
        Banc.Saisir(r.inputZ, "10");
        // 10 feet entered gives 10 × 0.3048 = 3.048 metres.
        Assert.Equal(3.048f, s.cube.transform.localScale.z, 3);

        // outdoors in metres (coef 10): editing one axis keeps the other two
        s.menuBar.toggleUniteMetre.isOn = true;
        s.menuBar.newScene();
        r.reinitEnv(false);
        Assert.False(s.cubeChiffre.activeSelf);
        Banc.Saisir(r.inputX, "60");
        // Outdoors the plane's scale is the size divided by coef 10: X 60 gives 6, Y stays 1, and
        // Z 50 gives 5.
        Banc.Proche(new Vector3(6, 1, 5), s.plan.transform.localScale);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ChampsDeTailleVidesInachevesOuFauxIgnores()
    {
        Scene s = Banc.Demarrer();
        ReglageScene r = s.reglage;
        int n = ActionManager.listeActions.Count;
        // An empty field, a trailing separator of either kind and letters must all leave the room
        // unchanged.
        foreach (string texte in new[] { "", "7.", "7,", "abc" })
            Banc.Saisir(r.inputZ, texte);
        Banc.Proche(new Vector3(20, 8, 20), s.cube.transform.localScale);

        // One unparsable field makes the whole three-field confirm do nothing, whether it holds
        // letters or is empty.
        r.inputX.text = "10";
        r.inputY.text = "x";
        r.inputZ.text = "10";
        r.changeDimensions2();
        r.inputY.text = "";
        r.changeDimensions2();
        Banc.Proche(new Vector3(20, 8, 20), s.cube.transform.localScale);
        Assert.Equal(new Vector3(20, 8, 20), r.dimension);
        Assert.Equal(n, ActionManager.listeActions.Count);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void TextureDeSurfaceDepuisUnFichierPng()
    {
        Scene s = Banc.Demarrer();
        ReglageScene r = s.reglage;
        string png = Png(s);
        // The floor's texture button opens the import dialog, and the next import goes to the
        // floor.
        Banc.Cliquer(r.infosSol, "BoutonTexture1");
        Assert.True(s.importGeneric.gameObject.activeSelf);
        s.importGeneric.importer(png);
        var t = (Texture2D)r.sol.mainTexture;
        Assert.Equal(4, t.width);
        // (3, 1) is the last pixel of the 4 × 2 image, so the whole image was loaded.
        Assert.Equal(Color.red, t.GetPixel(3, 1));
        Assert.Null(r.solchiffre.mainTexture);
        Assert.Null(r.plafond.mainTexture);
        Assert.False(s.importGeneric.gameObject.activeSelf);

        // BoutonTexture4 on the background panel sends the next import to the fond material.
        Banc.Cliquer(r.infosFond, "BoutonTexture4");
        s.importGeneric.importer(png);
        Assert.NotNull(r.fond.mainTexture);

        // the numbered overlay hidden by a scene load comes back when the texture is removed
        r.cacherChiffre("Sol");
        Assert.Equal(new Color(0, 0, 0, 0), r.solchiffre.color);
        r.retirerTexture("Sol");
        Assert.Equal(Color.white, r.solchiffre.color);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void FichierAbsentOuIlliblePourLaTextureIgnore()
    {
        Scene s = Banc.Demarrer();
        ReglageScene r = s.reglage;
        string faux = Path.Combine(s.dossierApp, "faux.png");
        File.WriteAllText(faux, "pas une image");
        Banc.Cliquer(r.infosPlafond, "BoutonTexture0");
        // Neither a missing file nor a non-image file sets the texture, and the dialog stays open.
        s.importGeneric.importer(Path.Combine(s.dossierApp, "absent.png"));
        s.importGeneric.importer(faux);
        Assert.Null(r.plafond.mainTexture);
        Assert.True(s.importGeneric.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void RepetitionUVParCurseursEtChamps()
    {
        Scene s = Banc.Demarrer();
        ReglageScene r = s.reglage;
        // The slider sets U and V together and shows the value in the V field.
        r.UVSol.value = 3;
        Assert.Equal(new Vector2(3, 3), r.sol.mainTextureScale);
        Assert.Equal("3", r.infosSol.inputV.text);
        r.UVPlafond.value = 4;
        Assert.Equal(new Vector2(4, 4), r.plafond.mainTextureScale);
        // Each field sets only its own axis.
        Banc.Saisir(r.infosSol.inputU, "2");
        Assert.Equal(new Vector2(2, 3), r.sol.mainTextureScale);
        Banc.Saisir(r.infosFace.inputV, "5");
        Assert.Equal(new Vector2(1, 5), r.face.mainTextureScale);

        // a field that does not parse, or the slider on its last value, changes and records nothing
        int n = ActionManager.listeActions.Count;
        Banc.Saisir(r.infosSol.inputU, "deux");
        // Running the slider handler again with an unchanged value must not add a record.
        r.modifierUVSol();
        Assert.Equal(new Vector2(2, 3), r.sol.mainTextureScale);
        Assert.Equal(n, ActionManager.listeActions.Count);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void CouleurDeSurfaceAvecAnnulationEtTransparence()
    {
        Scene s = Banc.Demarrer();
        ReglageScene r = s.reglage;
        Color avant = r.sol.color;
        // Index 1 opens the picker on the floor, as the following checks show.
        r.afficherColorPicker(1);
        Assert.True(s.colorPicker.activeSelf);
        Assert.True(s.picker.bEnvironement);

        // Alpha 0.97 counts as opaque: the floor keeps Diffuse and its stored alpha becomes 0. The
        // ceiling is checked as untouched.
        s.picker.onValueChanged.Invoke(new Color(0, 1, 0, 0.97f));
        Assert.Equal("Diffuse", r.sol.shader.name);
        Assert.Equal(new Color(0, 1, 0, 0), r.sol.color);
        Assert.Equal(new Color(0.38f, 0.38f, 0.38f, 0), r.plafond.color);
        // Alpha 0.5 switches the floor to the transparent shader and carries to its swatch.
        s.picker.onValueChanged.Invoke(new Color(1, 0, 0, 0.5f));
        Assert.Equal("Transparent/Diffuse", r.sol.shader.name);
        Assert.Equal(new Color(1, 0, 0, 0.5f), r.sol.color);
        Assert.Equal(new Color(1, 0, 0, 0.5f), r.infosSol.couleur.GetComponent<Image>().color);

        r.annulerColor();    // back to the opaque untinted floor, its swatch too
        Assert.Equal(avant, r.sol.color);
        Assert.Equal("Diffuse", r.sol.shader.name);
        Assert.Equal(avant, r.infosSol.couleur.GetComponent<Image>().color);
        // a second cancel leaves the surface alone; the picker opened on another surface no longer drives this one
        r.afficherColorPicker(0);
        s.picker.onValueChanged.Invoke(new Color(0, 0, 1, 1));
        r.annulerColor();
        r.annulerColor();
        Assert.Equal(avant, r.sol.color);
        Assert.Equal(new Color(0.38f, 0.38f, 0.38f, 0), r.plafond.color);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void GrilleAfficheeTailleePrecisionUnite()
    {
        Scene s = Banc.Demarrer();
        ReglageScene r = s.reglage;
        r.AfficherGrille();
        // The grid sits at 0.995 of the room's size.
        Banc.Proche(new Vector3(20, 8, 20) * 0.995f, s.cubeGrille.transform.localScale);   // the grid fits the room from the start
        Assert.True(s.cubeGrille.activeSelf);
        Assert.False(s.planGrille.activeSelf);
        Assert.True(r.imFondBoutonGrille.activeSelf);

        Banc.Saisir(r.inputX, "10");
        string csd = Path.Combine(s.dossierApp, "grille.csd");
        s.sceneManager.sauverScene(csd);
        Banc.Saisir(r.inputX, "15");
        // Loading the file saved at X 10 resizes the grid to the reopened room, not the 15 typed
        // after saving.
        s.sceneManager.chargementScene(csd);   // and the opened room
        Banc.Proche(new Vector3(10, 8, 20) * 0.995f, s.cubeGrille.transform.localScale);
        Assert.Equal(4f, s.cubeGrille.transform.localPosition.y, 3);
        // tiling = size x unit (10 per metre) x precision
        Banc.Proche(new Vector2(100, 200), s.grille.sol.mainTextureScale);
        r.ModifierPrecisionGrille(2);
        // Precision 2 doubles the floor's tiling. The face uses the 8 m height: 8 × 10 × 2 = 160.
        Banc.Proche(new Vector2(200, 400), s.grille.sol.mainTextureScale);
        Banc.Proche(new Vector2(200, 160), s.grille.face.mainTextureScale);

        s.menuBar.toggleUniteMetre.isOn = false;
        s.menuBar.newScene();
        Assert.Equal(3.048f, s.grille.coefUnite, 3);
        r.ModifierSizeGrille();
        // In feet, coefUnite 3.048 replaces 10: 10 × 3.048 × 2 ≈ 60.96 across.
        Banc.Proche(new Vector2(10 * 3.048f * 2, 20 * 3.048f * 2), s.grille.sol.mainTextureScale);

        // Outdoors the grid moves from the cube to the plane.
        r.reinitEnv(false);
        Assert.True(s.planGrille.activeSelf);
        Assert.False(s.cubeGrille.activeSelf);
        r.CacherGrille();
        Assert.False(s.planGrille.activeSelf);
        Assert.False(s.cubeGrille.activeSelf);
        Assert.False(r.imFondBoutonGrille.activeSelf);
        Assert.False(s.grille.grilleVisible);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void AnnulerTailleTextureRepetition()
    {
        Scene s = Banc.Demarrer();
        ReglageScene r = s.reglage;
        int n = ActionManager.listeActions.Count;
        // Typing a height records one _Scale action on the room cube.
        Banc.Saisir(r.inputY, "15");
        Actions a = ActionManager.listeActions.Last();
        Assert.Equal(Actions.TypeAction._Scale, a.typeAction);
        Assert.Same(s.cube, a.listeObjet[0]);
        // the size record holds the size before: undoing it puts the room, its floor and its field back
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Equal(n, ActionManager.listeActions.Count);
        Assert.Equal(new Vector3(20, 8, 20), s.cube.transform.localScale);
        Assert.Equal(4, s.cube.transform.position.y);
        // The dimension is stored in scene units, coef × 8, while the field shows 8.00.
        Assert.Equal(r.coef * 8, r.dimension.y);
        Assert.Equal("8.00", r.inputY.text);
        Banc.Proche(new Vector3(20, 8, 20) * 0.995f, s.cubeGrille.transform.localScale);

        Banc.Cliquer(r.infosSol, "BoutonTexture1");
        s.importGeneric.importer(Png(s));
        r.UVSol.value = 3;
        Banc.Saisir(r.infosSol.inputV, "6");
        Assert.Equal(new Vector2(3, 6), r.sol.mainTextureScale);
        // Three records are undone newest first: the V field, then the slider, then the imported
        // texture.
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Equal(new Vector2(3, 3), r.sol.mainTextureScale);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Equal(new Vector2(1, 1), r.sol.mainTextureScale);
        Assert.NotNull(r.sol.mainTexture);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.Null(r.sol.mainTexture);
        Assert.Equal(n, ActionManager.listeActions.Count);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
