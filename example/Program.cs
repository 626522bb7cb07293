/*
 * Locates the app folder from --app or by walking up from the working and base directories, builds
 * the scene, then steps the engine loop until a quit is requested, and finally prints a summary of
 * the state the scene reached. With --frames N the loop requests a quit every N frames. Without
 * it, frames are paced against real time and Ctrl+C requests the quit. If a second request arrives
 * while the first is still pending, the loop is left outright.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>The start: builds the scene as Unity loads it, then runs the frame loop until the program quits.</summary>
public static class Program
{
    /// <summary>
    /// Set by the Ctrl+C handler, which runs on another thread, and cleared by the loop; volatile
    /// so the loop's read sees that write.
    /// </summary>
    static volatile bool interruption;

    public static int Main(string[] args)
    {
        string app = null;
        int frames = 0;
        // The i + 1 < args.Length bound skips a trailing flag that has no value, and a later
        // repeat of a flag overrides an earlier one; int.Parse throws on a non-numeric --frames
        // value.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--app") app = args[i + 1];
            if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
        }
        // Searched only when --app was absent; the base directory is tried only if the
        // working-directory walk found nothing.
        app ??= TrouverApp(Directory.GetCurrentDirectory()) ?? TrouverApp(AppContext.BaseDirectory);
        if (app == null)
        {
            Console.Error.WriteLine("app/System not found: use --app <dir>");
            return 2;
        }
        Console.WriteLine("app: " + app + (File.Exists(Path.Combine(app, "3D.ini")) ? " (3D.ini found)" : " (no 3D.ini: first start)"));

        Scene scene = SceneBuilder.Construire(app);
        // Ctrl+C closes the window as the user does (a second one stops if the quit is cancelled)
        Console.CancelKeyPress += (o, e) => { e.Cancel = true; interruption = true; };
        var horloge = Stopwatch.StartNew();
        bool fermeture = false;
        // limite is the frame count of the next quit request: with --frames 100 the first comes at
        // frame 100, and if the program still runs, the second at frame 200 breaks out.
        int limite = frames;
        while (!EngineLoop.QuitRequested)
        {
            EngineLoop.Step();
            // until the program quits, one frame per Time.deltaTime of real time
            if (frames == 0 && Time.time * 1000 > horloge.ElapsedMilliseconds)
                Thread.Sleep((int)(Time.time * 1000 - horloge.ElapsedMilliseconds));
            // The first request calls Application.Quit and sets fermeture; reaching a second
            // request means that quit did not end the loop, so the loop stops.
            if ((frames > 0 && EngineLoop.frameCount >= limite) || interruption)
            {
                interruption = false;
                if (fermeture)
                {
                    Console.WriteLine("the quit was cancelled (a confirmation is waiting for an answer): stopping");
                    break;
                }
                // the user closes the window
                fermeture = true;
                limite += frames;
                Application.Quit();
            }
        }
        Rapport(scene);
        return 0;
    }

    /// <summary>
    /// Walks from dossier up to the filesystem root and returns the app folder of the first
    /// ancestor whose app folder holds a System subfolder, or null when none does.
    /// </summary>
    static string TrouverApp(string dossier)
    {
        for (var d = new DirectoryInfo(dossier); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "app", "System"))) return Path.Combine(d.FullName, "app");
        return null;
    }

    static void Rapport(Scene scene)
    {
        Console.WriteLine("frames: " + EngineLoop.frameCount + (EngineLoop.QuitRequested ? ", quit" : ""));
        // Prints an empty status text when ConfigManager.infosBarre is null.
        Console.WriteLine("status bar: \"" + (ConfigManager.infosBarre != null ? ConfigManager.infosBarre.text : "") + "\"");
        Console.WriteLine("scene: \"" + scene.sceneManager.nomScene + "\", patch: \"" + scene.sceneManager.nomPatch + "\"");
        Console.WriteLine("objects: " + scene.objectManager.listeObjets.Count + ", fixtures: " + scene.patchManager.listeProjecteur.Count);
        Console.WriteLine("3D.ini: " + (File.Exists(Path.Combine(scene.dossierApp, "3D.ini")) ? "written" : "absent"));
        Console.WriteLine("exceptions: " + EngineLoop.ExceptionCount);
    }
}
