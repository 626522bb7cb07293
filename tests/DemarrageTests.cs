using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start: a first run without 3D.ini, quit from the menu saving the scene, then a second run that reads the settings back and reopens the last scene.</summary>
public class DemarrageTests
{
    [Fact]
    public void PremierPuisSecondDemarrage()
    {
        string app = Banc.CopieApp();
        Scene s = Banc.Demarrer(app);
        // first run: no 3D.ini, so environementDefault gives an indoor new scene
        Assert.True(s.sceneManager.interieur);
        Assert.True(s.reglage.interieurEnv);
        Banc.Importer(s, "Cube");
        DmxTests.Patcher(s, DmxTests.Fx("Lyre", 10, 1));
        s.config.quitterViaSoft();   // the menu's Quit with unsaved changes: the prompt
        Assert.True(s.confirmation.gameObject.activeSelf);
        Assert.False(EngineLoop.QuitRequested);
        var sortie = new StringWriter();
        var avant = System.Console.Out;
        System.Console.SetOut(sortie);
        Banc.Cliquer(s.confirmation, "Sauvegarder");
        Banc.Saisir(s.dialogueFichier.nomFichier, "derniere");
        Banc.Cliquer(s.dialogueFichier, "Valider");   // saved, then the program quits and writes the settings
        System.Console.SetOut(avant);
        Assert.DoesNotContain("no receiver", sortie.ToString());
        Assert.True(EngineLoop.QuitRequested);
        string[] ini = File.ReadAllLines(Path.Combine(app, "3D.ini"));
        string chemin = ini.Single(l => l.StartsWith("saveName:")).Substring(9), patch = Path.Combine(app, "test.cfx");
        Assert.Equal(Path.Combine(app, "derniere.csd"), Path.GetFullPath(chemin));
        Assert.Contains("patchName:" + patch, ini);
        Assert.Equal(0, EngineLoop.ExceptionCount);

        // second run, the program itself: the settings are read back, the last scene and its patch reopen saved, so it quits at once
        sortie = new StringWriter();
        System.Console.SetOut(sortie);
        int code = Program.Main(new[] { "--app", app, "--frames", "120" });
        System.Console.SetOut(avant);
        Assert.Equal(0, code);
        Assert.Contains("(3D.ini found)", sortie.ToString());
        Assert.Contains("frames: 120, quit", sortie.ToString());
        Assert.Contains("status bar: \"derniere.csd | test.cfx\"", sortie.ToString());
        Assert.Contains("scene: \"" + chemin + "\", patch: \"" + patch + "\"", sortie.ToString());
        Assert.Contains("objects: 2, fixtures: 1", sortie.ToString());
        Assert.Contains("exceptions: 0", sortie.ToString());
    }
}
