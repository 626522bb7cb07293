/*
 * These tests check the UI helper components by building widgets in code on the running scene's
 * canvases. Rect adds sized RectTransforms and Pointeur makes pointer events carrying a button and
 * a delta. Each test then drives the component with events, frames (Banc.Frames) or
 * EngineLoop.Step, and checks sizes, positions, colours and active states. Some components act on
 * enable or on their first frame, so the tests set their fields while the object is inactive, or
 * step once before checking. Each test ends with no exception counted by the loop.
 */
using System.IO;
using System.Linq;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The UI helpers, on widgets placed in the running scene as the Unity scene holds them.</summary>
public class InterfaceTests
{
    /// <summary>
    /// Passing false to SetParent keeps the local position and scale, so the parent does not change
    /// the size. Adding a RectTransform to a plain GameObject replaces its Transform.
    /// </summary>
    static RectTransform Rect(Transform parent, string nom, float l = 100, float h = 100)
    {
        var g = new GameObject(nom);
        g.transform.SetParent(parent, false);
        var r = g.AddComponent<RectTransform>();
        r.sizeDelta = new Vector2(l, h);
        return r;
    }

    static PointerEventData Pointeur(Scene s, Vector2 delta, PointerEventData.InputButton b = PointerEventData.InputButton.Left)
    {
        // Only the button and the delta are set. The position keeps its default, which
        // ResizeWindow does not use.
        return new PointerEventData(s.eventSystem) { button = b, delta = delta };
    }

    [Fact]
    public void RedimensionnerLaFenetreParSaPoignee()
    {
        Scene s = Banc.Demarrer();
        RectTransform fenetre = s.windowManager.GetComponent<RectTransform>();
        RectTransform lo = s.treeViewObjets.GetComponent<RectTransform>(), ll = s.treeViewLumieres.GetComponent<RectTransform>();
        // The lists are stretched to the window, so their size follows it when the handle resizes
        // the window.
        foreach (RectTransform l in new[] { lo, ll })
        {
            l.anchorMin = Vector2.zero;
            l.anchorMax = Vector2.one;
            l.sizeDelta = Vector2.zero;
        }
        // the object list's rows are 150 high in a list 100 high: its scrollbar shows
        var scroll = Rect(lo, "Scroll").gameObject.AddComponent<ResizeScrollBar>();
        scroll.rectContenant = lo;
        scroll.rectListe = Rect(lo, "Lignes", 100, 150);
        scroll.scrollBar = Rect(lo, "Scrollbar").gameObject;
        var poignee = Rect(fenetre, "Poignee", 10, 10).gameObject.AddComponent<ResizeWindow>();
        poignee.window = fenetre;
        poignee.scroll = scroll;
        poignee.windowScene = s.Get<WindowScene>();
        poignee.SizeMinX = poignee.SizeMinY = 80;
        poignee.manuelStretch = true;
        poignee.liste1 = lo;
        poignee.liste2 = ll;
        // One step lets ResizeScrollBar compare the 150-high rows with the 100-high list and show
        // the bar.
        EngineLoop.Step();
        Assert.True(scroll.scrollBar.activeSelf);

        // A drag of (40, −80) turns the 100 × 100 window into 140 × 180, because a downward move
        // makes it taller. A drag with the right button changes nothing.
        poignee.OnDrag(Pointeur(s, new Vector2(40, -80)));
        poignee.OnDrag(Pointeur(s, new Vector2(500, 500), PointerEventData.InputButton.Right));   // ignored
        poignee.OnEndDrag(Pointeur(s, Vector2.zero));
        Assert.Equal((new Vector2(140, 180), 20f, 20f), (fenetre.sizeDelta, lo.sizeDelta.x, ll.sizeDelta.x));
        // The window is now taller than the rows, so the scrollbar hides.
        Assert.False(scroll.scrollBar.activeSelf);
        Assert.Equal(140, s.Get<WindowScene>().contenu.rect.width);

        // never smaller than the minimum size
        poignee.OnDrag(Pointeur(s, new Vector2(-500, 500)));
        poignee.OnEndDrag(Pointeur(s, Vector2.zero));
        Assert.Equal(new Vector2(80, 80), fenetre.sizeDelta);
        Assert.True(scroll.scrollBar.activeSelf);

        // the canvas tells its size change
        int n = 0;
        WindowChange.instance.windowResizeEvent += () => n++;
        // The resolution change resizes the canvas. Over two frames the event must fire exactly
        // once.
        Screen.SetResolution(1280, 720, false);
        Banc.Frames(2);
        Assert.Equal(1, n);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void PlacerLesPanneaux()
    {
        Scene s = Banc.Demarrer();
        // centred on show
        RectTransform panneau = Rect(s.canvas.transform, "Panneau", 300, 200);
        panneau.anchoredPosition = new Vector2(10, 50);
        // The panel is activated only after rect is set, because PanelCenter centres it when it
        // becomes enabled.
        panneau.gameObject.SetActive(false);
        panneau.gameObject.AddComponent<PanelCenter>().rect = panneau;
        panneau.gameObject.SetActive(true);
        // Only x moves, to 960; y keeps its 50.
        Assert.Equal(new Vector2(960, 50), panneau.anchoredPosition);

        // tilted toward the mouse, a little more each frame
        var tilt = Rect(s.canvas.transform, "Fenetre").gameObject.AddComponent<TiltWindow>();
        Input.mousePosition = new Vector3(1920, 1080, 0);
        Banc.Frames(2);
        float y1 = tilt.transform.localEulerAngles.y;
        Banc.Frames(60);
        // The tilt after 2 frames must be smaller than after 62, and after 62 it must still be
        // under 5 degrees, so it grows a little each frame.
        Assert.InRange(y1, 0.01f, tilt.transform.localEulerAngles.y - 0.01f);
        Assert.InRange(tilt.transform.localEulerAngles.y, 0f, 5f);

        // a world-space panel follows the pointer, 5 units past the near plane
        var monde = Rect(s.canvasWorld.transform, "PanneauMonde").gameObject.AddComponent<DragWindowWorld>();
        monde.mRectTransform = (RectTransform)monde.transform;
        // One step lets DragWindowWorld find the world canvas it sits in.
        EngineLoop.Step();
        Assert.Same(s.canvasWorld, monde.canvas);
        monde.OnDrag(new PointerEventData(s.eventSystem) { position = new Vector2(960, 540) });
        Vector3 attendu = s.camera.ScreenToWorldPoint(new Vector3(960, 540, s.camera.nearClipPlane + 5));
        Banc.Proche(attendu, monde.transform.position);

        // the overlay block shows 0.2 s after the popup, below it, and hides with it
        Transform bloc = Rect(s.canvas.transform, "Bloc");
        bloc.gameObject.SetActive(false);
        GameObject popup = Rect(s.canvas.transform, "Popup").gameObject;
        popup.SetActive(false);
        // block is set while the popup is inactive, so the popup's activation starts the delay.
        popup.AddComponent<BlockAction>().block = bloc;
        popup.SetActive(true);
        // At 0.1 s the 0.2 s delay has not passed, so the block is still hidden.
        EngineLoop.Step(0.1f);
        Assert.False(bloc.gameObject.activeSelf);
        Banc.Frames(10);
        Assert.True(bloc.gameObject.activeSelf);
        // The popup is the last child and the block sits right under it, so the block covers
        // everything but the popup.
        Assert.Equal(s.canvas.transform.childCount - 1, popup.transform.GetSiblingIndex());
        Assert.Equal(s.canvas.transform.childCount - 2, bloc.GetSiblingIndex());
        popup.SetActive(false);
        Assert.False(bloc.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void OngletsListeDeBoutonsEtAccordeon()
    {
        Scene s = Banc.Demarrer();
        // tabs: one panel shown, its label highlighted; a tab past the panel count does nothing
        var onglets = Rect(s.canvas.transform, "Onglets").gameObject.AddComponent<OngletManager>();
        onglets.listeLabel = Enumerable.Range(0, 3).Select(i => Rect(onglets.transform, "Label" + i).gameObject.AddComponent<Image>()).ToList();
        onglets.listePanel = Enumerable.Range(0, 3).Select(i => Rect(onglets.transform, "Panel" + i).gameObject).ToList();
        // clickButton2 shows panel 1. clickButton4 points past the three panels and changes
        // nothing.
        onglets.clickButton2();
        onglets.clickButton4();
        Assert.Equal(new[] { false, true, false }, onglets.listePanel.Select(p => p.activeSelf));
        Assert.Equal(onglets.couleurOn, onglets.listeLabel[1].color);
        onglets.clickButton3();
        Assert.Equal(new[] { false, false, true }, onglets.listePanel.Select(p => p.activeSelf));
        Assert.Equal(onglets.couleurOff, onglets.listeLabel[1].color);

        // a list of 10 buttons 100 high in a view 200 high: only those near the view stay active, also after a scroll
        RectTransform liste = Rect(s.canvas.transform, "Liste", 200, 200);
        var sr = liste.gameObject.AddComponent<ScrollRect>();
        sr.content = Rect(liste, "Content", 200, 0);
        sr.content.pivot = new Vector2(0.5f, 1);
        // Button i is centred at −50 − 100·i, so with the content scrolled by 100 the 200-high
        // view covers buttons 0 and 1 and borders button 2.
        sr.content.anchoredPosition = new Vector2(0, 100);
        var bs = liste.gameObject.AddComponent<ButtonSystem>();
        var boutons = Enumerable.Range(0, 10).Select(i =>
        {
            RectTransform r = Rect(sr.content, "Bouton" + i, 200, 100);
            r.localPosition = new Vector3(0, -50 - 100 * i, 0);
            return r.gameObject.AddComponent<Button>();
        }).ToList();
        boutons.ForEach(bs.AddButton);
        // resize makes the content 10 × 100 = 1000 high and keeps active only the buttons near the
        // view.
        bs.resize();
        Assert.Equal(1000, sr.content.rect.height);
        Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 10).Where(i => boutons[i].gameObject.activeSelf));
        // Scrolling to the bottom moves the active set to buttons 7 to 9.
        sr.verticalNormalizedPosition = 0;
        Assert.Equal(new[] { 7, 8, 9 }, Enumerable.Range(0, 10).Where(i => boutons[i].gameObject.activeSelf));
        bs.vider();
        Assert.Equal(0, sr.content.rect.height);

        // an accordion item: a left click or a submit opens it, another button does not
        var item = Rect(s.canvas.transform, "Item").gameObject.AddComponent<AccordionItemComponent>();
        int clics = 0;
        item.OnClick.AddListener(() => clics++);
        // The left click and the submit each count once. The right click does not count, so the
        // total is 2.
        item.OnPointerClick(Pointeur(s, Vector2.zero));
        item.OnPointerClick(Pointeur(s, Vector2.zero, PointerEventData.InputButton.Right));
        item.OnSubmit(new BaseEventData(s.eventSystem));
        Assert.Equal(2, clics);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void PetitsAffichages()
    {
        Scene s = Banc.Demarrer();
        var slider = Rect(s.canvas.transform, "Slider").gameObject.AddComponent<Slider>();
        Text valeur = Rect(slider.transform, "Valeur").gameObject.AddComponent<Text>();
        slider.onValueChanged.AddListener(valeur.gameObject.AddComponent<ShowSliderValue>().UpdateLabel);
        // 0.456 is shown as a rounded percentage: 45.6 becomes "46%".
        slider.value = 0.456f;
        Assert.Equal("46%", valeur.text);

        var ajout = Rect(s.canvas.transform, "Clavier").gameObject.AddComponent<AppendCharacter>();
        ajout.text = Rect(ajout.transform, "Texte").gameObject.AddComponent<Text>();
        ajout.text.text = "1";
        ajout.AppendText("2");
        ajout.AppendText(".5");
        Assert.Equal("12.5", ajout.text.text);

        // the fixture's tile shows "address (universe)", one-based
        Projecteur p = Banc.Lumiere(s, "Dimmer", "Face 1", 9);
        s.patchManager.ChangerAdresseDMX(true);
        Assert.True(p.worldUi.gameObject.activeSelf);
        Assert.Equal("10 (1)", p.worldUi.infos.text);

        var toggle = Rect(s.canvas.transform, "Toggle").gameObject.AddComponent<Toggle>();
        toggle.isOn = true;
        var objet = Rect(s.canvas.transform, "Objet").gameObject.AddComponent<ToggledObject>();
        toggle.onValueChanged.AddListener(b => objet.OnToggle(toggle));
        toggle.isOn = false;
        Assert.False(objet.gameObject.activeSelf);
        toggle.isOn = true;
        Assert.True(objet.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void AidesVisuelles()
    {
        Scene s = Banc.Demarrer();
        // colour from RGB sliders, on a renderer or a light; a click picks a random opaque one
        var cube = new GameObject("Cube");
        // The checks read .material, which is an instance of this Standard material. Its blue
        // channel starts at 1 and is not changed here.
        cube.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        var cc = cube.AddComponent<ChangeColor>();
        cc.SetRed(0.2f);
        cc.SetGreen(0.4f);
        Assert.Equal(new Color(0.2f, 0.4f, 1f, 1f), cube.GetComponent<Renderer>().material.color);
        var lampe = new GameObject("Lampe");
        lampe.AddComponent<Light>().color = Color.black;
        // On a light, ChangeColor sets the light's colour channel, so black becomes (0, 0, 0.5).
        lampe.AddComponent<ChangeColor>().SetBlue(0.5f);
        Assert.Equal(new Color(0, 0, 0.5f, 1), lampe.GetComponent<Light>().color);
        // The click picks a random colour. The check needs only that it changed and that its alpha
        // stays at 1.
        cc.OnPointerClick(Pointeur(s, Vector2.zero));
        Assert.NotEqual(new Color(0.2f, 0.4f, 1f, 1f), cube.GetComponent<Renderer>().material.color);
        Assert.Equal(1f, cube.GetComponent<Renderer>().material.color.a);

        // prism shimmer: _Focus swings with time, and is put back when disabled
        var image = Rect(s.canvas.transform, "Prisme").gameObject.AddComponent<Image>();
        image.material = new Material(Shader.Find("UI/Default"));
        // _Focus is 7 before PrismEffect starts. Disabling the effect must bring 7 back.
        image.material.SetFloat("_Focus", 7);
        var prisme = image.gameObject.AddComponent<PrismEffect>();
        prisme.rate = 2;
        Banc.Frames(3);
        // With rate 2, _Focus follows sin(2t) × 100, compared to 3 decimals.
        Assert.Equal(Mathf.Sin(Time.time * 2) * 100f, image.material.GetFloat("_Focus"), 3);
        prisme.enabled = false;
        Assert.Equal(7f, image.material.GetFloat("_Focus"));

        // a quarter turn per second about Z
        var spin = Rect(s.canvas.transform, "Spin").gameObject.AddComponent<SpinZ>();
        spin.rotationsPerSecond = 0.25f;
        // The check expects 60 frames to make one second, so 0.25 of a turn is 90 degrees about Z.
        Banc.Frames(60);
        Assert.Equal(90f, spin.transform.localEulerAngles.z, 2);

        // the mixed colour of dimmers: 0.75 × (max + mean) per channel (334, 133, 0), scaled back under 255, alpha 0
        var melange = new GameObject("Melange").AddComponent<DimmerColorMelange>();
        melange.listeDimmerColor.Add(new ColorDimmer { coul = new Color(1, 0.4f, 0) });
        melange.listeDimmerColor.Add(new ColorDimmer { coul = new Color(0.5f, 0.2f, 0) });
        melange.melangerAll();
        // Red 334 is scaled down to 255, so green becomes 133 × 255 / 334 ≈ 101.5, which ends as
        // 101.
        Assert.Equal(new Color(1, 101 / 255f, 0, 0), melange.colorRes);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void FusionnerLesMaillages()
    {
        Scene s = Banc.Demarrer();
        Mesh cube = s.prefabsPrimitives[0].GetComponent<MeshFilter>().sharedMesh;
        var racine = new GameObject("Decor");
        // The root sits at x 10, yet the merged bounds run from −2.5 to 3.5, so the pieces are
        // merged relative to the root: −2 − 0.5 and 3 + 0.5.
        racine.transform.position = new Vector3(10, 0, 0);    // away from the origin
        racine.AddComponent<MeshFilter>().sharedMesh = new Mesh();
        racine.AddComponent<MeshRenderer>();
        foreach (float x in new[] { -2f, 3f })
        {
            var g = new GameObject("Piece");
            g.transform.SetParent(racine.transform, false);
            g.transform.localPosition = new Vector3(x, 0, 0);
            g.AddComponent<MeshFilter>().sharedMesh = cube;
        }
        racine.AddComponent<MergeMesh>().Merger();
        Mesh m = racine.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(2 * cube.vertexCount, m.vertexCount);
        Assert.Equal((-2.5f, 3.5f), (m.bounds.min.x, m.bounds.max.x));
        Assert.True(racine.activeSelf);
        // After the merge only the root draws, and every piece is turned off.
        Assert.All(racine.transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void LireUneVideoSurUnMateriau()
    {
        Scene s = Banc.Demarrer();
        string dossier = Path.Combine(s.dossierApp, "Media", "Textures", "videos");
        Directory.CreateDirectory(dossier);
        // A video file is put in Media/Textures/videos for Importmedia2 to find.
        File.WriteAllBytes(Path.Combine(dossier, "hello.ogg"), new byte[] { 0x4F, 0x67, 0x67, 0x53 });
        var ecran = new GameObject("Ecran");
        ecran.AddComponent<AudioSource>();
        var video = ecran.AddComponent<Importmedia2>();
        video.mat = new Material(Shader.Find("Standard"));
        // Two frames let the component load the file and put the texture on mat.
        Banc.Frames(2);
        Assert.Same(video.movieTexture, video.mat.mainTexture);
        Assert.True(video.movieTexture.loop && video.movieTexture.name == "hello.ogg");
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void GlisserUneCapture()
    {
        Scene s = Banc.Demarrer();
        DragCam icone = s.Get<DragCam>();
        GameObject separateur = GameObject.Find("Canvas/PanelCamera/panelCapture/Panel/Separator");
        int enfants = s.canvas.transform.childCount;
        var ev = new PointerEventData(s.eventSystem) { pointerEnter = s.canvas, position = new Vector2(400, 300) };
        // Starting the drag makes a copy of the icon as the canvas's last child, at the pointer.
        icone.OnBeginDrag(ev);
        GameObject copie = icone.m_DraggingIcon;
        Assert.Same(s.canvas.transform, copie.transform.parent);
        Assert.Equal(enfants, copie.transform.GetSiblingIndex());
        Assert.Equal(new Vector2(400, 300), (Vector2)copie.transform.position);
        // column (400 − 140 + 105) / 105 = 3: the separator at 3 × 105 + 2
        Assert.True(separateur.activeSelf);
        Assert.Equal(new Vector2(317, -58), separateur.GetComponent<RectTransform>().anchoredPosition);

        ev.position = new Vector2(700, 300);
        icone.OnDrag(ev);
        // At x 700 the column is (700 − 140 + 105) / 105 = 6.33, which gives 6, so the separator
        // goes to 6 × 105 + 2 = 632.
        Assert.Equal(new Vector2(632, -58), separateur.GetComponent<RectTransform>().anchoredPosition);
        // over no UI element the copy just moves by the pointer's delta
        ev.pointerEnter = null;
        ev.delta = new Vector2(10, 0);
        icone.OnDrag(ev);
        Assert.Equal(new Vector2(710, 300), (Vector2)copie.transform.position);
        icone.OnEndDrag(ev);
        // The copy is destroyed at the end of the drag. The step lets that happen, so Unity's ==
        // null is then true.
        EngineLoop.Step();
        Assert.True(copie == null);
        Assert.False(separateur.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void DialogueDeConfirmation()
    {
        Scene s = Banc.Demarrer();
        s.objetSimple.creationObjet3D("Cube");
        s.objetSimple.Importer();
        // init(1) sets up the save panel for a patch file (.cfx). The New below switches it to
        // .csd.
        s.confirmation.init(1);
        Assert.Equal(".cfx", s.dialogueFichier.listeExtension[0]);
        // a new scene over an unsaved one asks first; the save panel is set for a scene file
        s.menuBar.AfficherNouvelleScene();
        Assert.True(s.confirmation.gameObject.activeSelf && !s.menuBar.panelNouvelScene.activeSelf);
        Assert.Equal(".csd", s.dialogueFichier.listeExtension[0]);
        // "don't save": the action goes to its target, once
        Banc.Cliquer(s.confirmation, "NePasSauvegarder");
        Assert.True(s.menuBar.panelNouvelScene.activeSelf && s.confirmation.cible == null);
        s.menuBar.panelNouvelScene.SetActive(false);
        // cible is cleared after running, so a second executer does nothing and the panel stays
        // closed.
        s.confirmation.executer();
        Assert.False(s.menuBar.panelNouvelScene.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
