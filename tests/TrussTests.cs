/*
 * Tests truss pieces through objectManager and trussManager. Piece copies a prefab under
 * racineObjets and calls ImporterTruss, which registers it as an object with an undo action.
 * ajoutTruss then reads three strings: attach/orientation index pairs, the piece's own path, and
 * 'attach,orientation,path' links separated by '|'. The tests check registration, the demo object
 * cap, sphere display in truss mode, and removal from Structure on delete or undo. They also check
 * tolerance of malformed strings and a save and reload round trip.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Truss pieces added, shown in truss mode, deleted or undone, saved and reopened.</summary>
public class TrussTests
{
    /// <summary>What the truss panel does for a piece: a named copy of the prefab under LesObjets, then ImporterTruss.</summary>
    static GameObject Piece(Scene s, int i)
    {
        // Instantiate appends "(Clone)" to the copy's name, so the prefab name is set back; the
        // reload test checks these names.
        GameObject g = Object.Instantiate(s.prefabsTruss[i]);
        g.name = s.prefabsTruss[i].name;
        g.transform.SetParent(s.objectManager.racineObjets.transform);
        s.objectManager.ImporterTruss(g);
        return g;
    }

    static TrussAuto Auto(GameObject g) { return g.GetComponent<TrussAuto>(); }

    [Fact]
    public void AjouterUnePiece()
    {
        Scene s = Banc.Demarrer();
        // Counts are compared with the starting total, since the started scene may already hold
        // objects.
        int avant = s.objectManager.getNbObjets();
        GameObject a = Piece(s, 0), b = Piece(s, 3);
        Banc.Frames(1);
        Assert.Equal(avant + 2, s.objectManager.getNbObjets());
        // New pieces go to the end of listeObjets in the order they were added.
        Assert.Equal(new[] { a, b }, s.objectManager.listeObjets.Skip(s.objectManager.listeObjets.Count - 2));
        Assert.All(new[] { a, b }, g => Assert.Equal("OBJET", g.tag));
        Assert.NotNull(a.GetComponent<GizmoSelect>().targetUI);
        // The last undo action holds only b, so each import records its own action.
        Assert.Equal(new[] { b }, ActionManager.listeActions.Last().listeObjet);
        Assert.False(s.objectManager.fenetreDemo.activeSelf);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void PlafondDemoRefuseLaPiece()
    {
        Scene s = Banc.Demarrer();
        while (s.objectManager.getNbObjets() < SocketClient.Limit.nbObjet) Piece(s, 1);
        int actions = ActionManager.listeActions.Count;
        // One piece past the cap opens fenetreDemo and is neither listed nor recorded as an undo
        // action.
        GameObject trop = Piece(s, 1);
        Assert.True(s.objectManager.fenetreDemo.activeSelf);
        Assert.DoesNotContain(trop, s.objectManager.listeObjets);
        Assert.Equal(SocketClient.Limit.nbObjet, s.objectManager.getNbObjets());
        Assert.Equal(actions, ActionManager.listeActions.Count);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void SpheresDuModeTruss()
    {
        Scene s = Banc.Demarrer();
        GameObject a = Piece(s, 0), b = Piece(s, 1);
        s.objectManager.ajoutTruss(a, "", "", "");
        s.objectManager.ajoutTruss(b, "", "", "");
        // Each piece's attach spheres come from TrussAuto.ListeAttach, flattened across both
        // pieces.
        var spheres = new[] { a, b }.SelectMany(g => Auto(g).ListeAttach).ToList();

        s.objectManager.initTruss();   // truss mode off: the attach points are hidden
        Assert.All(spheres, t => Assert.False(t.gameObject.activeSelf));

        // The file panel is opened first, then the truss menu entry, which places panelTruss at y
        // = -50.
        s.menuBar.AfficherPanelFichier();
        s.menuBar.afficherPanelTruss();   // the menu entry: panel open, truss mode on, spheres shown
        Assert.True(s.trussManager.panelTruss.activeSelf);
        Assert.True(s.trussManager.Actif);
        Assert.Equal(-50f, s.trussManager.panelTruss.GetComponent<RectTransform>().anchoredPosition.y);
        Assert.All(spheres, t => Assert.True(t.gameObject.activeSelf));

        GameObject c = Piece(s, 2);
        s.objectManager.ajoutTruss(c, "", "", "");
        // c's spheres are hidden by hand, so only initTruss can have shown them again.
        Auto(c).ListeAttach.ForEach(t => t.gameObject.SetActive(false));
        s.objectManager.initTruss();   // still in truss mode: the new piece's spheres are shown too
        Assert.All(Auto(c).ListeAttach, t => Assert.True(t.gameObject.activeSelf));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void SupprimerEtAnnulerLAjout()
    {
        Scene s = Banc.Demarrer();
        GameObject a = Piece(s, 0), b = Piece(s, 1);
        // "1|0|" turns on orientation 0 of attach 1. The link entry "1,0,path" stores a path on
        // that same orientation.
        s.objectManager.ajoutTruss(a, "1|0|", "", "1,0,LesObjets/Truss2m|");
        s.objectManager.ajoutTruss(b, "0|2|", "LesObjets/Truss1m", "");
        Assert.Equal(new[] { a, b }, s.trussManager.Structure);

        // delete the first piece (selected, Delete key): it leaves the structure, the other stays
        a.GetComponent<GizmoSelect>().Select();
        // Delete deactivates the selected piece and takes it out of Structure.
        Banc.Touche(KeyCode.Delete);
        Assert.False(a.activeSelf);
        Assert.Equal(new[] { b }, s.trussManager.Structure);

        // a third piece added then undone (Ctrl+Z): it leaves the structure and the scene
        GameObject c = Piece(s, 2);
        s.objectManager.ajoutTruss(c, "", "LesObjets/Truss2m", "");
        Assert.Equal(new[] { b, c }, s.trussManager.Structure);
        // The last recorded action is c's import, so Ctrl+Z deactivates c and removes it from
        // listeObjets and Structure.
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);
        Assert.False(c.activeSelf);
        Assert.DoesNotContain(c, s.objectManager.listeObjets);
        Assert.Equal(new[] { b }, s.trussManager.Structure);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ChainesDeLaStructureMalFormees()
    {
        Scene s = Banc.Demarrer();
        GameObject a = Piece(s, 0);
        // a trailing odd item is dropped; the last "other" entry is skipped when the string lacks its final '|'
        s.objectManager.ajoutTruss(a, "0|1|1", "", "0,3,LesObjets/Truss2m|1,2,LesObjets/Truss3m");
        // Orientations are flattened as attach × 4 + orientation. The pair (0,1) lights index 1,
        // and the lone trailing "1" is ignored.
        Assert.Equal(new[] { false, true, false, false, false, false, false, false },
            Auto(a).ListeAttach.SelectMany(t => t.ListeOrientation).Select(o => o.gameObject.activeSelf));
        Assert.Equal("LesObjets/Truss2m", Auto(a).ListeAttach[0].ListeOrientation[3].path);
        // The second link entry has no closing '|', so attach 1 orientation 2 keeps no path.
        Assert.True(string.IsNullOrEmpty(Auto(a).ListeAttach[1].ListeOrientation[2].path));

        // a plain object is not registered in the structure, but its collider is enabled
        GameObject cube = Object.Instantiate(s.prefabsPrimitives[0]);
        // The collider is disabled first, so its being enabled afterwards can only come from
        // ajoutTruss.
        cube.GetComponent<BoxCollider>().enabled = false;
        s.objectManager.ajoutTruss(cube, "0|1|", "", "");
        Assert.True(cube.GetComponent<BoxCollider>().enabled);
        Assert.Equal(new[] { a }, s.trussManager.Structure);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void SauverPuisRouvrirLaStructure()
    {
        Scene s = Banc.Demarrer();
        GameObject a = Piece(s, 0), b = Piece(s, 3);
        s.objectManager.ajoutTruss(a, "1|0|1|3|", "", "1,0,LesObjets/TrussAngle|");
        s.objectManager.ajoutTruss(b, "0|2|", "LesObjets/Truss1m", "");
        b.transform.position = new Vector3(1, 2, 0);
        b.transform.rotation = Quaternion.Euler(0, 90, 0);
        Banc.Frames(1);
        // The scene is saved under dossierApp and reopened from the same path, which becomes
        // nomScene.
        string chemin = Path.Combine(s.dossierApp, "truss.csd");
        s.sceneManager.sauverScene(chemin);

        s.sceneManager.chargementScene(chemin);
        Banc.Touche(KeyCode.Z, KeyCode.LeftControl);   // nothing of the load to undo
        var pieces = s.trussManager.Structure;
        // The names are the prefab names restored by Piece, and their order matches the order a
        // and b were added.
        Assert.Equal(new[] { "Truss1m", "TrussAngle" }, pieces.Select(g => g.name));
        Assert.All(pieces, g => Assert.True(g.activeSelf && s.objectManager.listeObjets.Contains(g)));
        TrussAuto ra = Auto(pieces[0]), rb = Auto(pieces[1]);
        // a's "1|0|1|3|" lights attach 1 orientations 0 and 3, which are flat indices 4 and 7
        // after reloading.
        Assert.Equal(new[] { false, false, false, false, true, false, false, true },
            ra.ListeAttach.SelectMany(t => t.ListeOrientation).Select(o => o.gameObject.activeSelf));
        Assert.Equal("LesObjets/TrussAngle", ra.ListeAttach[1].ListeOrientation[0].path);
        Assert.True(rb.ListeAttach[0].ListeOrientation[2].gameObject.activeSelf);
        Assert.Equal("LesObjets/Truss1m", rb.path);
        // b's moved position and 90-degree y rotation survive the save and load.
        Assert.Equal(new Vector3(1, 2, 0), pieces[1].transform.position);
        Assert.Equal(90f, pieces[1].transform.eulerAngles.y, 3);
        Assert.Equal(chemin, s.sceneManager.nomScene);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
