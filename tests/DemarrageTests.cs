using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start: a first run without 3D.ini, then a second run that reads it back.</summary>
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
        Application.Quit();
        Assert.True(EngineLoop.QuitRequested);
        Assert.True(File.Exists(Path.Combine(app, "3D.ini")));
        Assert.Equal(0, EngineLoop.ExceptionCount);

        // second run: the settings are read back and the last scene is reopened
        s = Banc.Demarrer(app);
        Assert.True(s.config.ini3D);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
