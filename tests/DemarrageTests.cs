using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start: a first run without 3D.ini, then a second run that reads it back and reopens the last scene.</summary>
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
        s.objetSimple.creationObjet3D("Cube");
        s.objetSimple.Importer();
        Banc.Frames(2);
        string chemin = Path.Combine(app, "derniere.csd");
        s.sceneManager.sauverScene(chemin);
        Application.Quit();
        Assert.True(EngineLoop.QuitRequested);
        Assert.Contains("saveName:" + chemin, File.ReadAllLines(Path.Combine(app, "3D.ini")));
        Assert.Equal(0, EngineLoop.ExceptionCount);

        // second run: the settings are read back and the last scene is reopened
        s = Banc.Demarrer(app);
        Assert.True(s.config.ini3D);
        Assert.Equal(chemin, s.sceneManager.nomScene);
        Assert.StartsWith("Cube", Assert.Single(s.objectManager.listeObjets).name);
        Assert.Equal("derniere.csd | ", ConfigManager.infosBarre.text);
        Assert.Equal(0, EngineLoop.ExceptionCount);

        // the program itself prints what it did
        var sortie = new StringWriter();
        var avant = System.Console.Out;
        System.Console.SetOut(sortie);
        int code = Program.Main(new[] { "--app", app, "--frames", "120" });
        System.Console.SetOut(avant);
        Assert.Equal(0, code);
        Assert.Contains("(3D.ini found)", sortie.ToString());
        Assert.Contains("scene: \"" + chemin + "\"", sortie.ToString());
        Assert.Contains("objects: 1,", sortie.ToString());
    }
}
