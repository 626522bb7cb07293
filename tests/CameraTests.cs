/*
 * Tests of the main camera and the camera tools. Each test starts the scene with Banc.Demarrer and
 * drives it with simulated input (axes, mouse buttons, keys, pointer events) and EngineLoop.Step
 * frames. It reads a pose before an action and compares it afterwards through Banc.Proche or
 * Assert.Equal with a precision. Stages inside one test build on the pose the previous stage left,
 * so their order matters. Every test ends by asserting that EngineLoop.ExceptionCount is still
 * zero, so an exception thrown during any frame fails the test even when the checked state looks
 * right.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The main camera: orbit, zoom, pan, buttons, preset views, modes, screenshots, path points.</summary>
public class CameraTests
{
    /// <summary>The wheel turned by v for one frame.</summary>
    static void Molette(float v)
    {
        // The axis is set before the step and cleared after it, so exactly one frame sees the
        // wheel; left set, it would keep zooming on every later Step.
        Input.SetAxis("Mouse ScrollWheel", v);
        EngineLoop.Step();
        Input.SetAxis("Mouse ScrollWheel", 0);
    }

    /// <summary>
    /// The stages run in order: right-drag orbit, wheel and keypad dolly, arrow pan, orthographic
    /// size limits, then auto-rotation. Each stage measures from the pose the previous one left, so
    /// moving a stage changes what the next one must expect.
    /// </summary>
    [Fact]
    public void OrbiteZoomPanoramiqueEtRotationAuto()
    {
        Scene s = Banc.Demarrer();
        Transform cam = s.mainCamera.transform;
        Vector3 cible = s.cibleCamera.transform.position;
        float d = Vector3.Distance(cam.position, cible);
        Vector3 p = cam.position;
        // right button held, mouse still: no jump; then the mouse moves right
        Input.SetMouseButton(1, true);
        EngineLoop.Step();
        // Pressing the button with the mouse still must leave the position unchanged, so any jump
        // on the first held frame is caught here.
        Banc.Proche(p, cam.position);
        Input.SetAxis("Mouse X", 1);
        EngineLoop.Step();
        Input.SetAxis("Mouse X", 0);
        Input.SetMouseButton(1, false);
        EngineLoop.Step();
        // One frame of Mouse X = 1 must end at a yaw of 12 degrees with the distance to the target
        // unchanged, which makes the move an orbit and not a turn in place.
        Assert.Equal(12f, cam.eulerAngles.y, 2);
        Assert.Equal(d, Vector3.Distance(cam.position, cible), 3);
        // The gizmo's local rotation must equal the inverse of the camera rotation to within 0.01
        // degree.
        Assert.True(Quaternion.Angle(Quaternion.Inverse(cam.rotation), s.mouseOrbit.gizmo.transform.localRotation) < 0.01f);

        p = cam.position;
        Molette(0.1f);
        // cam.forward is read after the move; this works only because a dolly does not turn the
        // camera. A wheel step of 0.1 moves one unit, and keypad plus moves a tenth of that.
        Banc.Proche(p + cam.forward, cam.position);
        p = cam.position;
        Banc.Touche(KeyCode.KeypadPlus);
        Banc.Proche(p + cam.forward * 0.1f, cam.position);

        p = cam.position;
        Banc.Touche(KeyCode.UpArrow);
        // Up moves 5/60 along up and Shift+Right moves 20/60 along right, so Shift is expected to
        // give four times the pan step.
        Banc.Proche(p + cam.up * (5f / 60), cam.position);
        p = cam.position;
        Banc.Touche(KeyCode.RightArrow, KeyCode.LeftShift);
        Banc.Proche(p + cam.right * (20f / 60), cam.position);

        // orthographic: the wheel and the keys change the size of both cameras, "+" zooms in
        s.cameraManager.ChangeModeCamera();
        // The size is read after the switch to orthographic. It is the base for the next check.
        float taille = s.camera.orthographicSize;
        Molette(0.1f);
        Banc.Touche(KeyCode.Plus);
        // One wheel step of 0.1 and one plus press together take 0.35 off the size. The wireframe
        // camera must end at the same size.
        Assert.Equal(taille - 0.35f, s.camera.orthographicSize, 3);
        Assert.Equal(s.camera.orthographicSize, s.cameraFilaire.orthographicSize, 3);
        // the size stays within zoomMin and zoomMax
        Molette(1f);
        Molette(1f);
        Assert.Equal(1f, s.camera.orthographicSize);
        Banc.Touche(KeyCode.Plus);
        Assert.Equal((1f, 1f), (s.camera.orthographicSize, s.cameraFilaire.orthographicSize));
        // Nine wheel steps of -1 and a minus press must stop at the ceiling of 20 on both cameras.
        for (int i = 0; i < 9; i++) Molette(-1f);
        Banc.Touche(KeyCode.Minus);
        Assert.Equal((20f, 20f), (s.camera.orthographicSize, s.cameraFilaire.orthographicSize));

        float y = cam.eulerAngles.y;
        // The yaw is read before both AutoRotate calls. After all 70 frames it must be exactly 10
        // degrees more, to one decimal.
        s.mouseOrbit.AutoRotate();
        Banc.Frames(60);
        s.mouseOrbit.AutoRotate();
        Banc.Frames(10);
        Assert.Equal(y + 10f, cam.eulerAngles.y, 1);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    /// <summary>
    /// With s.reglage.UVSol selected, the wheel and the arrows must not move the camera. With
    /// inputX selected, the plus and minus keys must not either. Once the selection is cleared the
    /// wheel works again, which shows the block came from the selection.
    /// </summary>
    [Fact]
    public void MoletteEtFlechesBloqueesSurUnCurseurTouchesSurUnChamp()
    {
        Scene s = Banc.Demarrer();
        Transform cam = s.mainCamera.transform;
        Vector3 p = cam.position;
        EventSystem.current.SetSelectedGameObject(s.reglage.UVSol.gameObject);
        Molette(0.1f);
        Banc.Touche(KeyCode.UpArrow);
        Banc.Proche(p, cam.position);
        EventSystem.current.SetSelectedGameObject(s.reglage.inputX.gameObject);
        Banc.Touche(KeyCode.KeypadPlus);
        Banc.Touche(KeyCode.Minus);
        Banc.Proche(p, cam.position);
        EventSystem.current.SetSelectedGameObject(null);
        Molette(0.1f);
        Banc.Proche(p + cam.forward, cam.position);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void BoutonsMaintenus()
    {
        Scene s = Banc.Demarrer();
        Transform cam = s.mainCamera.transform;
        var boutons = s.menuBar.panelButtonCam.GetComponentsInChildren<ButtonEventUpDown>(true);
        ButtonEventUpDown haut = boutons.Single(b => b.axeRotation == ButtonEventUpDown.DirectionCam._Haut);
        ButtonEventUpDown plus = boutons.Single(b => b.axeRotation == ButtonEventUpDown.DirectionCam._Plus);
        Vector3 p = cam.position;
        haut.OnPointerDown(Banc.Pointeur(0, 0));
        Banc.Frames(10);
        haut.OnPointerUp(Banc.Pointeur(0, 0));
        Banc.Frames(5);
        // The button is held for 10 frames, so the camera moves 10 × 5/60 along up. The 5 frames
        // after pointer-up add nothing, which checks that the motion stops on release.
        Banc.Proche(p + cam.up * (10 * 5f / 60), cam.position);
        p = cam.position;
        plus.OnPointerDown(Banc.Pointeur(0, 0));
        Banc.Frames(5);
        plus.OnPointerUp(Banc.Pointeur(0, 0));
        Banc.Frames(5);
        // Five held frames of the plus button give one unit along forward, that is 0.2 per frame.
        Banc.Proche(p + cam.forward * 1f, cam.position);

        // the preview cameras turn about the preview point, 0.05 degree a frame
        Transform apercu = s.cameraPreviewObjet.transform;
        Quaternion r0 = apercu.rotation;
        float d0 = Vector3.Distance(apercu.position, new Vector3(0, -200, 0));
        var gauche = s.objetSimple.GetComponentsInChildren<ButtonUpDown2>(true).Single(b => b.axeRotation == ButtonUpDown2.Direction._Gauche);
        gauche.OnPointerDown(Banc.Pointeur(0, 0));
        Banc.Frames(10);
        gauche.OnPointerUp(Banc.Pointeur(0, 0));
        Banc.Frames(5);
        // 10 held frames at 0.05 degree give 0.5 degree. The distance to (0, -200, 0) stays the
        // same, so the preview camera orbits that point.
        Assert.Equal(0.5f, Quaternion.Angle(r0, apercu.rotation), 1);
        Assert.Equal(d0, Vector3.Distance(apercu.position, new Vector3(0, -200, 0)), 3);

        Banc.Cliquer(s.reglage.infosSol, "BoutonTexture1");
        Transform import = s.cameraPreviewImport.transform;
        r0 = import.rotation;
        var bas = s.importGeneric.GetComponentsInChildren<ButtonDownUp>(true).Single(b => b.axeRotation == ButtonDownUp.Direction._Bas);
        bas.OnPointerDown(Banc.Pointeur(0, 0));
        Banc.Frames(10);
        bas.OnPointerUp(Banc.Pointeur(0, 0));
        Banc.Frames(5);
        // The import preview is checked only after the BoutonTexture1 click. It must turn the same
        // 0.5 degree in 10 held frames.
        Assert.Equal(0.5f, Quaternion.Angle(r0, import.rotation), 1);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void VuesPredefinies()
    {
        Scene s = Banc.Demarrer();
        MenuBarController m = s.menuBar;
        Transform cam = s.mainCamera.transform;
        Vector3 cible = s.cibleCamera.transform.position;
        float d = Vector3.Distance(cam.position, cible);
        m.AfficherPanelCamera();
        var vues = new (System.Action, Vector3)[]
        {
            (m.ChangePositionCameraDessus, Vector3.down), (m.ChangePositionCameraDessous, Vector3.up),
            (m.ChangePositionCameraGauche, Vector3.right), (m.ChangePositionCameraDroit, Vector3.left),
            (m.ChangePositionCameraFond, Vector3.back), (m.ChangePositionCameraFace, Vector3.forward),
        };
        foreach (var (clic, regard) in vues)
        {
            clic();
            Banc.Proche(regard, cam.forward);
            // Each view must sit on the far side of the target, at the starting distance d:
            // position = target − direction × d. For example, the top view looks down, so it ends
            // d units above the target.
            Banc.Proche(cible - regard * d, cam.position);
        }
        // the bar is locked (first start): the menu stayed open; unlocked, a view closes it
        Assert.True(m.panelCamera.activeSelf);
        m.verrouillerBarre();
        m.ChangePositionCameraDessus();
        Assert.False(m.panelCamera.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ModeOrthoPerspectiveEtLimiteHaute()
    {
        Scene s = Banc.Demarrer();
        MenuBarController m = s.menuBar;
        m.ChangeModeCamera();
        Assert.True(s.camera.orthographic);
        Assert.True(s.cameraFilaire.orthographic);
        Assert.True(m.gaoImageOrtho.activeSelf);
        Assert.False(m.gaoImagePersp.activeSelf);
        m.ChangeModeCamera();
        Assert.False(s.camera.orthographic);
        Assert.True(m.gaoImagePersp.activeSelf);

        m.AfficherPanelFichier();
        // limiteHaute is expected to change with the shown panel: 150 with the file panel, 40 once
        // hidden, 250 with the help window.
        Assert.Equal(150, s.cameraManager.limiteHaute);
        m.CacherPanel();
        Assert.Equal(40, s.cameraManager.limiteHaute);
        m.activerFenetreAide();
        Assert.Equal(250, s.cameraManager.limiteHaute);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    /// <summary>
    /// The first run uses a copy of the app and quits. The test then starts again on the same copy,
    /// with the extra argument 0. The menu bar, hidden by hand, must be active again within 3
    /// frames, and VerrousBarre must be true.
    /// </summary>
    [Fact]
    public void BarreVerrouilleeRouvreLeMenuAuDemarrage()
    {
        string app = Banc.CopieApp();
        Banc.Demarrer(app);
        Application.Quit();
        Scene s = Banc.Demarrer(app, 0);
        s.menuBar.panelMenuBar.SetActive(false);
        Banc.Frames(3);
        Assert.True(s.menuBar.VerrousBarre);
        Assert.True(s.menuBar.panelMenuBar.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void CaptureEcranEnPng()
    {
        Scene s = Banc.Demarrer();
        s.camera.backgroundColor = new Color(0, 0, 1, 1);
        s.menuBar.AfficherPanelCamera();
        s.menuBar.capturerImage();
        Banc.Frames(1);
        string dossier = Path.Combine(s.dossierApp, "Media", "Screenshots3D");
        // Single throws when there is no match or more than one, so the capture must write exactly
        // one capture_*.png file.
        string f = Directory.GetFiles(dossier, "capture_*.png").Single();
        // The 2×2 size is only a starting size: LoadImage resizes the texture to the decoded
        // image.
        var t = new Texture2D(2, 2);
        Assert.True(t.LoadImage(File.ReadAllBytes(f)));
        Assert.Equal(1920, t.width);
        Assert.Equal(1080, t.height);
        // The centre pixel (960, 540) of the 1920×1080 image must be the blue background set
        // before the capture.
        Assert.Equal(Color.blue, t.GetPixel(960, 540));
        Assert.Equal(40, s.cameraManager.limiteHaute);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void BandeTournante15Vues()
    {
        Scene s = Banc.Demarrer();
        string dossier = Path.Combine(s.dossierApp, "Media", "Screenshots3D");   // shipped with the program
        Transform cam = s.mainCamera.transform;
        float d = cam.position.magnitude;
        s.Get<CameraDiapo>().tournerAutour();
        for (int i = 0; i < 20; i++)
            EngineLoop.Step(1.05f);
        // 20 steps of 1.05 s must leave indice at 15 and the yaw at 14 × 24 = 336 degrees. That is
        // 15 views 24 degrees apart (15 × 24 = 360), with the last at index 14. The distance from
        // the origin must be unchanged.
        Assert.Equal(15, s.Get<CameraDiapo>().indice);
        Assert.Equal(14 * 24f, cam.eulerAngles.y, 1);
        Assert.Equal(d, cam.position.magnitude, 3);
        var t = new Texture2D(2, 2);
        Assert.True(t.LoadImage(File.ReadAllBytes(Path.Combine(dossier, "screen.png"))));
        Assert.Equal(1920, t.width);
        // The strip screen.png must decode to 1920 by 128.
        Assert.Equal(128, t.height);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void PointsDuCheminCamera()
    {
        Scene s = Banc.Demarrer();
        CameraAnimator anim = s.cameraAnimator;
        anim.listePoints.Add(new TransfoCam { indice = 0, TempsTransition = 2, TempsAttente = 1, position = new Vector3(0, 2, -8) });
        anim.listePoints.Add(new TransfoCam { indice = 1, TempsTransition = 3, TempsAttente = 0.5f,
            position = new Vector3(6, 4, -6), rotation = Quaternion.Euler(15, -45, 0) });
        // the list entry of the second point
        var ligne = new GameObject("Point1").AddComponent<InfosCamera>();
        ligne.tr = anim.listePoints[1];
        // Clicking the entry of the second point must select index 1 and show its times as text,
        // "3" and "0.5". It must also move the main camera to that point's position and rotation.
        ligne.OnPointerClick(Banc.Pointeur(0, 0));
        Assert.Equal(1, anim.indiceSelected);
        Assert.Equal("3", anim.inputDuree.text);
        Assert.Equal("0.5", anim.inputAttente.text);
        Banc.Proche(new Vector3(6, 4, -6), s.mainCamera.transform.position);
        Assert.True(Quaternion.Angle(Quaternion.Euler(15, -45, 0), s.mainCamera.transform.rotation) < 0.01f);

        // Deleting through the entry must leave a single point, with index 0.
        ligne.supprimer();
        Assert.Equal(0, anim.listePoints.Single().indice);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
