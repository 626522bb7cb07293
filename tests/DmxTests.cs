/*
 * Exercises the simulator end to end. Each test starts a scene through Banc.Demarrer and writes a
 * patch, plus any profiles it needs, into the app copy. Tests that use the link then play the
 * control program's side of the TCP connection with the nested Console, send 514-byte frames,
 * advance the engine loop and check fixture state. Relier must run before Envoyer, because Envoyer
 * writes through the socket that Accepter stores. Patcher returns projectors in patch order, so
 * tests pick fixtures by index. Every test ends by checking that the engine loop recorded no
 * exceptions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>DMX from the control program drives the fixtures.</summary>
public class DmxTests
{
    /// <summary>The control program's side of the link: a listener the simulator connects to.</summary>
    public sealed class Console
    {
        /// <summary>
        /// Port 0 lets the operating system choose a free loopback port. The constructor reads the
        /// chosen port back after Start, so parallel listeners never collide.
        /// </summary>
        public TcpListener ecoute = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Stays null until Accepter runs, so Envoyer needs Accepter first. Each Accepter call
        /// replaces it, so a caller that wants the earlier socket must copy it beforehand, as
        /// LienAvecLeLogiciel does.
        /// </summary>
        public Socket socket;

        public Console(Scene s)
        {
            // Start must come before LocalEndpoint is read, because the listener only has its real
            // port once it is listening.
            ecoute.Start();
            s.socketClient.AdresseIPLogiciel = "127.0.0.1";
            // Points the simulator's client at this listener. The address and port must be set
            // before simulation mode is entered, since that is when the client connects.
            s.socketClient.port = ((IPEndPoint)ecoute.LocalEndpoint).Port;
        }

        public Socket Accepter()
        {
            // Blocks until the simulator's connection is pending. The 3000 ms receive timeout that
            // follows keeps a test's Receive from hanging if the simulator never closes its end.
            socket = ecoute.AcceptSocket();
            socket.ReceiveTimeout = 3000;
            return socket;
        }

        /// <summary>One frame (2 bytes universe LE + 512 values; channels 0-based), then one program frame.</summary>
        public void Envoyer(int univers, params (int canal, int valeur)[] canaux)
        {
            // 2 header bytes plus 512 channel values. Example: univers 1 with (4, 120) gives
            // t[0]=1, t[1]=0, t[6]=120. Every channel not listed is sent as 0, so each frame
            // defines the whole universe and earlier values are not kept.
            byte[] t = new byte[514];
            t[0] = (byte)univers; t[1] = (byte)(univers >> 8);
            // The cast keeps only the low byte of the value, so only 0..255 arrives as given.
            foreach (var (c, v) in canaux) t[2 + c] = (byte)v;
            socket.Send(t);
            // The pause gives the bytes time to reach the simulator's socket before the single
            // engine step reads them, so assertions right after Envoyer see the frame applied.
            Thread.Sleep(30);
            EngineLoop.Step();
        }
    }

    /// <summary>Entering simulation with the control program listening: the link is up.</summary>
    public static Console Relier(Scene s)
    {
        // The listener has to exist before simulation starts, because switching into simulation is
        // what makes the client connect.
        var c = new Console(s);
        s.modeManager.Simulation(true);
        // Accepting after the mode switch pairs this Console with the simulator's connection. The
        // test LienAvecLeLogiciel then sees IPLogiciel true.
        c.Accepter();
        return c;
    }

    /// <summary>Writes a .cfx patch file.</summary>
    public static void EcrirePatch(string chemin, SceneManager.FichierPatch patch)
    {
        // The using block disposes the writer, so the file is complete and closed before
        // chargerPatch reads it.
        using (var w = new StreamWriter(chemin)) new XmlSerializer(typeof(SceneManager.FichierPatch)).Serialize(w, patch);
    }

    /// <summary>Writes a .cfx patch in the app copy and loads it as the program does.</summary>
    public static List<Projecteur> Patcher(Scene s, params Fixture[] f)
    {
        var patch = new SceneManager.FichierPatch();
        patch.fixtures.AddRange(f);
        // Always the same file name, so each call overwrites the previous patch file.
        string chemin = Path.Combine(s.dossierApp, "test.cfx");
        EcrirePatch(chemin, patch);
        s.sceneManager.chargerPatch(chemin);
        // One engine step after loading lets the new fixtures settle before the list is read.
        // ToList returns a snapshot, so later duplication does not change what the caller holds.
        EngineLoop.Step();
        return s.patchManager.listeProjecteur.ToList();
    }

    public static Fixture Fx(string profil, int adresse, int univers = 0, string nom = null)
    {
        // The default name is profile plus address; for example, Fx("Dimmer", 20) is named
        // "Dimmer20". PasDeProjecteurAuDelaDuPlafondDemo finds the fixture past the limit by this
        // name.
        return new Fixture { nomProfile = profil, adresse = adresse, univers = univers, name = nom ?? profil + adresse };
    }

    /// <summary>A profile of the test's own in the app copy (root attributes, then the channels' XML).</summary>
    internal static void Profil(Scene s, string nom, string racine, string canaux)
    {
        // The profile's file name must match the nomProfile later given to Fx. racine is inserted
        // verbatim, so callers pass attributes already quoted.
        File.WriteAllText(Path.Combine(s.dossierApp, "System", "Profiles", nom + ".xml"), "<Profile " + racine + ">" + canaux + "</Profile>");
    }

    internal static string Canal(string nom, string effet, params string[] presets)
    {
        // Each preset string becomes the attributes of one self-closing Preset element. Nothing is
        // escaped, so callers quote their values.
        return "<Channel nameChannel=\"" + nom + "\" effet=\"" + effet + "\">" + string.Concat(presets.Select(p => "<Preset " + p + " />")) + "</Channel>";
    }

    [Fact]
    public void LienAvecLeLogiciel()
    {
        Scene s = Banc.Demarrer();
        Console c = Relier(s);
        Assert.True(s.socketClient.IPLogiciel);
        s.options.Refresh();
        Assert.Contains("On", s.options.Connection.text);
        Assert.Equal("127.0.0.1", s.options.adresseIp.text);
        s.options.AfficherAdresseIpDisponible();
        Assert.Contains("127.0.0.1", s.socketClient.listeAdresseIp);

        // "test": the link is closed and opened again
        s.options.testerConnexion();
        // testerConnexion drops the link and reconnects. The old socket is copied into premier
        // before Accepter overwrites c.socket with the new one.
        Socket premier = c.socket, second = c.Accepter();
        // A Receive that returns 0 bytes on TCP means the peer closed its end in an orderly way,
        // so the first link really was closed.
        Assert.Equal(0, premier.Receive(new byte[1]));
        Assert.True(s.socketClient.IPLogiciel);

        // quit closes it
        s.config.quitter();
        Assert.False(s.socketClient.IPLogiciel);
        // Quitting must close the second link the same way; the 3000 ms timeout bounds the wait.
        Assert.Equal(0, second.Receive(new byte[1]));
        s.options.Refresh();
        Assert.Contains("Off", s.options.Connection.text);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void LienRefuseCoupeOuTrameIncomplete()
    {
        Scene s = Banc.Demarrer();
        // nobody listening: the link stays off
        var libre = new TcpListener(IPAddress.Loopback, 0);
        libre.Start();
        s.socketClient.port = ((IPEndPoint)libre.LocalEndpoint).Port;
        libre.Stop();
        s.modeManager.Simulation(true);
        Assert.False(s.socketClient.IPLogiciel);
        s.options.Refresh();
        Assert.Contains("Off", s.options.Connection.text);

        // a frame in two parts is applied once complete
        Console c = Relier(s);
        // A dimmer at address 0 reads channel index 0, which is byte t[2] of the frame.
        Projecteur d = Patcher(s, Fx("Dimmer", 0))[0];
        byte[] t = new byte[514];
        t[2] = 255;
        // Only the first 300 of the 514 bytes are sent. The following assertion shows that a
        // partial frame changes nothing.
        c.socket.Send(t, 0, 300, SocketFlags.None);
        Thread.Sleep(30);
        EngineLoop.Step();
        Assert.Null(d.listeChannel[0].lastPreset);
        // The remaining 214 bytes complete the frame: 300 + 214 = 514. The full frame then takes
        // effect, giving intensity 2, the value this rig shows for a channel at 255.
        c.socket.Send(t, 300, 214, SocketFlags.None);
        Thread.Sleep(30);
        EngineLoop.Step();
        Assert.Equal(2f, d.mLight.intensity, 3);

        // the program closes the link
        c.socket.Close();
        Thread.Sleep(30);
        Banc.Frames(2);
        Assert.False(s.socketClient.IPLogiciel);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ValeursVersLesCanauxDesProjecteurs()
    {
        Scene s = Banc.Demarrer();
        Console c = Relier(s);
        // The first dimmer is on universe 0; the lyre (address 4) and the second dimmer (address
        // 20) are on universe 1.
        List<Projecteur> l = Patcher(s, Fx("Dimmer", 0, 0), Fx("Lyre", 4, 1), Fx("Dimmer", 20, 1));
        // The frame is for universe 1: the lyre's dimmer at 120, pan MSB at 128 and pan LSB at 0,
        // and the second dimmer full at 255.
        c.Envoyer(1, (4, 120), (5, 128), (6, 0), (20, 255));
        Assert.Null(l[0].listeChannel[0].lastPreset);           // another universe
        Assert.Equal(2f, l[2].mLight.intensity, 3);             // address 21 of universe 2: full
        // 120 within a 0..239 preset scales the full 2 to 2 × 120 / 239 ≈ 1.004.
        Assert.Equal(2f * 120 / 239, l[1].mLight.intensity, 3); // the lyre's dimmer preset 0..239
        // pan MSB 128 + LSB 0 = 32768 of 65535: the centre; its LSB channel has no preset of its own
        Assert.Same(l[1].listeChannel[1].listePreset[0], l[1].listeChannel[1].lastPreset);
        Assert.Null(l[1].listeChannel[2].lastPreset);
        Assert.InRange(l[1].GetComponent<MouvementPan>().angleAAtteindre, -0.01f, 0.01f);
        // Only channel 4 is sent this time, so the pan channels fall back to 0.
        c.Envoyer(1, (4, 250));
        Assert.Same(l[1].listeChannel[0].listePreset[1], l[1].listeChannel[0].lastPreset); // the pulse preset
        Assert.True(l[1].GetComponent<Dimmer>().ModePulse);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void DimmerGelatineShutterEtPulse()
    {
        Scene s = Banc.Demarrer();
        Console c = Relier(s);
        // The Led's single dimmer channel has a plain 0..239 preset and a pulse preset covering
        // 240..255.
        Profil(s, "Led", "typeObjet3D=\"LED/LED1.png\" puissanceLampe=\"100\" BeamOpening=\"120\"",
            Canal("Dimmer", "Dimmer", "type=\"LP_PR_DIMMER\" valeurMin=\"0\" valeurMax=\"239\" ParamMin=\"0\" ParamMax=\"100\"",
                "type=\"LP_PR_DIMMER_PULSE\" valeurMin=\"240\" valeurMax=\"255\" ParamMin=\"10\" ParamMax=\"100\" nType=\"1\""));
        // Addresses 0, 10, 30 and 31. The first Led takes channel 30 and the second Led takes 31.
        List<Projecteur> l = Patcher(s, Fx("Dimmer", 0), Fx("Lyre", 10), Fx("Led", 30), Fx("Led", 31));
        Projecteur trad = l[0], lyre = l[1], led = l[2];
        // a red gel on the selected dimmer, then DMX at 20 %
        s.treeViewLumieres.Tree.Select(trad.GetComponent<GizmoSelect>().targetUI);
        s.windowManager.ModifierGelatine(Color.red);
        // 51 of 255 is 20 %, so the gelled dimmer should give 2 × 0.2 = 0.4 with its lens red
        // channel at 0.2. The lyre and the Led both get 120.
        c.Envoyer(0, (0, 51), (10, 120), (30, 120));
        Assert.Equal(Color.red, trad.mLight.color);
        Assert.Equal(0.4f, trad.mLight.intensity, 3);
        Color lentille = trad.lentilleMesh.materials[trad.indiceMat].color;
        Assert.Equal(0.2f, lentille.r, 3);
        Assert.Equal(0f, lentille.g, 3);
        // The lyre's second light must follow the main light exactly.
        Assert.Equal(lyre.mLight.intensity, lyre.light2.GetComponent<Light>().intensity);
        // 120 inside the Led's 0..239 preset gives 120 / 239 on the glow material.
        Assert.Equal(120f / 239, led.matForGlow.GetFloat("_MKDimmer"), 3);

        // a closed shutter keeps the light as it was
        float avant = lyre.mLight.intensity;
        lyre.GetComponent<Shutter>().Visible = false;
        // The lyre goes to 239, the top of its plain preset. Its dimmer still tracks the value
        // (intensityCurrent 2) while the light stays at the earlier level.
        c.Envoyer(0, (0, 51), (10, 239), (30, 120));
        Assert.Equal(avant, lyre.mLight.intensity);
        Assert.Equal(2f, lyre.GetComponent<Dimmer>().intensityCurrent, 3);

        // pulses: the level moves frame after frame
        lyre.GetComponent<Shutter>().Visible = true;
        // 255 falls in the pulse ranges of both the lyre and the Led.
        c.Envoyer(0, (0, 51), (10, 255), (30, 255));
        var niveaux = new List<float>();
        var glow = new List<float>();
        for (int i = 0; i < 5; i++)
        {
            EngineLoop.Step();
            niveaux.Add(lyre.mLight.intensity);
            glow.Add(led.matForGlow.GetFloat("_MKDimmer"));
        }
        // Five engine steps must give five different levels, which shows the pulse advances every
        // frame.
        Assert.Equal(5, niveaux.Distinct().Count());
        Assert.Equal(5, glow.Distinct().Count());
        Assert.All(niveaux, n => Assert.InRange(n, 0f, 2f));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void PanTiltVitesseEtRotationContinue()
    {
        Scene s = Banc.Demarrer();
        Console c = Relier(s);
        // Tourne has continuous pan and tilt presets whose parameter runs from 0 to 50. The tilt
        // preset is marked nType 1.
        Profil(s, "Tourne", "typeObjet3D=\"MH/MH1.png\" puissanceLampe=\"575\" BeamOpening=\"16\" AmpliPan=\"540\" AmpliTilt=\"270\"",
            Canal("Pan", "MouvementPan", "type=\"LP_PR_PAN_INF\" valeurMin=\"0\" valeurMax=\"255\" ParamMin=\"0\" ParamMax=\"50\"")
            + Canal("Tilt", "MouvementTilt", "type=\"LP_PR_TILT_INF\" valeurMin=\"0\" valeurMax=\"255\" ParamMin=\"0\" ParamMax=\"50\" nType=\"1\""));
        // Addresses 0, 20 and 30. This puts the lyre's tilt on channel 3 and its speed channel on
        // channel 4, Tourne's pan and tilt on 20 and 21, and the multi-beam's tilt on 31.
        List<Projecteur> l = Patcher(s, Fx("Lyre", 0), Fx("Tourne", 20), Fx("Multibeam", 30));
        Projecteur lyre = l[0], tourne = l[1], mb = l[2];
        // tilt 200 of 255 on the multi-beam: 51.2 degrees, reached at its profile's 180 degrees per 2000 ms (1.5 a frame)
        c.Envoyer(0, (3, 200), (20, 255), (21, 255), (31, 200));
        // At 60 frames a second, 2000 ms is 120 frames, so 180 / 120 = 1.5 degrees in the first
        // frame.
        Assert.Equal(1.5f, mb.pivotTilt.transform.localEulerAngles.x, 2);
        // the lyre's speed channel at 0: 200 ms for its 270 degrees (22.5 a frame) to 76.8
        Assert.Equal(22.5f, lyre.pivotTilt.transform.localEulerAngles.x, 2);
        // Forty frames exceed the roughly 34 frames the multi-beam needs for 51.2 degrees, so both
        // fixtures have arrived.
        Banc.Frames(40);
        Assert.Equal(51.2f, mb.pivotTilt.transform.localEulerAngles.x, 1);
        Assert.Equal(76.8f, lyre.pivotTilt.transform.localEulerAngles.x, 1);
        // continuous: 50 / 5 = 10 degrees a frame, tilt the other way
        float pan = tourne.pivotPan.transform.localEulerAngles.y;
        EngineLoop.Step();
        // The modulo matches the 0..360 wrap of Unity Euler angles.
        Assert.Equal((pan + 10f) % 360f, tourne.pivotPan.transform.localEulerAngles.y, 1);
        Assert.True(tourne.GetComponent<MouvementTilt>().angle < 0);

        // the speed channel (target: pan) slows pan and tilt: 10000 ms for the travel
        c.Envoyer(0, (3, 0), (4, 255));
        Assert.Equal(10000f, lyre.GetComponent<MouvementPan>().vitesseEffets);
        Assert.Equal(10000f, lyre.GetComponent<MouvementTilt>().vitesseEffets);
        float tilt = lyre.pivotTilt.transform.localEulerAngles.x;
        EngineLoop.Step();
        // One frame at 10000 ms for 270 degrees is 270 / 10000 × 1000 / 60 = 0.45 degrees.
        Assert.Equal(tilt - 270f / 10000f * 1000f / 60f, lyre.pivotTilt.transform.localEulerAngles.x, 2);
        // frames that change only another fixture's channel: the tilt goes on
        c.Envoyer(0, (3, 0), (4, 255), (30, 255));
        c.Envoyer(0, (3, 0), (4, 255), (30, 0));
        // Three engine steps so far (one direct step and one inside each Envoyer), so 3 × 0.45 =
        // 1.35 degrees below tilt.
        Assert.Equal(tilt - 3 * 270f / 10000f * 1000f / 60f, lyre.pivotTilt.transform.localEulerAngles.x, 2);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
    [Fact]
    public void ZoomIrisFocusFrostGobosEtRendu()
    {
        Scene s = Banc.Demarrer();
        Console c = Relier(s);
        // Frost has a 0..127 preset with a parameter range of 20..100 and a pulse preset above it
        // (nType 2). Zoom has a single pulse preset, with angleMin and angleMax given high first.
        Profil(s, "Givre", "typeObjet3D=\"MH/MH1.png\" puissanceLampe=\"575\" BeamOpening=\"16\"",
            Canal("Frost", "Frost", "type=\"LP_PR_FROST\" valeurMin=\"0\" valeurMax=\"127\" ParamMin=\"20\" ParamMax=\"100\"",
                "type=\"LP_PR_FROST_PULSE\" valeurMin=\"128\" valeurMax=\"255\" ParamMin=\"1\" ParamMax=\"5\" nType=\"2\"")
            + "<Channel nameChannel=\"Zoom\" effet=\"Zoom\" angle=\"20\" angleMin=\"40\" angleMax=\"10\">"
            + "<Preset type=\"LP_PR_ZOOM_PULSE\" valeurMin=\"0\" valeurMax=\"255\" ParamMin=\"300\" ParamMax=\"300\" /></Channel>");
        // l[4] is a second lyre at address 70 and l[5] a second laser at 90, used to show that
        // materials are not shared between fixtures.
        List<Projecteur> l = Patcher(s, Fx("Lyre", 10), Fx("Multibeam", 30), Fx("Laser", 40), Fx("Givre", 60), Fx("Lyre", 70), Fx("Laser", 90));
        Projecteur lyre = l[0], mb = l[1], laser = l[2], givre = l[3];
        effect cookie = lyre.GetComponent<effect>();
        Vector3 cone = lyre.cone.transform.localScale;
        // zoom 40, iris 10 %, focus 20 %, full frost, gobo 2, render type 1; the multi-beam's source moves back;
        // the second lyre: focus 80 %, no frost, blue; the second laser: green. Each fixture keeps its own materials.
        c.Envoyer(0, (15, 199), (16, 199), (17, 51), (18, 255), (19, 20), (32, 255), (48, 200), (60, 0), (77, 204), (78, 0), (81, 150), (91, 100));
        Assert.Equal(40f, lyre.mLight.spotAngle, 3);
        Assert.Equal(0.1f, cookie.mat.GetFloat("_Iris"), 3);
        Assert.Equal(0.2f, lyre.listeMatVolumetric[0].GetFloat("_Focus"), 3);
        Assert.Equal(1f, lyre.ListeProj[0].material.GetFloat("_Focus"), 3);
        Assert.Equal((Color.white, Color.blue), (lyre.listeMatVolumetric[0].GetColor("_Color"), l[4].listeMatVolumetric[0].GetColor("_Color")));
        Assert.Equal((Color.red, Color.green), (laser.listeMatVolumetric[0].GetColor("_Color"), l[5].listeMatVolumetric[0].GetColor("_Color")));
        // The cone's width must double compared with its scale before the frame.
        Assert.Equal(2f * cone.x, lyre.cone.transform.localScale.x, 3);
        Texture2D gobo = (Texture2D)cookie.mat.GetTexture("_MainTex");
        var attendu = new Texture2D(2, 2);
        // The expected gobo is decoded from the same file the fixture should use, and the two are
        // compared pixel by pixel.
        attendu.LoadImage(File.ReadAllBytes(Path.Combine(s.dossierApp, "System/Gobos/Gobo1.png")));
        Assert.Equal(attendu.GetPixels(), gobo.GetPixels());
        Assert.Equal(30f, mb.mLight.spotAngle, 3);
        // The source moves back along z so a 0.2 offset subtends half of the 30-degree spot angle:
        // z = -0.2 / tan(15°).
        Assert.Equal(-0.2f / Mathf.Tan(15f * Mathf.Deg2Rad), mb.mLight.transform.localPosition.z, 3);
        Assert.Equal(1f, laser.listeMatVolumetric[0].GetFloat("_TypeRendu"));
        Assert.Equal(1, laser.laserRenderer.typeRendu);
        Assert.Equal(1.2f, givre.scaleFrost, 3);   // frost 20..100 %: 20 % at 0

        // wheel turning, gobo shake, zoom / iris / frost pulses: each frame moves on
        c.Envoyer(0, (15, 255), (16, 255), (19, 100), (20, 255), (60, 128), (61, 0));
        Assert.Equal(36f / 95f * 100f * 0.1f, cookie.mat.GetVector("_RotationGoboSpeed").x, 3);
        // One sample per frame: spot angle, iris, shake and frost scale.
        var vus = new List<(float, float, float, float)>();
        for (int i = 0; i < 4; i++)
        {
            EngineLoop.Step();
            vus.Add((lyre.mLight.spotAngle, cookie.mat.GetFloat("_Iris"), cookie.mat.GetFloat("_Shake"), givre.scaleFrost));
        }
        Assert.Equal(4, vus.Select(v => v.Item1).Distinct().Count());
        Assert.Equal(4, vus.Select(v => v.Item2).Distinct().Count());
        // The shake only has to vary, not differ on every frame.
        Assert.True(vus.Select(v => v.Item3).Distinct().Count() > 1);
        Assert.Equal(4, vus.Select(v => v.Item4).Distinct().Count());
        // the zoom pulse between 40 and 10 given in that order (5 degrees a frame) keeps falling from the top
        Banc.Frames(16);
        var angles = new List<float>();
        // The Step sits in the increment clause, so the first angle is read before any further
        // step.
        for (int i = 0; i < 8; i++, EngineLoop.Step()) angles.Add(givre.mLight.spotAngle);
        Assert.True(angles.Max() >= 35f, string.Join(" ", angles));
        // released (-1), the frost pulse stops; at the top of its range (period 0) it stays a number
        givre.GetComponent<Frost>().Modifier(givre.listeChannel[0].listePreset[1], -1);
        Banc.Frames(2);
        Assert.Equal(1f, givre.scaleFrost);
        // 255 is the top of the frost pulse range. Three frames later the scale is still exactly
        // 1, a plain number.
        c.Envoyer(0, (60, 255));
        Banc.Frames(3);
        Assert.Equal(1f, givre.scaleFrost);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
    [Fact]
    public void PatchDuplicationFaisceauxAdressesOmbresQualite()
    {
        Scene s = Banc.Demarrer();
        // The lyre is given the explicit name "Face" on universe 1, and the dimmer takes the
        // default name.
        List<Projecteur> l = Patcher(s, Fx("Lyre", 10, 1, "Face"), Fx("Dimmer", 0));
        Projecteur lyre = l[0];
        Assert.Equal(("Face", s.lesObjets.transform), (lyre.name, lyre.transform.parent));
        Assert.Contains(lyre.gameObject, s.objectManager.listeObjets);

        // a copy on the same patch, beside the original
        lyre.GetComponent<GizmoSelect>().Select2();
        // Duplicates the selection made by Select2; the copy is appended at the end of
        // listeProjecteur.
        s.objectManager.dupliquer();
        Projecteur copie = s.patchManager.listeProjecteur.Last();
        // Two patched fixtures plus the copy.
        Assert.Equal(3, s.patchManager.listeProjecteur.Count);
        Assert.Equal(("Lyre", 10, 1), (copie.profile.nomProfile, copie.adresseDmxDepart, copie.univers));
        Assert.True(copie.transform.position.x > lyre.transform.position.x);

        s.patchManager.DesactiverAllProjector();
        Assert.False(lyre.ListeProj[0].enabled);
        Assert.False(copie.cone.activeSelf);
        s.patchManager.ActiverAllProjector();
        Assert.True(lyre.ListeProj[0].enabled);
        Assert.True(copie.cone.activeSelf);

        s.modeManager.ShowAdresseDmx.isOn = true;
        s.modeManager.AfficherCacherAdresseDmx();
        Assert.True(lyre.worldUi.gameObject.activeSelf);
        // The label shows address and universe counted from 1: address 10 on universe 1 reads "11
        // (2)", and 0 on 0 reads "1 (1)".
        Assert.Equal("11 (2)", lyre.worldUi.infos.text);
        Assert.Equal("1 (1)", l[1].worldUi.infos.text);

        // The shadow toggle applies to every light at once, which is checked on both fixtures.
        s.config.toggleOmbre.isOn = false;
        Assert.Equal(LightShadows.None, lyre.mLight.shadows);
        s.config.toggleOmbre.isOn = true;
        Assert.Equal(LightShadows.Soft, l[1].mLight.shadows);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void PasDeProjecteurAuDelaDuPlafondDemo()
    {
        Scene s = Banc.Demarrer();
        // nbProj + 1 dimmers at addresses 0..nbProj, one more than the limit allows.
        Fixture[] f = Enumerable.Range(0, SocketClient.Limit.nbProj + 1).Select(i => Fx("Dimmer", i)).ToArray();
        Assert.False(s.objectManager.fenetreDemo.activeSelf);
        List<Projecteur> l = Patcher(s, f);
        Assert.Equal(SocketClient.Limit.nbProj, l.Count);
        // The extra fixture is the one named "Dimmer" followed by nbProj, by Fx's default naming.
        Assert.DoesNotContain(l, p => p.nomProj == "Dimmer" + SocketClient.Limit.nbProj);
        Assert.True(s.objectManager.fenetreDemo.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ModesSimulationEditionFaisceauxAmbiance()
    {
        Scene s = Banc.Demarrer();
        Projecteur lyre = Patcher(s, Fx("Lyre", 0))[0];
        // Single-bit masks for the two layers, used to test the camera's culling mask.
        int projector = 1 << LayerMask.NameToLayer("projector"), infoDmx = 1 << LayerMask.NameToLayer("InfoDmx");
        // The ambient colours are set before switching so each mode is seen applying its own
        // colour.
        s.sceneManager.ambientEdit = new Color(0.6f, 0.6f, 0.6f);
        s.sceneManager.ambientSim = new Color(0.1f, 0.1f, 0.1f);

        s.modeManager.ShowAdresseDmx.isOn = true;
        s.modeManager.Edition(true);
        Assert.Equal(ModeManager.TypeMode._EDITOR, ModeManager.mode);
        Assert.Equal(s.sceneManager.ambientEdit, RenderSettings.ambientLight);
        Assert.Equal(0, s.camera.cullingMask & projector);
        Assert.False(lyre.ListeProj[0].enabled);
        Assert.True(s.modeManager.lesMenus.activeSelf);

        s.modeManager.Simulation(false);
        Assert.Equal(ModeManager.TypeMode._SIMULATOR, ModeManager.mode);
        Assert.Equal(s.sceneManager.ambientSim, RenderSettings.ambientLight);
        Assert.Equal(0.1f, s.modeManager.sliderAmbient.value, 3);
        // Masking both bits checks that projectors are drawn and DMX labels are hidden at the same
        // time.
        Assert.Equal(projector, s.camera.cullingMask & (projector | infoDmx));
        Assert.True(lyre.ListeProj[0].enabled);
        Assert.False(s.modeManager.lesMenus.activeSelf);

        // beams <-> DMX labels
        if (!ModeManager.bShowBeam) s.modeManager.showBeam();
        s.modeManager.showBeam();
        Assert.Equal(infoDmx, s.camera.cullingMask & (projector | infoDmx));
        Assert.False(lyre.cone.activeSelf);
        s.modeManager.showBeam();
        Assert.Equal(projector, s.camera.cullingMask & (projector | infoDmx));
        Assert.True(lyre.cone.activeSelf);

        // the ambient slider in simulation, and the auto patch setting
        s.modeManager.sliderAmbient.value = 0.5f;
        s.modeManager.changeAmbient();
        Assert.Equal((new Color(0.5f, 0.5f, 0.5f), 0.3f), (RenderSettings.ambientLight, s.modeManager.lightCam.intensity));
        foreach (bool auto in new[] { false, true })   // ends on the default (the setting is static)
        {
            s.modeManager.patchAutoToggle.isOn = auto;
            s.modeManager.PatchAutomatique();
            Assert.Equal(auto, ConfigManager.patchAuto);
        }
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void NombreUnivers()
    {
        Scene s = Banc.Demarrer();
        ComBoBoxAction choix = s.Get<ComBoBoxAction>();
        choix.panel.SetActive(true);
        choix.changeSelected(2);
        Assert.Equal(32, choix.nbUnivers);
        Assert.Equal("32", choix.texteTop.text);
        Assert.False(choix.panel.activeSelf);
        choix.changeSelected(7);   // unknown index: 8
        Assert.Equal(8, choix.nbUnivers);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
