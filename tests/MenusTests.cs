/*
 * Drives the started program through its menu bar and checks what each choice leaves behind: open
 * panels, camera limits, panel heights, language labels, manual paths, partner branding and the
 * unit of new scenes. Each test starts a scene with Banc, either in place, from a copied app
 * folder, under another platform or with partner key files written beside the program. It then
 * calls menu methods directly and asserts on fields and on files the program writes. Language is
 * static state, so tests that switch it reset LangueManager.current to French in a finally block,
 * and every test ends by checking that the engine loop counted no exceptions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Menus, manuals, languages, partner branding, units, global services.</summary>
public class MenusTests
{
    /// <summary>
    /// Vertical anchored position of a UI element, used to see how far panels are pushed down when
    /// a menu opens.
    /// </summary>
    static float Y(Component c) => c.GetComponent<RectTransform>().anchoredPosition.y;

    /// <summary>Starts the program as the host runs it on another platform.</summary>
    static Scene DemarrerSous(RuntimePlatform p)
    {
        // The platform is set from the engine's reset hook, so it is already changed while
        // Banc.Demarrer builds the scene.
        Action a = () => Application.platform = p;
        EngineLoop.OnReset += a;
        // The handler is removed in finally, even when startup throws, so later starts run on the
        // default platform again.
        try { return Banc.Demarrer(); } finally { EngineLoop.OnReset -= a; }
    }

    /// <summary>Starts the program from its folder (the working directory) with partner key files beside it.</summary>
    static Scene DemarrerAvecCles(params string[] cles)
    {
        // Each call works on a fresh copy of the app folder, so key files written here reach no
        // other test; the current directory is kept to be restored.
        string app = Banc.CopieApp(), cwd = Directory.GetCurrentDirectory();
        // The key files are written empty, so the tests rely on their presence alone.
        foreach (string c in cles) File.WriteAllText(Path.Combine(app, c), "");
        Directory.SetCurrentDirectory(app);
        // The working directory is process-wide, so it goes back in finally whether or not startup
        // succeeds.
        try { return Banc.Demarrer(app); } finally { Directory.SetCurrentDirectory(cwd); }
    }

    /// <summary>
    /// Inactive children are searched too (the true argument), so labels of closed menus can be
    /// read; First throws if no localized label carries the key.
    /// </summary>
    static Text Libelle(GameObject panneau, string cle) => panneau.GetComponentsInChildren<MyLocalization>(true).First(l => l.key == cle).texte;

    /// <summary>
    /// Expected text for a key, read straight from the language file named by the language index,
    /// such as System/Langues/1.txt for English.
    /// </summary>
    static string Texte(Scene s, int langue, string cle)
    {
        // Lines have the form key=text; the match includes the equals sign, so a key is never
        // matched by a longer key that starts with it.
        string l = File.ReadAllLines(Path.Combine(s.dossierApp, "System", "Langues", langue + ".txt")).First(x => x.StartsWith(cle + "="));
        // Drops the key and the equals sign: for a key of 7 letters the text starts at index 8.
        return l.Substring(cle.Length + 1);
    }

    /// <summary>The path the code hands to the system viewer: an opener put first on PATH writes down what the shell gives it.</summary>
    static void Pdf(Action clic, string chemin)
    {
        // A private temp folder holds the fake opener, named xdg-open, and the file it writes.
        string dossier = Directory.CreateTempSubdirectory().FullName, recu = Path.Combine(dossier, "recu"), ouvreur = Path.Combine(dossier, "xdg-open"), path = Environment.GetEnvironmentVariable("PATH");
        // The shell script writes its first argument, the path it is asked to open, into the recu
        // file with no newline, so the file holds the exact path.
        File.WriteAllText(ouvreur, "#!/bin/sh\nprintf %s \"$1\" > '" + recu + "'\n");
        // The script needs both read and execute bits, since the shell reads it in order to run
        // it.
        File.SetUnixFileMode(ouvreur, UnixFileMode.UserRead | UnixFileMode.UserExecute);
        // With the folder first on PATH, the program's opener lookup finds the fake script before
        // any other; PATH is restored in finally.
        Environment.SetEnvironmentVariable("PATH", dossier + ":" + path);
        try { clic(); } finally { Environment.SetEnvironmentVariable("PATH", path); }
        // The opener may run after the click returns, so the file is polled up to 200 times at 25
        // ms, about five seconds, until it exists and is non-empty; if it never appears, the read
        // below fails.
        for (int i = 0; i < 200 && !(File.Exists(recu) && File.ReadAllText(recu) != ""); i++) System.Threading.Thread.Sleep(25);
        // Manual paths are Application.dataPath plus a part that climbs one folder, e.g. dataPath
        // + "/../Manuals/...".
        Assert.Equal(Application.dataPath + chemin, File.ReadAllText(recu));
    }

    [Fact]
    public void MenusPanneauxEtVerrou()
    {
        Scene s = Banc.Demarrer();
        MenuBarController m = s.menuBar;
        Assert.Equal(0.3f, m.gaoOnTop.GetComponent<Image>().color.a, 3);    // no pinning on Linux
        Assert.False(m.windowOnTop.enabled);
        Assert.True(m.VerrousBarre);    // a first start locks the bar
        Assert.Equal("cadenasLock", m.image.sprite.name);
        // Opening the File panel raises the camera's upper limit to 150 and pushes the texture
        // window and the truss panel down to -100.
        m.AfficherPanelFichier();
        Assert.True(m.panelFichier.activeSelf);
        Assert.Equal(150, s.cameraManager.limiteHaute);
        Assert.Equal(-100f, Y(s.fenetreTexture));
        Assert.Equal(-100f, Y(s.trussManager.panelTruss.transform));
        // Switching to the Scene panel closes File and brings the truss panel back up to -50.
        m.AfficherPanelScene();
        Assert.False(m.panelFichier.activeSelf);
        Assert.True(m.panelScene.activeSelf);
        Assert.Equal(-50f, Y(s.trussManager.panelTruss.transform));
        // The language panel opens over the Scene panel rather than replacing it.
        m.AfficherPanelLangue();
        Assert.True(m.panelLangue.activeSelf && m.panelScene.activeSelf);
        m.ChangePositionCameraDessus();    // locked: the menu stays open
        Assert.True(m.panelScene.activeSelf);
        // Unlocking swaps the padlock sprite; from then on a camera change closes every open menu
        // and restores the limit of 40 and the heights of -50.
        m.verrouillerBarre();
        Assert.False(m.VerrousBarre);
        Assert.Equal("cadenas", m.image.sprite.name);
        m.ChangePositionCameraFace();
        Assert.False(m.panelScene.activeSelf || m.panelLangue.activeSelf);
        Assert.Equal(40, s.cameraManager.limiteHaute);
        Assert.Equal(-50f, Y(s.fenetreTexture));
        Assert.Equal(-50f, Y(s.trussManager.panelTruss.transform));
        // Opening the truss panel hides the texture window, and OuvrirWindow brings that window
        // back.
        m.afficherPanelTruss();
        Assert.False(s.fenetreTexture.gameObject.activeSelf);
        Assert.True(s.trussManager.panelTruss.activeSelf);
        s.fenetreTexture.OuvrirWindow();
        Assert.True(s.fenetreTexture.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void EpinglerSurWindows()
    {
        // Started as a Windows player, where pinning is available, unlike the Linux start in the
        // previous test.
        Scene s = DemarrerSous(RuntimePlatform.WindowsPlayer);
        MenuBarController m = s.menuBar;
        // Pinning is a toggle: the first call pins the window and shows the pin image, and the
        // second undoes both.
        m.EpinglerWindows();
        Assert.True(m.windowOnTop.epingle);
        Assert.True(m.bWindowTop && m.imageOnTop.activeSelf);
        m.EpinglerWindows();
        Assert.False(m.windowOnTop.epingle);
        Assert.False(m.bWindowTop || m.imageOnTop.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void AProposEtManuels()
    {
        Scene s = Banc.Demarrer();
        MenuBarController m = s.menuBar;
        m.AfficherPanelAide();
        // Opening About from the help panel closes the help panel.
        m.OpenAbout();
        Assert.True(m.panelAbout2.activeSelf);    // the standard build has no partner name
        Assert.False(m.panelAide.activeSelf);
        m.CloseAbout();
        Assert.False(m.panelAbout2.activeSelf);
        // The partner About button opens its panel even in the standard build.
        s.oemManager.buttonAPropos.onClick.Invoke();
        Assert.True(s.oemManager.panelAbout.activeSelf);

        m.activerFenetreAide();    // French: the French manual window
        Assert.True(m.gaoManuelFr.activeSelf);
        // The manual window raises the camera limit to 250; verifierPanelManuel closes it again.
        Assert.Equal(250, s.cameraManager.limiteHaute);
        m.verifierPanelManuel();
        Assert.False(m.gaoManuelFr.activeSelf);
        // In French, manual index 3 resolves under Manuals/studio/fr.
        Pdf(() => m.afficherManualFr(3), "/../Manuals/studio/fr/Comment animer la scene 3D.pdf");
        try
        {
            // Manuals follow the current language: in English the same help entry opens the
            // English window and paths under studio/en, and in Chinese under studio/cn.
            m.ChangerLangueAnglais();
            m.afficherFenetreManuel();
            Assert.True(m.gaoManuelEn.activeSelf);
            m.AfficherPanelAide();
            Pdf(() => m.afficherManual(0), "/../Manuals/studio/en/How to create a stage.pdf");
            // Opening a manual from the help panel closes that panel.
            Assert.False(m.panelAide.activeSelf);
            m.ChangerLangueChinois();
            Pdf(() => m.afficherManual(1), "/../Manuals/studio/cn/How to manage 3D lighting fixtures cn.pdf");
        }
        finally { LangueManager.current = 0; }
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void QuatorzeLanguesGardeesDans3DIni()
    {
        Scene s = Banc.Demarrer();
        MenuBarController m = s.menuBar;
        // the menu's choices, ChangerLangueFrancais ... ChangerLangueGrec, in TypeLangue order
        Action<int> choix = i => typeof(MenuBarController).GetMethod("ChangerLangue" + ((LangueManager.TypeLangue)i).ToString().Substring(1)).Invoke(m, null);
        // The fourteen highlights are listed in TypeLangue order, so index k belongs to language
        // k; choix drops the enum name's leading underscore, so _Anglais calls
        // ChangerLangueAnglais.
        GameObject[] fonds = { m.fondFrancais, m.fondAnglais, m.fondChinois, m.fondJaponais, m.fondEspagnol, m.fondRusse, m.fondAllemand,
            m.fondNeerlandais, m.fondItalien, m.fondPortugais, m.fondCoreen, m.fondPolognais, m.fondTcheque, m.fondGrec };
        try
        {
            // Languages run from 13 down to 1, so the last choice is English, which Quit must then
            // save; French, index 0, is kept for the check after the restart.
            for (int i = 13; i >= 1; i--)
            {
                m.AfficherPanelLangue();
                // Each choice must close the language panel, light exactly one highlight (the
                // chosen one) and relabel both open and closed menus from that language's file.
                choix(i);
                Assert.Equal((LangueManager.TypeLangue)i, s.langueManager.currentLangue);
                Assert.Equal(new[] { i }, Enumerable.Range(0, 14).Where(k => fonds[k].activeSelf));
                Assert.False(m.panelLangue.activeSelf);
                Assert.Equal(Texte(s, i, "fichier"), Libelle(m.panelMenuBar, "fichier").text);    // labels shown
                Assert.Equal(Texte(s, i, "edition"), Libelle(s.modeManager.gameObject, "edition").text);
                m.AfficherPanelFichier();
                Assert.Equal(Texte(s, i, "nouvelleScene"), Libelle(m.panelFichier, "nouvelleScene").text);    // label of a closed menu
            }
            // Quitting writes the current language index into 3D.ini in the app folder, here as
            // langue:1.
            Application.Quit();
            Assert.Contains("langue:1", File.ReadAllLines(Path.Combine(s.dossierApp, "3D.ini")));

            // A restart from the same folder reads 3D.ini back and comes up in English.
            s = Banc.Demarrer(s.dossierApp);
            Assert.Equal(LangueManager.TypeLangue._Anglais, s.langueManager.currentLangue);
            Assert.Equal("File", Libelle(s.menuBar.panelMenuBar, "fichier").text);
            s.menuBar.ChangerLangueFrancais();
            s.menuBar.AfficherPanelFichier();
            Assert.Equal(Texte(s, 0, "nouvelleScene"), Libelle(s.menuBar.panelFichier, "nouvelleScene").text);
            Assert.True(s.menuBar.fondFrancais.activeSelf && !s.menuBar.fondAnglais.activeSelf);
        }
        finally { LangueManager.current = 0; }
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void LangueInconnueOuTexteManquant()
    {
        string app = Banc.CopieApp();
        string anglais = Path.Combine(app, "System", "Langues", "1.txt");
        // The English file loses its nouvelleScene line, while other keys such as quitter keep
        // their text.
        File.WriteAllLines(anglais, File.ReadAllLines(anglais).Where(l => !l.StartsWith("nouvelleScene=")));
        Scene s = Banc.Demarrer(app);
        try
        {
            s.menuBar.ChangerLangueAnglais();
            s.menuBar.AfficherPanelFichier();
            Assert.Equal("nouvelleScene", Libelle(s.menuBar.panelFichier, "nouvelleScene").text);    // a missing text shows its key
            Assert.Equal(Texte(s, 1, "quitter"), Libelle(s.menuBar.panelFichier, "quitter").text);
            Application.Quit();
            string ini = Path.Combine(app, "3D.ini");
            // The saved language is replaced by 99, past the last index, 13.
            File.WriteAllLines(ini, File.ReadAllLines(ini).Select(l => l.StartsWith("langue:") ? "langue:99" : l));
            s = Banc.Demarrer(app);    // an index past the 14 languages starts in French
            Assert.Equal(LangueManager.TypeLangue._Francais, s.langueManager.currentLangue);
            Assert.Equal("Fichier", Libelle(s.menuBar.panelMenuBar, "fichier").text);
        }
        finally { LangueManager.current = 0; }
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void MarquesPartenaires()
    {
        // With no key file the build is unbranded: no logo, an empty window title, metres and a
        // white menu bar.
        Scene s = DemarrerAvecCles();
        Assert.Equal(IdOEM.OEM_NONE, s.oemManager.idOem);
        Assert.Null(s.oemManager.imageLogo.sprite);
        Assert.Equal("", s.Get<WindowOnTop>().titre);
        Assert.True(s.menuBar.toggleUniteMetre.isOn);
        Assert.Equal(Color.white, s.menuBar.panelMenuBar.GetComponent<Image>().color);

        // Each start copies a fresh app folder, so only the key file written for it is present.
        s = DemarrerAvecCles("mirofen.cfg");
        Assert.Equal(IdOEM.OEM_MIROFEN, s.oemManager.idOem);
        Assert.NotEqual("", s.Get<WindowOnTop>().titre);
        s.oemManager.buttonAPropos.onClick.Invoke();
        Assert.True(s.oemManager.panelAbout.activeSelf);

        s = DemarrerAvecCles("vallatra.cfg");
        Assert.Equal(IdOEM.OEM_VALLATRA, s.oemManager.idOem);
        // In branded builds the scene title shows the software name, and the pinned-window title
        // is a prefix of that name once trimmed.
        Assert.Equal(s.sceneManager.nomLogiciel, s.sceneManager.titre.text);
        Assert.StartsWith(s.Get<WindowOnTop>().titre, s.sceneManager.nomLogiciel.Trim());
        Assert.Equal("icone", s.oemManager.imageLogo.sprite.name);
        s.oemManager.buttonAPropos.onClick.Invoke();
        // This partner has its own About panel, shown in place of the common one.
        Assert.True(s.oemManager.panelAboutSeltator.activeSelf && !s.oemManager.panelAbout.activeSelf);

        s = DemarrerAvecCles("marqlighting.cfg");
        Assert.Equal(IdOEM.OEM_PELBETEC_LIGHTING, s.oemManager.idOem);
        Assert.Equal(s.sceneManager.nomLogiciel, s.sceneManager.titre.text);
        Assert.StartsWith(s.Get<WindowOnTop>().titre, s.sceneManager.nomLogiciel.Trim());
        // This partner's build defaults to feet, tints the menu bar with the skin colour and uses
        // its own padlock sprite.
        Assert.False(s.menuBar.toggleUniteMetre.isOn);    // feet by default
        Assert.Equal(s.Get<SkinManager>().couleurSkin, s.menuBar.panelMenuBar.GetComponent<Image>().color);
        Assert.Equal("cadenasLockPelbetec", s.menuBar.image.sprite.name);
        // newScene carries the toggle's feet setting into the static unit.
        s.menuBar.newScene();
        Assert.Equal(ConvertisseurManager.TypeUnitee._Pieds, ConvertisseurManager.unitee);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void PartenaireOrdreDesClesEtManuels()
    {
        // Both key files are present, so the result shows which one is looked for first.
        Scene s = DemarrerAvecCles("marqlighting.cfg", "vallatra.cfg");
        Assert.Equal(IdOEM.OEM_VALLATRA, s.oemManager.idOem);    // vallatra is looked for before marqlighting

        s = DemarrerAvecCles("marqlighting.cfg");
        s.menuBar.activerFenetreAide();    // this partner has no French manual window
        Assert.True(s.menuBar.gaoManuelEn.activeSelf);
        Assert.False(s.menuBar.gaoManuelFr.activeSelf);
        // For this partner, manual paths sit directly under Manuals, without the studio and
        // language folders.
        Pdf(() => s.menuBar.afficherManual(2), "/../Manuals/How to assemble trusses.pdf");
        Pdf(() => s.menuBar.afficherManual(0), "/../Manuals/How to create a stage.pdf");
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void MetresOuPieds()
    {
        Scene s = Banc.Demarrer();
        // The unit is picked on the new-scene toggle, and newScene applies it to the static unit.
        s.menuBar.AfficherNouvelleScene();
        s.menuBar.toggleUniteMetre.isOn = false;
        s.menuBar.newScene();
        Assert.Equal(ConvertisseurManager.TypeUnitee._Pieds, ConvertisseurManager.unitee);
        // The default room is 20 m wide, shown as 20 / 0.3048 = 65.62 ft.
        Assert.Equal("65.62", s.reglage.inputX.text);    // the 20 m room
        GameObject cube = Banc.Importer(s, "Cube");
        Banc.Frames(1);
        // A 1 m cube shows as 3.28 ft, and a typed 10 ft becomes 3.048 m in world space: fields
        // convert while transforms stay in metres.
        Assert.Equal("3.28", s.objectManager.scaleX.text);
        Banc.Saisir(s.objectManager.positionX, "10");
        Assert.Equal(3.048f, cube.transform.position.x, 3);
        // A typed 50 ft room width is stored as 15.24 m.
        Banc.Saisir(s.reglage.inputX, "50");
        Assert.Equal(15.24f, s.reglage.dimension.x, 2);

        s.menuBar.AfficherNouvelleScene();
        s.menuBar.toggleUniteMetre.isOn = true;
        s.menuBar.newScene();
        Assert.Equal(ConvertisseurManager.TypeUnitee._Metrique, ConvertisseurManager.unitee);
        Assert.Equal("15.24", s.reglage.inputX.text);    // the same 50 ft room, in metres
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
