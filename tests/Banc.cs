using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The test bench: a copy of app/ per scene, the scene the start builds, frames, keys and typing as a user does them.</summary>
public static class Banc
{
    static string source;

    /// <summary>A fresh copy of the repository's app/ folder (without 3D.ini), so a test writes only there.</summary>
    public static string CopieApp([CallerFilePath] string fichier = "")
    {
        // app/ sits beside tests/ in the repository
        source ??= Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(fichier)), "app");
        string dest = Path.Combine(Path.GetTempPath(), "simu-tests", Guid.NewGuid().ToString("N"));
        foreach (string f in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string rel = Path.GetRelativePath(source, f);
            if (rel == "3D.ini") continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dest, rel)));
            File.Copy(f, Path.Combine(dest, rel));
        }
        return dest;
    }

    /// <summary>Starts the program on a folder (a fresh copy by default) and lets it run its start-up.</summary>
    public static Scene Demarrer(string app = null, int frames = 90)
    {
        Scene s = SceneBuilder.Construire(app ?? CopieApp());
        Frames(frames);
        return s;
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            EngineLoop.Step();
    }

    /// <summary>One key press (down for one frame), with modifier keys held.</summary>
    public static void Touche(KeyCode k, params KeyCode[] modificateurs)
    {
        foreach (KeyCode m in modificateurs) Input.SetKey(m, true);
        Input.SetKey(k, true);
        EngineLoop.Step();
        Input.SetKey(k, false);
        foreach (KeyCode m in modificateurs) Input.SetKey(m, false);
        EngineLoop.Step();
    }

    /// <summary>A primitive added from the preview panel, as its Import button does.</summary>
    public static GameObject Importer(Scene s, string forme = "Cube")
    {
        s.objetSimple.creationObjet3D(forme);
        s.objetSimple.Importer();
        EngineLoop.Step();
        return s.objectManager.listeObjets[s.objectManager.listeObjets.Count - 1];
    }

    /// <summary>A fixture from the patch, as SceneManager.chargerPatch makes it.</summary>
    public static Projecteur Lumiere(Scene s, string profil, string nom, int adresse = 0, int univers = 0)
    {
        Projecteur p = s.patchManager.CreerProjecteur(new Fixture { name = nom, nomProfile = profil, adresse = adresse, univers = univers });
        EngineLoop.Step();
        return p;
    }

    public static void Proche(Vector3 attendu, Vector3 reel)
    {
        Assert.True(Vector3.Distance(attendu, reel) < 1e-3f, attendu + " != " + reel);
    }

    public static PointerEventData Pointeur(float x, float y, PointerEventData.InputButton b = PointerEventData.InputButton.Left)
    {
        return new PointerEventData(EventSystem.current) { position = new Vector2(x, y), button = b };
    }

    /// <summary>A click on a window's button, found by its name.</summary>
    public static void Cliquer(Component fenetre, string bouton)
    {
        fenetre.transform.Find(bouton).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>Types a text in a field and presses Enter.</summary>
    public static void Saisir(InputField champ, string texte)
    {
        EventSystem.current.SetSelectedGameObject(champ.gameObject);
        champ.text = texte;
        champ.OnSubmit(null);
        EventSystem.current.SetSelectedGameObject(null);
    }
}
