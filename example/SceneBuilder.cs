/*
 * Builds the scene in code the way a Unity scene load would: cameras, environment boxes, UI
 * panels, managers and prefabs, then their inspector fields, filled by hand and by reflection.
 * Construire runs the steps in a fixed order between EngineLoop.BeginSceneLoad and EndSceneLoad.
 * During the build, the static field s holds the scene being built, and every helper relies on it.
 * Every component added outside prefab mode is recorded in Scene.composants, which Relier searches
 * to link a manager-typed field to the single matching instance. Relier also fills the remaining
 * null fields with new children named after the field. Libelles, Evenements and Masquer then work
 * on the panels and controls those fields now hold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UIWidgets;
using MKGlowSystem;

/// <summary>What the Unity scene holds once loaded: the managers, the UI controls tests drive, the prefabs.</summary>
public class Scene
{
    /// <summary>
    /// Full path of the app folder; Rapport checks for 3D.ini in it.
    /// </summary>
    public string dossierApp;
    public GameObject managers, gizmoObjet, backgroundSelection, lesObjets, mainCamera, canvas, canvasWorld;
    public GameObject cube, plan, cubeChiffre, cubeGrille, planGrille, cibleCamera, colorPicker;
    public Camera camera, cameraFilaire, cameraPreviewObjet, cameraPreviewImport;
    public EventSystem eventSystem;

    /// <summary>
    /// The single manager instances, taken from the components the builder added; Rapport reads
    /// objectManager, sceneManager and patchManager after the loop.
    /// </summary>
    public GlobalManager global;
    public ObjectManager objectManager;
    public LayerManager layerManager;
    public PatternManager patternManager;
    public ActionManager actionManager;
    public SceneManager sceneManager;
    public PatchManager patchManager;
    public SocketClient socketClient;
    public LangueManager langueManager;
    public OEMManager oemManager;
    public TrussManager trussManager;
    public ConfigManager config;
    public Gizmo gizmo;
    public panelSelection panelSelection;
    public MouseOrbit mouseOrbit;
    public CameraManager cameraManager;
    public movePositionCam moveCam;
    public captureEcran capture;
    public CameraAnimator cameraAnimator;
    public MenuBarController menuBar;
    public ReglageScene reglage;
    public GrilleManager grille;
    public ObjetSimpleScript objetSimple;
    public WindowManager windowManager;
    public TreeViewManager treeViewObjets, treeViewLumieres;
    public ModeManager modeManager;
    public OptionsManager options;
    public outilManager outils;
    public ImportGeneric importGeneric;
    public TypeConfirmation confirmation;
    public OpenFileDialog2 dialogueFichier;
    public PanelWindowTextureScript fenetreTexture;
    public HSVPicker picker;

    /// <summary>Prefabs (assets outside the scene): primitives (ObjetSimpleScript order), trusses, fixtures.</summary>
    public List<GameObject> prefabsPrimitives = new List<GameObject>(), prefabsTruss = new List<GameObject>(),
        prefabsFixtures = new List<GameObject>();

    /// <summary>Every component the builder put in the scene, in creation order.</summary>
    public List<Component> composants = new List<Component>();

    /// <summary>The first scene component of type T (the managers are single).</summary>
    public T Get<T>() where T : Component { return composants.OfType<T>().FirstOrDefault(); }
}

/// <summary>Plays Unity's scene load: creates the scene's objects, wires the inspector fields, runs Awake/OnEnable.</summary>
public static class SceneBuilder
{
    /// <summary>
    /// Layer indices registered by name in Construire; the main camera culls LayerFilaire, and the
    /// wireframe camera renders only that layer.
    /// </summary>
    public const int LayerFilaire = 8, LayerImport = 9, LayerProjector = 10, LayerInfoDmx = 11;

    /// <summary>
    /// The scene under construction: set at the start of Construire and cleared at its end, so the
    /// helpers below work only while a build runs.
    /// </summary>
    static Scene s;
    /// <summary>
    /// One unit cube mesh, rebuilt on each Construire, that every Piece uses as its sharedMesh.
    /// </summary>
    static Mesh cubeMesh;

    public static Scene Construire(string dossierApp)
    {
        EngineLoop.Reset();
        // The data path becomes the full app path followed by /Data; the folder is created if it
        // does not exist yet.
        Application.dataPath = Path.GetFullPath(dossierApp) + "/Data";
        Directory.CreateDirectory(Application.dataPath);
        // Names the layers at their indices, including the four project layers above; indices 3, 6
        // and 7 stay unnamed.
        foreach (var l in new Dictionary<int, string> { { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" },
            { 5, "UI" }, { LayerFilaire, "Filaire" }, { LayerImport, "Import" }, { LayerProjector, "projector" }, { LayerInfoDmx, "InfoDmx" } })
            LayerMask.SetLayerName(l.Key, l.Value);

        s = new Scene { dossierApp = Path.GetFullPath(dossierApp) };
        // Drops panels cached by an earlier Construire call, whose components belong to a previous
        // scene.
        panneaux.Clear();
        cubeMesh = CubeMesh();
        // The finally below makes EndSceneLoad run even when one of the steps throws.
        EngineLoop.BeginSceneLoad();
        try
        {
            // The order matters: Cabler uses the cameras, panels, managers and prefabs made before
            // it; the Relier pass must see every recorded component; Libelles, Evenements and
            // Masquer use fields that Relier filled.
            Cameras();
            Environnement();
            Interface();
            Managers();
            Prefabs();
            Cabler();
            // ToList takes a snapshot, because Relier records the UI controls it creates in
            // composants while this loop runs; those controls are handled by Relier's own
            // recursive call.
            foreach (var c in s.composants.ToList()) Relier(c);
            Libelles();
            Evenements();
            Masquer();
        }
        finally
        {
            EngineLoop.EndSceneLoad();
        }
        // s is cleared before the return, so the static does not keep the finished scene.
        Scene r = s;
        s = null;
        return r;
    }

    // ---------- objects ----------

    static GameObject Go(string nom, GameObject parent = null, bool ui = false)
    {
        var g = new GameObject(nom);
        // SetParent with worldPositionStays false keeps the child's local position, rotation and
        // scale as set afterwards.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        // A child gets a RectTransform when asked or when its parent has one, so everything
        // created under the Canvas becomes a UI object.
        if (ui || (parent != null && parent.GetComponent<RectTransform>() != null)) g.AddComponent<RectTransform>();
        return g;
    }

    static T Add<T>(GameObject g) where T : Component { return (T)Add(g, typeof(T)); }

    /// <summary>Adds a component and records it unless it belongs to a prefab.</summary>
    static Component Add(GameObject g, Type t)
    {
        Component c = g.AddComponent(t);
        // Prefab components stay out of composants, so Relier's single-instance lookup and
        // Scene.Get only ever find scene components.
        if (!estPrefab) s.composants.Add(c);
        return c;
    }

    /// <summary>A UI control of type T on a new child; InputField/Dropdown get their Text.</summary>
    static T Ui<T>(GameObject parent, string nom) where T : Component { return (T)Ui(typeof(T), parent, nom); }

    static Component Ui(Type t, GameObject parent, string nom)
    {
        GameObject g = Go(nom, parent, true);
        Component c = Add(g, t);
        // An InputField or Dropdown gets a child Text wired as its text component or caption, so
        // code that reads them finds a Text.
        if (c is InputField f) f.textComponent = Add(Go("Text", g, true), typeof(Text)) as Text;
        if (c is Dropdown d) d.captionText = Add(Go("Label", g, true), typeof(Text)) as Text;
        // A camera created as a field control starts disabled.
        if (c is Camera cam) cam.enabled = false;
        return c;
    }

    /// <summary>
    /// Each call makes a new Material, so a material is shared only when the same instance is
    /// passed around, as Environnement does.
    /// </summary>
    static Material Mat(string shader = "Standard") { return new Material(Shader.Find(shader)); }

    static Mesh CubeMesh()
    {
        var m = new Mesh();
        var v = new List<Vector3>();
        // Vertex i takes x, y and z from bits 0, 1 and 2 of i, each mapped to -0.5 or +0.5: i = 6
        // (binary 110) gives (-0.5, 0.5, 0.5).
        for (int i = 0; i < 8; i++) v.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
        m.vertices = v.ToArray();
        // Twelve triangles, two per cube face, index those eight corners.
        m.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
        m.RecalculateBounds();
        return m;
    }

    /// <summary>A visible piece: MeshFilter (small cube) + MeshRenderer with its materials.</summary>
    static MeshRenderer Piece(GameObject g, params Material[] mats)
    {
        g.AddComponent<MeshFilter>().sharedMesh = cubeMesh;
        var r = g.AddComponent<MeshRenderer>();
        // With no materials given, the piece gets one new Standard material.
        r.sharedMaterials = mats.Length > 0 ? mats : new[] { Mat() };
        return r;
    }

    // ---------- cameras ----------

    static Light lumiereCam;

    static void Cameras()
    {
        // The orbit target sits at eye height; the main camera starts 10 units behind it, which
        // matches mouseOrbit.distance.
        s.cibleCamera = Go("CibleCamera");
        s.cibleCamera.transform.position = new Vector3(0, 1.5f, 0);

        s.mainCamera = Go("Main Camera");
        s.mainCamera.tag = "MainCamera";
        s.mainCamera.transform.position = new Vector3(0, 1.5f, -10);
        s.camera = Add<Camera>(s.mainCamera);
        // Every layer but LayerFilaire (8); the child cameraFilaire renders only that layer and
        // clears only depth, keeping the colour already drawn.
        s.camera.cullingMask = ~(1 << LayerFilaire);
        Add<Skybox>(s.mainCamera).enabled = false;
        Add<MKGlow>(s.mainCamera);
        s.mouseOrbit = Add<MouseOrbit>(s.mainCamera);
        s.mouseOrbit.target = s.cibleCamera.transform;
        s.mouseOrbit.distance = 10;
        s.cameraManager = Add<CameraManager>(s.mainCamera);
        s.moveCam = Add<movePositionCam>(s.mainCamera);
        s.capture = Add<captureEcran>(s.mainCamera);
        s.cameraAnimator = Add<CameraAnimator>(s.mainCamera);
        Add<CameraDiapo>(s.mainCamera).cam = s.camera;

        GameObject filaire = Go("CameraFilaire", s.mainCamera);
        s.cameraFilaire = Add<Camera>(filaire);
        s.cameraFilaire.cullingMask = 1 << LayerFilaire;
        s.cameraFilaire.clearFlags = CameraClearFlags.Depth;
        Add<Wireframe>(filaire);
        s.mouseOrbit.cameraForFilaire = s.cameraFilaire;

        // Kept in a static until Cabler hands it to ModeManager.lightCam.
        lumiereCam = Add<Light>(Go("LightCam", s.mainCamera));
        lumiereCam.type = LightType.Directional;

        s.eventSystem = Add<EventSystem>(Go("EventSystem"));
    }

    // ---------- environment: room cube, outdoor plane, numbered cube, grids ----------

    static readonly string[] faces = { "Sol", "Plafond", "MurDroit", "MurGauche", "Fond", "Face" };
    /// <summary>
    /// Entry i of faces, positionsFaces and anglesFaces describe one face: Sol at y = -0.5 turned
    /// 90° about x, Plafond at y = +0.5 turned -90°, the walls at x = ±0.5 turned about y.
    /// </summary>
    static readonly Vector3[] positionsFaces = { new Vector3(0, -0.5f, 0), new Vector3(0, 0.5f, 0), new Vector3(0.5f, 0, 0), new Vector3(-0.5f, 0, 0),
        new Vector3(0, 0, 0.5f), new Vector3(0, 0, -0.5f) };
    static readonly Vector3[] anglesFaces = { new Vector3(90, 0, 0), new Vector3(-90, 0, 0), new Vector3(0, 90, 0), new Vector3(0, -90, 0),
        new Vector3(0, 0, 0), new Vector3(0, 180, 0) };

    /// <summary>A box of six thin faces, one material each (order of faces).</summary>
    static GameObject Boite(string nom, GameObject parent, Material[] mats)
    {
        GameObject b = Go(nom, parent);
        // mats needs at least six entries, one per face in faces order.
        for (int i = 0; i < 6; i++)
        {
            GameObject f = Go(faces[i], b);
            f.transform.localPosition = positionsFaces[i];
            f.transform.localEulerAngles = anglesFaces[i];
            // Each face is the unit cube squashed to 0.001 along its local z, which the face's
            // rotation turns onto the box's normal.
            f.transform.localScale = new Vector3(1, 1, 0.001f);
            Piece(f, mats[i]);
        }
        return b;
    }

    static void Environnement()
    {
        GameObject env = Go("Environnement");
        // Two sets of six Diffuse materials: m for the room faces (m[0] also goes on the outdoor
        // plane) and chiffres for the numbered cube; Cabler gives both to ReglageScene.
        var m = Enumerable.Range(0, 6).Select(i => Mat("Diffuse")).ToArray();
        var chiffres = Enumerable.Range(0, 6).Select(i => Mat("Diffuse")).ToArray();
        s.cube = Boite("Cube", env, m);
        // The room is 20 × 8 × 20 and raised by 4, so its floor face lands at y = 4 - 0.5 × 8 = 0.
        s.cube.transform.localScale = new Vector3(20, 8, 20);
        s.cube.transform.position = new Vector3(0, 4, 0);
        s.cubeChiffre = Boite("CubeChiffre", env, chiffres);
        // The numbered cube and the outdoor plane start hidden; only the room is shown.
        s.cubeChiffre.SetActive(false);
        s.plan = Go("Plan", env);
        s.plan.transform.localScale = new Vector3(5, 1, 5);
        Piece(s.plan, m[0]);
        s.plan.SetActive(false);

        // Three transparent grid materials: grille[0] on the floor and ceiling faces and on the
        // grid plane, grille[1] on the side walls, grille[2] on the back and front; GrilleManager
        // gets them as sol, cote and face.
        var grille = new[] { Mat("Transparent/Diffuse"), Mat("Transparent/Diffuse"), Mat("Transparent/Diffuse") };
        s.cubeGrille = Boite("CubeGrille", env, new[] { grille[0], grille[0], grille[1], grille[1], grille[2], grille[2] });
        s.planGrille = Go("PlanGrille", env);
        Piece(s.planGrille, grille[0]);
        s.cubeGrille.SetActive(false);
        s.planGrille.SetActive(false);
        s.grille = Add<GrilleManager>(env);
        s.grille.cubeGrille = s.cubeGrille;
        s.grille.planGrille = s.planGrille;
        s.grille.sol = grille[0];
        s.grille.cote = grille[1];
        s.grille.face = grille[2];
        // Kept for Cabler, which runs only after the UI and the managers exist.
        envMats = m;
        envChiffres = chiffres;
    }

    static Material[] envMats, envChiffres;

    // ---------- user interface ----------

    /// <summary>An environment / object swatch on the UI object g: colour patch, U and V fields, texture, drop target.</summary>
    static materialInfos Swatch(GameObject g)
    {
        // Goes through Add, so a swatch built while estPrefab is set is not recorded in
        // composants.
        var mi = (materialInfos)Add(g, typeof(materialInfos));
        mi.couleur = Go("couleur", g);
        Add(mi.couleur, typeof(Image));
        mi.inputU = Ui<InputField>(g, "inputU");
        mi.inputV = Ui<InputField>(g, "inputV");
        mi.textur = Ui<RawImage>(g, "textur");
        // The TextureDrop sits on the same object as the texture RawImage.
        mi.texDrop = (TextureDrop)Add(mi.textur.gameObject, typeof(TextureDrop));
        return mi;
    }

    static void Interface()
    {
        // Made as a root UI object, so every panel created under it gets a RectTransform through
        // Go.
        s.canvas = Go("Canvas", null, true);
        Add<Canvas>(s.canvas);
        Add<WindowChange>(s.canvas);
        s.canvasWorld = Go("CanvasWorld", null, true);
        // World-space canvas; Cabler makes it the parent canvas of the 2D tools and of
        // PlanFeuManager.
        Add<Canvas>(s.canvasWorld).renderMode = RenderMode.WorldSpace;

        s.backgroundSelection = Go("BackgroundSelection", s.canvas);
        Add<Image>(s.backgroundSelection);
        s.panelSelection = Add<panelSelection>(s.backgroundSelection);

        s.colorPicker = Go("ColorPicker", s.canvas);
        s.picker = Add<HSVPicker>(s.colorPicker);
        s.colorPicker.SetActive(false);

        s.menuBar = Add<MenuBarController>(Go("MenuBar", s.canvas));
        s.reglage = Add<ReglageScene>(Go("PanelScene", s.canvas));
        s.objetSimple = Add<ObjetSimpleScript>(Go("PanelObjetSimple", s.canvas));
        Add<ZoomForPreview>(s.objetSimple.gameObject);
        // A root object far below the room (y = -199.5), 3 units back and tilted 10° down.
        s.cameraPreviewObjet = Add<Camera>(Go("CameraPreview"));
        s.cameraPreviewObjet.transform.position = new Vector3(0, -199.5f, -3);
        s.cameraPreviewObjet.transform.rotation = Quaternion.Euler(10, 0, 0);

        GameObject fenetre = Go("WindowScene", s.canvas);
        s.windowManager = Add<WindowManager>(fenetre);
        Add<WindowScene>(fenetre);
        s.treeViewObjets = Add<TreeViewManager>(Go("TreeObjets", fenetre));
        s.treeViewLumieres = Add<TreeViewManager>(Go("TreeLumieres", fenetre));
        s.modeManager = Add<ModeManager>(Go("PanelMode", s.canvas));
        s.options = Add<OptionsManager>(Go("PanelOptions", s.canvas));
        Add<ComBoBoxAction>(Go("ChoixUnivers", s.options.gameObject));
        s.outils = Add<outilManager>(Go("PanelOutils2D", s.canvas));
        s.fenetreTexture = Add<PanelWindowTextureScript>(Go("PanelTexture", s.canvas));

        GameObject import = Go("PanelImport", s.canvas);
        s.importGeneric = Add<ImportGeneric>(import);
        s.cameraPreviewImport = Add<Camera>(Go("CameraPreviewImport"));
        // The import window, like the confirmation window below, is deactivated after its
        // components are added, so it starts closed.
        s.cameraPreviewImport.enabled = false;
        import.SetActive(false);

        GameObject confirmation = Go("WindowConfirmation", s.canvas);
        s.confirmation = Add<TypeConfirmation>(confirmation);
        GameObject sauvegarde = Go("PanelSauvegarde", confirmation);
        s.dialogueFichier = Add<OpenFileDialog2>(sauvegarde);
        // The file dialog lives inside the confirmation window and is hidden with it.
        confirmation.SetActive(false);

        // the camera-path panel: DragCam finds this separator by its path
        GameObject capture = Go("Panel", Go("panelCapture", Go("PanelCamera", s.canvas)));
        Go("Separator", capture);
        Add<DragCam>(Go("IconeCamera", capture));
    }

    // ---------- managers ----------

    static void Managers()
    {
        s.managers = Go("Managers");
        s.gizmoObjet = Go("Gizmo");
        s.gizmo = Add<Gizmo>(s.gizmoObjet);
        foreach (string axe in new[] { "AxeX", "AxeY", "AxeZ" })
            Piece(Go(axe, s.gizmoObjet)).gameObject.layer = 2;
        s.lesObjets = Go("LesObjets");

        GameObject m = s.managers;
        // Each Add records the manager in composants, which is what later lets Relier link any
        // field of that type to this single instance.
        s.actionManager = Add<ActionManager>(m);
        Add<ConvertisseurManager>(m);
        Add<Identifiant>(m);
        s.layerManager = Add<LayerManager>(m);
        s.patternManager = Add<PatternManager>(m);
        // If the folder exists, fichierPattern becomes the first *.xml name in sorted order,
        // without its extension, or null when the folder holds none; without the folder the field
        // keeps its value.
        string patterns = Path.Combine(s.dossierApp, "System", "Patterns");
        if (Directory.Exists(patterns))
            s.patternManager.fichierPattern = Directory.GetFiles(patterns, "*.xml").Select(Path.GetFileNameWithoutExtension)
                .OrderBy(n => n).FirstOrDefault();
        s.global = Add<GlobalManager>(m);
        s.langueManager = Add<LangueManager>(m);
        s.objectManager = Add<ObjectManager>(m);
        s.sceneManager = Add<SceneManager>(m);
        s.patchManager = Add<PatchManager>(m);
        s.socketClient = Add<SocketClient>(m);
        s.trussManager = Add<TrussManager>(m);
        Add<PlanFeuManager>(m);
        Add<WindowOnTop>(m);
        Add<initNewScene>(m);
        Add<SkinManager>(m);
        s.oemManager = Add<OEMManager>(m);
        // last: its Awake builds the first scene (no 3D.ini) or reads the settings back
        s.config = Add<ConfigManager>(m);
    }

    // ---------- prefabs (art placeholders) ----------

    static bool estPrefab;

    /// <summary>A block prefab (piece and collider), or else a UI one (RectTransform).</summary>
    static GameObject Prefab(string nom, bool bloc = true)
    {
        // A block prefab gets the shared cube piece and a BoxCollider, which Fixture later
        // resizes; a UI prefab gets a RectTransform, so its children become UI objects.
        GameObject p = EngineLoop.CreatePrefab(nom);
        if (bloc)
        {
            Piece(p);
            p.AddComponent<BoxCollider>();
        }
        else
            p.AddComponent<RectTransform>();
        return p;
    }

    static void Prefabs()
    {
        // While estPrefab is set, Add does not record components, and Relier puts new children
        // under the prefab and leaves manager and sprite fields unset.
        estPrefab = true;
        foreach (string n in new[] { "Cube", "Sphere", "Cylinder", "Cone", "pyramide", "Plan" })
            s.prefabsPrimitives.Add(Prefab(n));
        foreach (string n in new[] { "Truss1m", "Truss2m", "Truss3m", "TrussAngle" })
            s.prefabsTruss.Add(Truss(n));
        // One prefab for each fixture build (a wash, a pan/tilt head, a laser, three multibeam
        // variants and an LED surface); PatchManager receives this list.
        s.prefabsFixtures.Add(Trad("TRAD1"));
        s.prefabsFixtures.Add(Lyre("MH1"));
        s.prefabsFixtures.Add(Laser("LASER1"));
        s.prefabsFixtures.Add(Multibeam("MH7"));
        s.prefabsFixtures.Add(Multibeam("MH8", MultibeamLyre.TypeProj._Barre));
        s.prefabsFixtures.Add(Multibeam("MH9", MultibeamLyre.TypeProj._Other));
        s.prefabsFixtures.Add(Glow("LED1"));

        // prefabs of the 2D tools and of the material swatches
        GameObject com = Prefab("Commentaire", false);
        // Relier runs at once on the prefab component, so its empty fields become children of the
        // prefab; taillePolice is one of them, a Dropdown that then gets six font sizes.
        Relier(com.AddComponent<StructCommentaire>());
        com.GetComponent<StructCommentaire>().taillePolice.options =
            new[] { "10", "12", "14", "18", "24", "36" }.Select(t => new Dropdown.OptionData(t)).ToList();
        s.outils.prefabCommentaire = com;
        GameObject cot = Prefab("Cotation", false);
        Relier(cot.AddComponent<StructCotation>());
        s.outils.prefabCotations = cot;

        GameObject mat = Prefab("PrefabMat", false);
        Relier(mat.AddComponent<MaterialInfos2>());
        s.objectManager.PrefabMat = mat;
        GameObject prefabMateriaux = Prefab("prefabMateriaux", false);
        Swatch(prefabMateriaux);
        s.objectManager.prefabMateriaux = prefabMateriaux;

        var rangee = Prefab("AdresseIp", false);
        // The IP-address row is a UI root with a single Text child.
        Go("Text", rangee).AddComponent<Text>();
        s.options.prefabAdresseIp = rangee;
        // Cleared here so that later Add calls record their components again.
        estPrefab = false;
    }

    /// <summary>A truss piece: two attach points (the ends), four orientations each, shown when used.</summary>
    static GameObject Truss(string nom)
    {
        GameObject p = Prefab(nom);
        p.AddComponent<GizmoSelect>();
        var ta = p.AddComponent<TrussAuto>();
        ta.ListeAttach = new List<TrussAttach>();
        // Two attach points at x = -0.5 and +0.5, the ends of the unit piece; each has four
        // orientation pieces turned 0°, 90°, 180° and 270° about x, all inactive at first.
        for (int a = 0; a < 2; a++)
        {
            GameObject ga = Go("Attach" + a, p);
            ga.transform.localPosition = new Vector3(a == 0 ? -0.5f : 0.5f, 0, 0);
            var at = ga.AddComponent<TrussAttach>();
            at.ListeOrientation = new List<TrussOrientation>();
            ta.ListeAttach.Add(at);
            for (int o = 0; o < 4; o++)
            {
                GameObject go = Go("Orientation" + o, ga);
                go.transform.localEulerAngles = new Vector3(o * 90, 0, 0);
                at.ListeOrientation.Add(go.AddComponent<TrussOrientation>());
                Piece(go);
                go.SetActive(false);
            }
        }
        return p;
    }

    static Light Spot(GameObject parent, string nom = "light")
    {
        var l = Go(nom, parent).AddComponent<Light>();
        l.type = LightType.Spot;
        l.spotAngle = 16;
        l.intensity = 2;
        l.range = 20;
        return l;
    }

    /// <summary>Root of a fixture: Projecteur, GizmoSelect, BoxCollider, the DMX label.</summary>
    static Projecteur Fixture(GameObject p, Projecteur.TypeProjecteur type, Vector3 taille)
    {
        var pr = p.AddComponent<Projecteur>();
        pr.typeproj = type;
        p.AddComponent<GizmoSelect>();
        // Each fixture root comes from Prefab with bloc true, so the BoxCollider looked up here
        // exists; taille sets its size.
        p.GetComponent<BoxCollider>().size = taille;
        // A UI child on LayerInfoDmx (11) holds the fixture's info Text and Image; it starts
        // inactive.
        GameObject ui = Go("worldUi", p, true);
        ui.layer = LayerInfoDmx;
        var ip = ui.AddComponent<InfosProjecteur>();
        ip.infos = Go("infos", ui).AddComponent<Text>();
        ip.image = Go("image", ui).AddComponent<Image>();
        ui.SetActive(false);
        pr.worldUi = ip;
        return pr;
    }

    static void Cone(Projecteur pr, GameObject parent)
    {
        GameObject cone = Go("cone", parent);
        // The cone piece sits on LayerProjector (10), and its material is added to the fixture's
        // volumetric materials.
        cone.layer = LayerProjector;
        pr.listeMatVolumetric.Add(Piece(cone).sharedMaterial);
        pr.cone = cone;
    }

    static void Projector(Projecteur pr, GameObject parent)
    {
        var pj = Go("projector", parent).AddComponent<Projector>();
        pj.material = Mat();
        pr.ListeProj.Add(pj);
    }

    static GameObject Trad(string nom)
    {
        GameObject p = Prefab(nom);
        var pr = Fixture(p, Projecteur.TypeProjecteur._Wash, new Vector3(0.4f, 0.4f, 0.4f));
        GameObject etrier = Go("etrier", p);
        // The wash has no pan/tilt pivots: its light, cone and lens hang from the etrier
        // sub-object.
        pr.listeSousObjet.Add(etrier.AddComponent<SousObjet>());
        pr.mLight = Spot(etrier);
        Cone(pr, etrier);
        pr.lentilleMesh = Piece(Go("lentille", etrier));
        return p;
    }

    static GameObject Lyre(string nom)
    {
        GameObject p = Prefab(nom);
        var pr = Fixture(p, Projecteur.TypeProjecteur._Beam, new Vector3(0.4f, 0.4f, 0.4f));
        p.AddComponent<Shutter>().Visible = true;
        pr.pivotPan = Go("pivotPan", p);
        // Tilt pivot under pan pivot, so the light, cone, projector and lens under it follow both
        // rotations.
        pr.pivotTilt = Go("pivotTilt", pr.pivotPan);
        pr.mLight = Spot(pr.pivotTilt);
        GameObject l2 = Go("light2", pr.pivotTilt);
        // A point light beside the spot, wrapped in SecondLight.
        var point = l2.AddComponent<Light>();
        point.type = LightType.Point;
        point.intensity = 1;
        pr.light2 = l2.AddComponent<SecondLight>();
        Cone(pr, pr.pivotTilt);
        Projector(pr, pr.pivotTilt);
        pr.lentilleMesh = Piece(Go("lentille", pr.pivotTilt));
        return p;
    }

    static GameObject Laser(string nom)
    {
        GameObject p = Prefab(nom);
        var pr = Fixture(p, Projecteur.TypeProjecteur._Beam, new Vector3(0.4f, 0.4f, 0.4f));
        pr.pivotPan = Go("pivotPan", p);
        // The laser has no light; its LaserRenderer sits on the pan pivot.
        pr.laserRenderer = pr.pivotPan.AddComponent<LaserRenderer>();
        pr.pivotTilt = Go("pivotTilt", pr.pivotPan);
        Cone(pr, pr.pivotTilt);
        Projector(pr, pr.pivotTilt);
        return p;
    }

    /// <summary>A glow fixture (LED surface): its dimmer drives the glow material.</summary>
    static GameObject Glow(string nom)
    {
        GameObject p = Prefab(nom);
        var pr = Fixture(p, Projecteur.TypeProjecteur._Glow, new Vector3(0.4f, 0.4f, 0.1f));
        // The glow material is the root's own material, the one Prefab's Piece gave it.
        pr.matForGlow = p.GetComponent<MeshRenderer>().sharedMaterial;
        p.AddComponent<SurfaceLed>();
        return p;
    }

    static GameObject Multibeam(string nom, MultibeamLyre.TypeProj type = MultibeamLyre.TypeProj._Matrix)
    {
        GameObject p = Prefab(nom);
        // A much smaller collider than the other fixtures: 0.1 × 0.09 × 0.1.
        var pr = Fixture(p, Projecteur.TypeProjecteur._MultiBeam, new Vector3(0.1f, 0.09f, 0.1f));
        var mb = p.AddComponent<MultibeamLyre>();
        mb.type = type;
        mb.size = MultibeamLyre.SizeSpot._Grand;
        mb.Fussionner = false;
        mb.mat = Mat();
        pr.pivotPan = Go("pivotPan", p);
        mb.gaobras = Go("bras", pr.pivotPan);
        pr.pivotTilt = Go("pivotTilt", pr.pivotPan);
        mb.gaoTete = Go("tete", pr.pivotTilt);
        mb.spot = Go("spot", mb.gaoTete);
        Piece(mb.spot, Mat(), Mat());
        // Fills each still-null public GameObject field whose name contains Bras (child of the
        // arm) or ends in Tete, except pivotTete (child of the head), with a piece named after the
        // field; Contains and EndsWith are case-sensitive, and fields set above are skipped by the
        // null check.
        foreach (FieldInfo f in typeof(MultibeamLyre).GetFields())
        {
            if (f.FieldType != typeof(GameObject) || f.GetValue(mb) != null) continue;
            bool bras = f.Name.Contains("Bras"), tete = f.Name.EndsWith("Tete") && f.Name != "pivotTete";
            if (!bras && !tete) continue;
            GameObject g = Go(f.Name, bras ? mb.gaobras : mb.gaoTete);
            Piece(g);
            f.SetValue(mb, g);
        }
        pr.mLight = Spot(pr.pivotTilt);
        Cone(pr, pr.pivotTilt);
        mb.Quad = Go("Quad", pr.pivotTilt);
        Piece(mb.Quad);
        return p;
    }

    // ---------- wiring ----------

    /// <summary>The fields that must share one object, or need a given structure.</summary>
    static void Cabler()
    {
        // gaoEnv and cube are the same room box; the face and numbered-cube materials are assigned
        // in faces order.
        ReglageScene r = s.reglage;
        r.cube = s.cube;
        r.plan = s.plan;
        r.gaoEnv = s.cube;
        r.cubeChiffre = s.cubeChiffre;
        r.sol = envMats[0]; r.plafond = envMats[1]; r.murDroit = envMats[2]; r.murGauche = envMats[3]; r.fond = envMats[4]; r.face = envMats[5];
        r.solchiffre = envChiffres[0]; r.plafondchiffre = envChiffres[1]; r.murDroitchiffre = envChiffres[2];
        r.murGauchechiffre = envChiffres[3]; r.fondchiffre = envChiffres[4]; r.facechiffre = envChiffres[5];
        // Six swatches under a Surfaces child of the scene panel, one per face.
        GameObject swatches = Go("Surfaces", r.gameObject);
        r.infosSol = Swatch(Go("Sol", swatches, true)); r.infosPlafond = Swatch(Go("Plafond", swatches, true));
        r.infosDroit = Swatch(Go("MurDroit", swatches, true)); r.infosGauche = Swatch(Go("MurGauche", swatches, true));
        r.infosFond = Swatch(Go("Fond", swatches, true)); r.infosFace = Swatch(Go("Face", swatches, true));
        r.interieurEnv = true;
        r.shaderDiffuse = Shader.Find("Diffuse");
        r.shaderTransparent = Shader.Find("Transparent/Diffuse");
        // each surface's texture button: afficherImporter reads the surface index (getMaterial order) from the name's last character
        materialInfos[] parIndice = { r.infosPlafond, r.infosSol, r.infosGauche, r.infosDroit, r.infosFond, r.infosFace };
        // parIndice follows that index order, so button i gets suffix i: the floor's button is
        // BoutonTexture1, and a single digit suffices for six surfaces.
        for (int i = 0; i < 6; i++)
        {
            Button b = Ui<Button>(parIndice[i].gameObject, "BoutonTexture" + i);
            // b is declared inside the loop body, so each closure captures its own button.
            b.onClick.AddListener(() => r.afficherImporter(b.gameObject));
        }

        s.objectManager.colorPicker = s.colorPicker;
        // ObjectManager and ReglageScene share the one colour picker.
        r.colorPicker = s.colorPicker;
        s.objectManager.racineObjets = s.lesObjets;
        GameObject panelObjet = Go("PanelObjet", s.canvas);
        GameObject panelMat = Go("panelMateriaux", panelObjet);
        s.objectManager.panelMateriaux = panelMat;
        var scroll = Add<ResizeScrollBar>(Go("ScrollMateriaux", panelObjet));
        s.objectManager.scrollMat = scroll;
        // The scroll bar sizes itself against the materials panel's RectTransform, which exists
        // because panelMat was made under the Canvas.
        scroll.rectListe = panelMat.GetComponent<RectTransform>();
        scroll.sens = ResizeScrollBar.Sens._Horizontal;

        s.menuBar.shaderFor3D = Shader.Find("Diffuse");
        s.menuBar.shaderFor2D = Shader.Find("Unlit/Texture");
        s.menuBar.environement = r;
        // the held camera buttons (pan, zoom) and the preview cameras' turn buttons
        s.menuBar.panelButtonCam = Go("panelButtonCam", s.canvas);
        // One held button per enum value, named after it: camera directions on the camera panel,
        // turn directions on each preview panel.
        foreach (ButtonEventUpDown.DirectionCam d in Enum.GetValues(typeof(ButtonEventUpDown.DirectionCam)))
            Ui<ButtonEventUpDown>(s.menuBar.panelButtonCam, "BoutonCam" + d).axeRotation = d;
        foreach (ButtonUpDown2.Direction d in Enum.GetValues(typeof(ButtonUpDown2.Direction)))
            Ui<ButtonUpDown2>(s.objetSimple.gameObject, "BoutonPreview" + d).axeRotation = d;
        foreach (ButtonDownUp.Direction d in Enum.GetValues(typeof(ButtonDownUp.Direction)))
            Ui<ButtonDownUp>(s.importGeneric.gameObject, "BoutonPreview" + d).axeRotation = d;
        s.menuBar.panelObjetSimple = s.objetSimple.gameObject;
        s.menuBar.toggleUniteMetre = Ui<Toggle>(s.menuBar.gameObject, "toggleUniteMetre");
        s.menuBar.toggleUniteMetre.isOn = true;
        s.menuBar.panelInfoPlanFeu = Go("panelInfoPlanFeu", s.canvas);
        s.menuBar.panelInfoPlanFeu.SetActive(false);
        s.menuBar.panelNouvelScene = Go("panelNouvelScene", s.canvas);
        s.menuBar.panelNouvelScene.SetActive(false);
        // initNewScene shares the metres toggle with the menu bar.
        s.Get<initNewScene>().toggleMetre = s.menuBar.toggleUniteMetre;
        // the partner skin recolours the menu bar
        s.menuBar.panelMenuBar = Go("panelMenuBar", s.menuBar.gameObject);
        // Get finds SkinManager because Managers recorded it in composants.
        s.Get<SkinManager>().listeImages.Add(s.menuBar.panelMenuBar.AddComponent<Image>());
        s.Get<SkinManager>().couleurSkin = new Color(0.2f, 0.2f, 0.25f);

        s.objetSimple.cameraPreview = s.cameraPreviewObjet;
        // ToList gives ObjetSimpleScript its own copy of the primitive list.
        s.objetSimple.listePrefab = s.prefabsPrimitives.ToList();
        s.objetSimple.defMat = Mat("Diffuse");
        s.importGeneric.cameraPreview = s.cameraPreviewImport;

        s.windowManager.treeViewObject = s.treeViewObjets;
        s.windowManager.treeViewLight = s.treeViewLumieres;
        // contenu has a RectTransform because the window manager's object sits under the Canvas.
        s.Get<WindowScene>().contenu = Go("contenu", s.windowManager.gameObject).GetComponent<RectTransform>();
        // the row icons (0 group, 1 object, then one per fixture type) and the two lists' panels, shared by both trees
        var icones = Enumerable.Range(0, 27).Select(i => Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f))).ToArray();
        foreach (var t in new[] { s.treeViewObjets, s.treeViewLumieres })
        {
            t.tabSprite = icones;
            t.Tree = Ui<TreeView>(t.gameObject, "Tree");
        }
        // A second loop, because both trees must exist before either can point at the other's
        // panel.
        foreach (var t in new[] { s.treeViewObjets, s.treeViewLumieres })
        {
            t.panelObjet = s.treeViewObjets.Tree.gameObject;
            t.panelLight = s.treeViewLumieres.Tree.gameObject;
        }
        s.treeViewObjets.type = "OBJET";
        s.treeViewLumieres.type = "LIGHT";
        // the light info panel's pan/tilt controls, in the container that hides them for a fixture without pan/tilt
        TreeViewManager tl = s.treeViewLumieres;
        GameObject panTilt = Go("PanTilt", tl.gameObject);
        tl.spinnerAmpliPan = Ui<Spinner>(panTilt, "spinnerAmpliPan");
        tl.spinnerAmpliTilt = Ui<Spinner>(panTilt, "spinnerAmpliTilt");
        tl.spinnerTimePan = Ui<SpinnerFloat>(panTilt, "spinnerTimePan");
        tl.spinnerTimeTilt = Ui<SpinnerFloat>(panTilt, "spinnerTimeTilt");
        tl.gaoTextPanTime = Go("gaoTextPanTime", panTilt);
        tl.gaoTextPanAmpli = Go("gaoTextPanAmpli", panTilt);
        tl.gaoTextTiltTime = Go("gaoTextTiltTime", panTilt);
        tl.gaoTextTiltAmpli = Go("gaoTextTiltAmpli", panTilt);

        ConfigManager c = s.config;
        // ConfigManager lives on the non-UI Managers object, so its five colour images go under
        // its Canvas panel from Panneau, the same panel Relier later fills.
        c.imageColor = Enumerable.Range(0, 5).Select(i => Ui<Image>(Panneau(c), "imageColor" + i)).ToArray();
        c.barreEtat = Go("BarreEtat", s.canvas);
        c.gaoinfosBarre = Go("infosBarre", c.barreEtat);
        Add(c.gaoinfosBarre, typeof(Text));
        c.windowConfirmation = s.confirmation.gameObject;
        c.shaderForFullRendu = Shader.Find("Standard");
        c.shaderForMultiBeam = Shader.Find("Standard");
        c.fenetreTexture = s.fenetreTexture.gameObject;
        // the window backgrounds that the transparent-panels option fades
        c.listeBackground = new Component[] { s.windowManager, s.reglage, s.fenetreTexture }.Select(x => Add<Image>(x.gameObject)).ToList();

        s.modeManager.lightCam = lumiereCam;
        s.confirmation.panelSauvegarde = s.dialogueFichier.gameObject;
        s.outils.parentCanvas = s.canvasWorld;
        s.outils.panelWorld = s.canvasWorld.GetComponent<RectTransform>();
        var plan = s.Get<PlanFeuManager>();
        plan.cam = s.camera;
        // The chained assignment gives both canvas fields the same world canvas.
        plan.parentCanvas = plan.CanvasParent = s.canvasWorld;
        plan.prefabCommentaire = s.outils.prefabCommentaire;
        plan.prefabCotations = s.outils.prefabCotations;

        // SceneManager receives the primitives followed by the trusses, and PatchManager the
        // fixtures, each as a new list.
        s.sceneManager.prefabs = s.prefabsPrimitives.Concat(s.prefabsTruss).ToList();
        s.patchManager.prefabs = s.prefabsFixtures.ToList();
        s.sceneManager.panelObjet = panelObjet;
        s.sceneManager.panelInfoPlanFeu = s.menuBar.panelInfoPlanFeu;
        s.sceneManager.gaoImageButtonEnv = Go("gaoImageButtonEnv", s.menuBar.gameObject);
        s.sceneManager.gaoImageButtonEnv.SetActive(false);
        // the bottom-anchored panels, raised above the status bar
        s.sceneManager.panelsBas = new List<RectTransform> { s.modeManager.GetComponent<RectTransform>(), s.menuBar.panelButtonCam.GetComponent<RectTransform>() };
    }

    /// <summary>The translated labels (MyLocalization keys of app/System/Langues) on the panels that show them.</summary>
    static void Libelles()
    {
        MenuBarController m = s.menuBar;
        // Runs after Relier, since most of these panels are fields it filled; a missing panel
        // would make Go create the label as a root object.
        var panneaux = new (GameObject, string)[]
        {
            (m.panelMenuBar, "fichier patch scene camera outils aide langue"), (m.panelFichier, "nouvelleScene sauvegarder quitter"),
            (m.panelCamera, "vueDessus vueDessous vueGauche vueDroite vueFace vueDos capture"), (m.panelOutils, "cotation commentaire"),
            (m.panelAide, "manuel aPropos"), (m.panelNouvelScene, "metres pieds interieur exterieur"),
            (s.confirmation.gameObject, "confirmationSauvegarde sauvegarder nePasSauvegarder annuler"),
            (s.dialogueFichier.gameObject, "nomFichier valider"),
            (s.reglage.gameObject, "sol plafond murGauche murDroit fond face largeur hauteur profondeur"),
            (s.objectManager.panelMateriaux.transform.parent.gameObject,
                "position rotation echelle selectionnable eclairage filaire ombre faisceau grouper degrouper dupliquer supprimer"),
            (s.modeManager.gameObject, "edition simulation"),
        };
        // Each space-separated key becomes a child Libelle_<key> with a Text and a MyLocalization
        // set to that key; for example, edition simulation on the mode panel gives Libelle_edition
        // and Libelle_simulation.
        foreach (var (panneau, cles) in panneaux)
            foreach (string cle in cles.Split(' '))
            {
                GameObject g = Go("Libelle_" + cle, panneau, true);
                Add<Text>(g);
                Add<MyLocalization>(g).key = cle;
            }
    }

    /// <summary>The windows and popups the scene keeps hidden until the user opens them.</summary>
    static void Masquer()
    {
        // Each name is read as a public field of the component's type and must hold a GameObject;
        // GetField returns null for a missing name, and the line below then throws.
        var caches = new (Component, string)[]
        {
            (s.menuBar, "panelFichier panelPatch panelScene panelCamera panelOutils panelAide panelOutil panelLangue panelAbout panelAbout2 gaoManuelFr gaoManuelEn"),
            (s.objectManager, "fenetreDemo"), (s.oemManager, "panelAbout panelAboutSeltator"), (s.windowManager, "panelInfoLight panelInfoObjets"),
            (s.trussManager, "panelTruss"), (s.sceneManager, "panelRaccourci"), (s.config, "panelForQualite"),
        };
        foreach (var (c, noms) in caches)
            foreach (string n in noms.Split(' '))
                ((GameObject)c.GetType().GetField(n).GetValue(c)).SetActive(false);
    }

    /// <summary>The inspector's persistent listeners whose target is plain from the names: fields, sliders, tree selection.</summary>
    static void Evenements()
    {
        ObjectManager om = s.objectManager;
        var champs = new (InputField, Action)[]
        {
            (om.positionX, om.OnSubmitPosX), (om.positionY, om.OnSubmitPosY), (om.positionZ, om.OnSubmitPosZ),
            (om.rotationX, om.OnSubmitRotX), (om.rotationY, om.OnSubmitRotY), (om.rotationZ, om.OnSubmitRotZ),
            (om.scaleX, om.OnSubmitScaleX), (om.scaleY, om.OnSubmitScaleY), (om.scaleZ, om.OnSubmitScaleZ),
        };
        // Each transform field gets an InputFieldEvent that requires focus, a listener calling its
        // submit method when editing ends, and a Plus and a Moins button beside it.
        foreach (var (champ, action) in champs)
        {
            var ev = Add<InputFieldEvent>(champ.gameObject);
            ev.necessiteFocus = true;
            // The edited text is dropped, because the submit methods take no argument.
            champ.onEndEdit.AddListener(v => action());
            // the +/- buttons beside the field, stepping it while held
            foreach (bool plus in new[] { true, false })
            {
                // Named after the field object, for example positionXPlus, since Relier named that
                // object after its field; the button goes under the field's parent and shares the
                // field's InputFieldEvent.
                var b = Add<ButtonEvent>(Go(champ.name + (plus ? "Plus" : "Moins"), champ.transform.parent.gameObject, true));
                b.inputEvent = ev;
                b.boutonPlus = plus;
            }
        }
        om.inputRotX1.onEndEdit.AddListener(om.RotationXVia1);
        om.inputRotX2.onEndEdit.AddListener(om.RotationXVia2);
        om.sliderRotX1.onValueChanged.AddListener(om.RotationneXViaSlider);
        om.sliderRotX2.onValueChanged.AddListener(om.RotationneXViaSlider2);
        foreach (Slider sl in new[] { om.sliderRotX1, om.sliderRotX2 })
        {
            // a sub-part angle + 90 (RotationXViaInput): 0..360, the part at 0 to start
            sl.maxValue = 360;
            // WithoutNotify, so the listeners added just above do not run during setup.
            sl.SetValueWithoutNotify(90);
        }
        // the transform panel's flags and the scene-wide ones (on as a new object's flags, wireframe off)
        foreach (Toggle t in new[] { om.checkBoxSelect, om.checkBoxEclairage, om.checkBoxBeam, om.checkBoxSelectScene, om.checkBoxLightableScene })
            t.SetIsOnWithoutNotify(true);
        om.checkBoxSelect.onValueChanged.AddListener(b => om.changeSelectionnable());
        om.checkBoxEclairage.onValueChanged.AddListener(b => om.changeAffecterByLight());
        om.checkBoxBeam.onValueChanged.AddListener(b => om.changeBeamVisible());
        // The wireframe checkbox is left off, unlike the flags set just above.
        om.checkBoxFilaire.onValueChanged.AddListener(om.changerRenduFilaire);
        om.checkBoxSelectScene.onValueChanged.AddListener(b => om.changerSelection());
        om.checkBoxLightableScene.onValueChanged.AddListener(b => om.changerAffecterLightScene());

        ReglageScene r = s.reglage;
        r.inputX.onEndEdit.AddListener(v => r.changeDimX());
        r.inputY.onEndEdit.AddListener(v => r.changeDimY());
        r.inputZ.onEndEdit.AddListener(v => r.changeDimZ());
        var surfaces = new (materialInfos, Slider, Action, Action<string>, Action<string>)[]
        {
            (r.infosSol, r.UVSol, r.modifierUVSol, r.modifierUVSolX, r.modifierUVSolY),
            (r.infosPlafond, r.UVPlafond, r.modifierUVPlafond, r.modifierUVPlafondX, r.modifierUVPlafondY),
            (r.infosGauche, r.UVGauche, r.modifierUVGauche, r.modifierUVMurGaucheX, r.modifierUVMurGaucheY),
            (r.infosDroit, r.UVDroit, r.modifierUVDroit, r.modifierUVMurDroitX, r.modifierUVMurDroitY),
            (r.infosFond, r.UVFond, r.modifierUVFond, r.modifierUVFondX, r.modifierUVFondY),
            (r.infosFace, r.UVFace, r.modifierUVDevant, r.modifierUVFaceX, r.modifierUVFaceY),
        };
        // Each surface's UV slider spans 1 to 20 and starts at 1 without notifying; the slider
        // also gets blockCam, and the U and V fields pass their text to their own methods.
        foreach (var (infos, slider, uv, u, v) in surfaces)
        {
            slider.minValue = 1;
            slider.maxValue = 20;
            slider.SetValueWithoutNotify(1);
            Add<blockCam>(slider.gameObject);
            // The slider value is not passed on; only the surface's modifierUV method is called.
            slider.onValueChanged.AddListener(x => uv());
            infos.inputU.onEndEdit.AddListener(x => u(x));
            infos.inputV.onEndEdit.AddListener(x => v(x));
        }

        WindowManager w = s.windowManager;
        // Selecting a row in either tree shows that kind of info panel, and deselecting goes to
        // the same Deselectionner.
        s.treeViewObjets.Tree.OnSelect.AddListener((i, item) => w.AfficherInfosObjet());
        s.treeViewObjets.Tree.OnDeselect.AddListener(w.Deselectionner);
        s.treeViewLumieres.Tree.OnSelect.AddListener((i, item) => w.AfficherInfosLight());
        s.treeViewLumieres.Tree.OnDeselect.AddListener(w.Deselectionner);
        s.treeViewObjets.toggleSelection.onValueChanged.AddListener(w.ModifierObjetSelectionnable);
        s.treeViewObjets.toggleShadow.onValueChanged.AddListener(w.ModifierObjetShadow);
        s.treeViewLumieres.toggleSelectionLight.onValueChanged.AddListener(w.ModifierLightSelectionnable);
        s.treeViewLumieres.toggleShadowLight.onValueChanged.AddListener(w.ModifierLightShadow);
        s.treeViewLumieres.toggleFaisceau.onValueChanged.AddListener(w.ModifierLightFaisceau);

        ConfigManager c = s.config;
        // Quality runs in whole steps from 1 to 5, starting at 3.
        c.sliderQualite.minValue = 1;
        c.sliderQualite.maxValue = 5;
        c.sliderQualite.wholeNumbers = true;
        c.sliderQualite.SetValueWithoutNotify(3);
        c.sliderQualite.onValueChanged.AddListener(x => c.modifierSliderQualite());
        // The status bar and shadow toggles start on without notifying; the HD and transparency
        // toggles keep their initial state.
        c.toggleBarreEtat.SetIsOnWithoutNotify(true);
        c.toggleBarreEtat.onValueChanged.AddListener(b => c.afficherBarreEtat());
        c.toggleOmbre.SetIsOnWithoutNotify(true);
        c.toggleOmbre.onValueChanged.AddListener(c.ModifierShadow);
        c.toggleHD.onValueChanged.AddListener(c.ModifierHD);
        c.transparence.onValueChanged.AddListener(b => c.ModifierWindowTransparent());

        // indoor / outdoor: the chosen toggle sets the environment (reinitEnv sets both toggles back)
        r.toggleInterieur.onValueChanged.AddListener(b => { if (b) r.reinitEnv(true); });
        r.toggleExterieur.onValueChanged.AddListener(b => { if (b) r.reinitEnv(false); });

        // the save-changes prompt (the quit prompt too) and its save panel: each button's method, then closing
        // its window where the method leaves it open
        GameObject invite = s.confirmation.gameObject;
        var boutons = new (GameObject, string, Action, bool)[]
        {
            (invite, "Sauvegarder", s.sceneManager.choixSauvegarder, false), (invite, "NePasSauvegarder", s.confirmation.executer, true),
            (invite, "Annuler", c.confirmationCancel, true), (invite, "QuitterOK", c.confirmationQuitterOK, false),
            (invite, "QuitterAnnuler", c.confirmationQuitterCancel, true), (s.dialogueFichier.gameObject, "Valider", s.dialogueFichier.valider, false),
        };
        // Listeners run in the order they were added, so where fermer is set, the window closes
        // after the method has run; fenetre and b are fresh in each iteration, so each closure
        // keeps its own.
        foreach (var (fenetre, nom, action, fermer) in boutons)
        {
            Button b = Ui<Button>(fenetre, nom);
            b.onClick.AddListener(() => action());
            if (fermer) b.onClick.AddListener(() => fenetre.SetActive(false));
        }
    }

    /// <summary>
    /// Caches, per component, the panel that holds its controls; Construire clears it.
    /// </summary>
    static readonly Dictionary<Component, GameObject> panneaux = new Dictionary<Component, GameObject>();

    /// <summary>The UI panel under Canvas that holds the controls of a component living on a non-UI object.</summary>
    static GameObject Panneau(Component c)
    {
        // A component that is already on a UI object is its own panel.
        if (c.GetComponent<RectTransform>() != null) return c.gameObject;
        // The p == null test also catches a cached panel that Unity reports as destroyed; that
        // panel is then created again.
        if (!panneaux.TryGetValue(c, out GameObject p) || p == null)
        {
            // Named Panel followed by the type name, for example PanelConfigManager, and placed
            // under the Canvas.
            p = panneaux[c] = Go("Panel" + c.GetType().Name, s.canvas, true);
        }
        return p;
    }

    static bool EstUi(Type t)
    {
        // Types created as new controls: everything in UnityEngine.UI and UIWidgets, plus
        // HSVPicker, Camera and Light.
        return t.Namespace == "UnityEngine.UI" || t.Namespace == "UIWidgets" || t == typeof(HSVPicker) || t == typeof(Camera) || t == typeof(Light);
    }

    /// <summary>
    /// Field names that Relier never fills, whatever their type.
    /// </summary>
    static readonly HashSet<string> champsRuntime = new HashSet<string> { "theGameObject", "m_DraggingIcon", "canvas", "separator", "mRectTransform",
        "selCurrent", "projCurrent", "tool", "cible" };

    static IEnumerable<FieldInfo> ChampsInspecteur(Type t)
    {
        // Walks up the base classes, stopping at the Unity base types, and takes each level's own
        // fields, so a private serialized field of a base class is found too; readonly and
        // [NonSerialized] fields are skipped, and a field counts when it is public or marked
        // [SerializeField].
        for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
                    yield return f;
    }

    /// <summary>
    /// The generic pass over the null inspector fields of a project component: a manager type that exactly one scene object
    /// holds → that one; GameObject / Transform / UI control / camera / light → a new child named after the field.
    /// </summary>
    static void Relier(Component c)
    {
        // Only components whose type comes from ObjectManager's assembly are filled; the recursive
        // call on a created control returns here unless that control's type also comes from that
        // assembly.
        if (c.GetType().Assembly != typeof(ObjectManager).Assembly) return;
        foreach (FieldInfo f in ChampsInspecteur(c.GetType()))
        {
            object v = f.GetValue(c);
            // A field is kept when it holds a live value or is listed in champsRuntime; a
            // destroyed Unity object counts as empty, because its == null is true.
            if ((v != null && !(v is UnityEngine.Object o && o == null)) || champsRuntime.Contains(f.Name)) continue;
            Type t = f.FieldType;
            // In prefab mode new children go under the prefab itself; otherwise they go under the
            // component's panel from Panneau, which for a UI component is its own object.
            GameObject parent = estPrefab ? c.gameObject : Panneau(c);
            if (t == typeof(GameObject))
            {
                GameObject g = Go(f.Name, parent);
                // A child made under a UI parent also gets an Image.
                if (g.GetComponent<RectTransform>() != null) g.AddComponent<Image>();
                f.SetValue(c, g);
            }
            else if (t == typeof(Transform) || t == typeof(RectTransform))
                f.SetValue(c, Go(f.Name, parent, true).transform);
            else if (typeof(Component).IsAssignableFrom(t) && EstUi(t) && !t.IsAbstract)
            {
                // Built by Ui, so an InputField gets its Text and a Camera starts disabled; then
                // the new control's own fields are filled.
                Component u = Ui(t, parent, f.Name);
                f.SetValue(c, u);
                Relier(u);
            }
            else if (typeof(Component).IsAssignableFrom(t) && !estPrefab)
            {
                // Only when exactly one recorded scene component is an instance of the field type
                // (subclasses included); with zero or several matches the field stays null.
                var uniques = s.composants.Where(x => t.IsInstanceOfType(x)).ToList();
                if (uniques.Count == 1) f.SetValue(c, uniques[0]);
            }
            else if (t == typeof(Sprite) && !estPrefab)
            {
                // A blank 16 × 16 sprite named after the field.
                Sprite sp = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f));
                sp.name = f.Name;
                f.SetValue(c, sp);
            }
        }
    }
}
