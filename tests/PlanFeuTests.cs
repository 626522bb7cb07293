/*
 * Tests the 2D light-plot mode on scenes started by Banc.Demarrer. Repeated calls to ModePlanFeu
 * switch the camera, shaders and lights between plot and 3D. Other tests cover the info panel
 * toggle, and comments and dimension lines placed through outilManager pointer events, then
 * selected, deleted, undone and filtered by camera view. Clic and Tracer turn screen coordinates
 * into those events. Every test ends by checking that EngineLoop recorded no exception.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The light-plot (2D) mode, its info panel, comments and dimension lines.</summary>
public class PlanFeuTests
{
    /// <summary>
    /// Passing true also collects renderers on inactive children, so every material of the object
    /// must follow the mode switch, not just the visible ones.
    /// </summary>
    static Shader[] Shaders(GameObject g)
    {
        return g.GetComponentsInChildren<Renderer>(true).SelectMany(r => r.sharedMaterials).Select(m => m.shader).ToArray();
    }


    /// <summary>A click at a screen point: the press places it.</summary>
    static void Clic(outilManager o, float x, float y) { o.OnPointerDown(Banc.Pointeur(x, y)); }

    /// <summary>Press at one screen point, drag to another.</summary>
    static Cotation Tracer(outilManager o, float x0, float y0, float x1, float y1)
    {
        // The press creates the dimension, and the midpoint drag then the end drag stretch it; the
        // last entry of listeCotation is returned, so this relies on the press appending a new
        // one.
        o.OnPointerDown(Banc.Pointeur(x0, y0));
        o.OnDrag(Banc.Pointeur((x0 + x1) / 2, (y0 + y1) / 2));
        o.OnDrag(Banc.Pointeur(x1, y1));
        return o.listeCotation.Last();
    }

    /// <summary>
    /// Ctrl+Z undoes the most recent recorded action first.
    /// </summary>
    static void Annuler() { Banc.Touche(KeyCode.Z, KeyCode.LeftControl); }

    [Fact]
    public void PlanFeuEtRetour3D()
    {
        Scene s = Banc.Demarrer();
        MenuBarController m = s.menuBar;
        // b and c are grouped and seul stays alone, so the shader checks below cover grouped and
        // ungrouped objects.
        GameObject seul = Banc.Importer(s), b = Banc.Importer(s), c = Banc.Importer(s);
        b.GetComponent<GizmoSelect>().Select();
        c.GetComponent<GizmoSelect>().Select2();   // Ctrl+click
        s.objectManager.Grouper();
        Assert.NotNull(b.transform.parent.GetComponent<GroupeManager>());
        Projecteur lyre = Banc.Lumiere(s, "Lyre", "Lyre 1");
        // Recorded before entering plot mode, so the 3D check can require the very same shader
        // back.
        Shader standard = Shaders(seul)[0];

        m.ModePlanFeu();
        Assert.True(s.camera.orthographic);
        Assert.Equal(Color.white, s.camera.backgroundColor);
        Assert.Equal(CameraClearFlags.SolidColor, s.camera.clearFlags);
        Assert.False(s.camera.GetComponent<MKGlowSystem.MKGlow>().enabled);
        Assert.Same(m.shaderFor2D, s.reglage.sol.shader);
        Assert.Same(m.shaderFor2D, s.reglage.face.shader);
        foreach (GameObject g in new[] { seul, b, c, lyre.gameObject })
            Assert.All(Shaders(g), sh => Assert.Same(m.shaderFor2D, sh));
        // In plot mode the projector's first light and its cone are off, on top of the 2D shader.
        Assert.False(lyre.ListeProj[0].enabled);
        Assert.False(lyre.cone.activeSelf);
        // Tool 1 is the comment tool (it shows fondComment below). The comment made here is kept
        // to check that it hides in 3D and reappears.
        s.outils.activerOutils(1);
        Clic(s.outils, 960, 540);
        Commentaire com = s.outils.listeCommentaire[0];

        m.ModePlanFeu();    // white: back to 3D
        Assert.False(s.camera.orthographic);
        Assert.Equal(Color.black, s.camera.backgroundColor);
        Assert.Equal(CameraClearFlags.Skybox, s.camera.clearFlags);
        Assert.True(s.camera.GetComponent<MKGlowSystem.MKGlow>().enabled);
        Assert.Same(m.shaderFor3D, s.reglage.sol.shader);
        foreach (GameObject g in new[] { seul, b, c, lyre.gameObject })
            Assert.All(Shaders(g), sh => Assert.Same(standard, sh));
        Assert.True(lyre.ListeProj[0].enabled);
        // Going back to 3D also hides the comment, drops the current tool and shows backGround.
        Assert.False(com.myCommentaire.activeSelf);
        Assert.Equal(outilManager.TypeOutil._None, s.outils.outilCurrent);
        Assert.True(s.outils.backGround.activeSelf);

        // A third call enters plot mode again, and the hidden comment is shown once more.
        m.ModePlanFeu();
        Assert.True(com.myCommentaire.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void PanneauInfosPlanFeu()
    {
        Scene s = Banc.Demarrer();
        MenuBarController m = s.menuBar;
        // Each call flips the panel and its background together and sets clavierActif to match.
        m.afficherInfosPlanFeu();
        Assert.True(m.panelInfoPlanFeu.activeSelf && m.fondInfosPLanFeu.activeSelf);
        Assert.True(s.sceneManager.clavierActif);
        m.afficherInfosPlanFeu();
        Assert.False(m.panelInfoPlanFeu.activeSelf || m.fondInfosPLanFeu.activeSelf);
        Assert.False(s.sceneManager.clavierActif);
        m.afficherInfosPlanFeu();
        m.cacherInfosPlanFeu();    // leaves the keyboard flag as it was
        Assert.False(m.panelInfoPlanFeu.activeSelf || m.fondInfosPLanFeu.activeSelf);
        // clavierActif is still true from the third afficherInfosPlanFeu call, since
        // cacherInfosPlanFeu hid the panel without resetting it.
        Assert.True(s.sceneManager.clavierActif);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void CommentairesEtCotations()
    {
        Scene s = Banc.Demarrer();
        outilManager o = s.outils;
        s.menuBar.ModePlanFeu();
        o.activerOutils(1);
        Assert.True(o.fondComment.activeSelf);
        Clic(o, 960, 540);
        Commentaire com = Assert.Single(o.listeCommentaire);
        // The expected z is -10 plus the camera's near clip plane plus one, so it tracks any
        // change to nearClipPlane.
        Assert.Equal(new Vector3(0, 1.5f, -10 + s.camera.nearClipPlane + 1), com.RectTexte.position);
        com.colorText.onClick.Invoke();
        Assert.Equal(Color.grey, com.inputTexte.textComponent.color);
        // A sizePolice value of 3 maps to a font size of 18.
        com.sizePolice.value = 3;
        Assert.Equal(18, com.inputTexte.textComponent.fontSize);

        // Tool 0 is the dimension tool; choosing it swaps the comment background for the dimension
        // one.
        o.activerOutils(0);
        Assert.True(o.fondCot.activeSelf);
        Assert.False(o.fondComment.activeSelf);
        Cotation h = Tracer(o, 960, 540, 1260, 560);    // 300 px across, 20 up: horizontal, 2.77 world units
        Assert.Equal("2.77 m ", h.valeurText.text);
        // The panel width is the length in centimetres (2.77 m gives 277). A z angle of 0 marks
        // the horizontal case, picked because 300 px across beats 20 px up.
        Assert.Equal(277f, h.panelCot.sizeDelta.x);
        Assert.Equal(0f, h.panelCot.eulerAngles.z, 3);
        Cotation v = Tracer(o, 960, 540, 965, 600);    // 60 px up: vertical, 55 cm
        Assert.Equal("55 cm ", v.valeurText.text);
        // Here 60 px up beats 5 px across, so the panel is turned 90 degrees.
        Assert.Equal(90f, v.panelCot.eulerAngles.z, 3);
        v.myCotation.GetComponent<StructCotation>().boutonColor.onClick.Invoke();
        Assert.Equal(Color.grey, v.image.color);

        // Selectionner toggles the tool panels of every comment and dimension at once: the first
        // call hides them and the second shows them.
        o.Selectionner();
        Assert.False(com.panelOutils.activeSelf || h.panelOutils.activeSelf);
        o.Selectionner();
        Assert.True(com.panelOutils.activeSelf && v.panelOutils.activeSelf);

        // The delete button deactivates the dimension rather than removing its object, which is
        // what lets the undo below show it again.
        h.myCotation.GetComponent<StructCotation>().BoutonSuppr.onClick.Invoke();
        Assert.False(h.myCotation.activeSelf);
        Annuler();    // the delete is undone
        Assert.True(h.myCotation.activeSelf && h.visible);
        Annuler();    // then the last dimension drawn
        Assert.False(v.myCotation.activeSelf || v.visible);

        s.menuBar.ChangePositionCameraDroit();    // only those facing the camera are shown
        Assert.False(com.RectTexte.gameObject.activeSelf);
        Assert.False(h.panelCot.gameObject.activeSelf);
        // In the side view the new dimension is turned 270 degrees about y.
        Cotation d = Tracer(o, 960, 540, 1260, 540);    // along the side view's axis
        Assert.Equal(270f, d.panelCot.eulerAngles.y, 3);
        s.menuBar.ChangePositionCameraFace();
        Assert.True(com.RectTexte.gameObject.activeSelf && h.panelCot.gameObject.activeSelf);
        Assert.False(d.panelCot.gameObject.activeSelf);

        // read back facing a camera path point squarely: rounding puts the dot product above one
        o.ajouterCommentaire(Vector3.zero, new Vector3(-70, 5, 0), new Vector2(100, 20), 14, 0, "x");
        // The third argument picks the colour and the fourth sets the length; both items use the
        // same rotation as the camera path point below.
        o.ajouterCotation(Vector3.zero, new Vector3(-70, 5, 0), 0, 100);
        // Clicking an InfosCamera moves the camera to its stored transform, which faces the two
        // items squarely.
        var point = new GameObject("Point").AddComponent<InfosCamera>();
        point.tr = new TransfoCam { position = new Vector3(0, 2, -8), rotation = Quaternion.Euler(-70, 5, 0) };
        point.OnPointerClick(Banc.Pointeur(0, 0));
        // The right button is pressed for one engine step and released on the next, and the
        // visibility check follows that release.
        Input.SetMouseButton(1, true);
        EngineLoop.Step();
        Input.SetMouseButton(1, false);
        EngineLoop.Step();
        Assert.True(o.listeCommentaire.Last().RectTexte.gameObject.activeSelf && o.listeCotation.Last().panelCot.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void OutilsSansEffet()
    {
        Scene s = Banc.Demarrer();
        outilManager o = s.outils;
        s.menuBar.ModePlanFeu();
        // A click with no tool chosen creates nothing.
        Clic(o, 960, 540);    // no tool picked
        o.activerOutils(1);
        // A right-button press does not place a comment even with the comment tool active.
        o.OnPointerDown(Banc.Pointeur(960, 540, PointerEventData.InputButton.Right));
        o.OnDrag(Banc.Pointeur(1200, 540));    // a comment is not dragged
        Assert.Empty(o.listeCommentaire);
        Assert.Empty(o.listeCotation);
        o.activerOutils(1);    // the same tool again puts it down
        Assert.Equal(outilManager.TypeOutil._None, o.outilCurrent);
        Assert.False(o.fondComment.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void LongueursEnPiedsEtCotationRelue()
    {
        Scene s = Banc.Demarrer();
        outilManager o = s.outils;
        // Reloaded dimensions pass colour index 2, which gives blue, and a length of 420 cm, which
        // sets the panel width, with a fixed height of 9.
        o.ajouterCotation(Vector3.zero, Vector3.zero, 2, 420);    // as a scene file reloads it
        Cotation c = o.listeCotation[0];
        Assert.Equal("4.2 m ", c.valeurText.text);
        Assert.Equal(new Vector2(420, 9), c.panelCot.sizeDelta);
        Assert.Equal(Color.blue, c.image.color);

        // The unit toggle is read when dimensions are created, so turning metres off and starting
        // a new scene makes new lengths show in feet: 10 cm / 30.48 = 0.328.
        s.menuBar.toggleUniteMetre.isOn = false;
        s.menuBar.newScene();
        o.ajouterCotation(Vector3.zero, Vector3.zero, 0, 10);
        Assert.StartsWith("0.328", o.listeCotation[0].valeurText.text);    // 10 cm in feet
        Assert.EndsWith(" pieds ", o.listeCotation[0].valeurText.text);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
