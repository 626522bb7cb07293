using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Lasers and multi-beam fixtures.</summary>
public class LaserTests
{
    // The shipped laser profile, from its start address: 0 dimmer, 1 colour, 2 ILDA pattern, 3 logo, 4 zoom,
    // 5/6/7 X/Y/Z rotation, 8 render type, 9 speed (target: the X rotation).
    [Fact]
    public void EffetsDuLaser()
    {
        // the triangle logo with dot decimals, loaded on a machine whose decimals are commas
        string app = Banc.CopieApp(), logos = Path.Combine(app, "System", "Patterns", "logos.xml");
        File.WriteAllText(logos, File.ReadAllText(logos).Replace("<Points>0|1|0</Points>", "<Points>0.5|1|0</Points>"));
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        Scene s;
        try { s = Banc.Demarrer(app); } finally { CultureInfo.CurrentCulture = culture; }
        DmxTests.Console c = DmxTests.Relier(s);
        Projecteur laser = DmxTests.Patcher(s, DmxTests.Fx("Laser", 0))[0];
        LaserRenderer r = laser.laserRenderer;
        // half colour red/green, ILDA square, no logo, zoom 40 of 10..40, X/Y/Z indexed at 64/127 of 360 degrees
        c.Envoyer(0, (0, 255), (1, 200), (3, 0), (4, 127), (5, 64), (6, 64), (7, 64), (9, 255));
        // carre.ild (ILDA format 5): ±16384 of ±32768, a blanked start, red, green, blue sides, then white back to the start
        Assert.Equal(new[] { (new Vector3(-0.5f, -0.5f, 0), Color.black), (new Vector3(0.5f, -0.5f, 0), Color.red),
            (new Vector3(0.5f, 0.5f, 0), Color.green), (new Vector3(-0.5f, 0.5f, 0), Color.blue), (new Vector3(-0.5f, -0.5f, 0), Color.white) },
            r.listePoints.Select(p => (p.position, p.couleur)));
        Assert.Equal((Color.red, Color.green), (r.couleur1, r.couleur2));
        Assert.Equal(Color.green, laser.listeMatVolumetric[0].GetColor("_Color2"));
        Assert.Equal(4f, r.echelle, 3);
        float index = 64f / 127f * 360f;
        Assert.Equal(index, r.angleX, 2);
        Assert.Equal(index, r.angleY, 2);
        Assert.Equal(index, r.transform.localEulerAngles.z, 2);
        Assert.Equal(1f, laser.listeMatVolumetric[0].GetFloat("_Intensite"), 3);

        // one colour, the "triangle" logo of logos.xml, zoom pulse, X rolling at the speed channel's 1000, Y/Z back to 0
        c.Envoyer(0, (0, 255), (1, 70), (3, 200), (4, 200), (5, 150), (9, 255));
        LogoLaser triangle = PatternManager.listePattern.Single(p => p.name == "triangle");
        Assert.Equal(new Vector3(0.5f, 1f, 0f), triangle.listePoints[0].position);
        Assert.Equal(triangle.listePoints, r.listePoints);
        Assert.Equal((Color.green, Color.green), (r.couleur1, r.couleur2));
        Assert.Equal(0f, r.angleY, 2);
        Assert.Equal(0f, r.transform.localEulerAngles.z, 2);
        Assert.Equal(1000f, laser.GetComponent<RotationX>().vitesseEffets);
        float x = r.angleX, echelle = r.echelle;
        Banc.Frames(12);
        Assert.Equal((x + 2 * 1000f / 60f) % 360f, r.angleX, 2);   // one step of 1000/60 degrees every 0.1 s
        Assert.NotEqual(echelle, r.echelle);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void IndexApresRemiseAZero()
    {
        Scene s = Banc.Demarrer();
        DmxTests.Console c = DmxTests.Relier(s);
        // each rotation: an index range, then a range of no rotation type that puts the axis back to 0
        string canaux = string.Concat("XYZ".Select(a => DmxTests.Canal("Rotation" + a, "Rotation" + a,
            "type=\"LP_PR_" + a + "_INDEX\" valeurMin=\"0\" valeurMax=\"127\" ParamMin=\"0\" ParamMax=\"360\"", "valeurMin=\"128\" valeurMax=\"255\"")));
        DmxTests.Profil(s, "Laser3", "typeObjet3D=\"LASER/LASER1.png\" puissanceLampe=\"100\" BeamOpening=\"30\"", canaux);
        LaserRenderer r = DmxTests.Patcher(s, DmxTests.Fx("Laser3", 0))[0].laserRenderer;
        float index = 64f / 127f * 360f;
        // indexed, reset, then the same index again: back at the indexed angle
        foreach (int v in new[] { 64, 200, 64 })
            c.Envoyer(0, (0, v), (1, v), (2, v));
        Assert.Equal(index, r.angleX, 2);
        Assert.Equal(index, r.angleY, 2);
        Assert.Equal(index, r.transform.localEulerAngles.z, 2);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void LogoOuMotifInconnuSansEffet()
    {
        Scene s = Banc.Demarrer();
        DmxTests.Console c = DmxTests.Relier(s);
        DmxTests.Profil(s, "Laser2", "typeObjet3D=\"LASER/LASER1.png\" puissanceLampe=\"100\" BeamOpening=\"30\"",
            DmxTests.Canal("Pattern", "Pattern", "valeurMin=\"0\" valeurMax=\"255\" icone=\"System/Ilda/absent.png\"")
            + DmxTests.Canal("Logo", "PatternLogo", "type=\"LP_PR_PATTERN\" valeurMin=\"0\" valeurMax=\"255\" icone=\"System/Patterns/absent.png\""));
        Projecteur laser = DmxTests.Patcher(s, DmxTests.Fx("Laser2", 0))[0];
        var avant = laser.laserRenderer.listePoints;
        c.Envoyer(0, (0, 10), (1, 10));
        Assert.Same(avant, laser.laserRenderer.listePoints);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void RenduHDSurLeCookie()
    {
        Scene s = Banc.Demarrer();
        Projecteur laser = DmxTests.Patcher(s, DmxTests.Fx("Laser", 0))[0];
        // as a prefab would carry it: a light with the HD renderer on the laser's tilt pivot
        GameObject tete = laser.pivotTilt;
        Light l = tete.AddComponent<Light>();
        LaserRendererHD hd = tete.AddComponent<LaserRendererHD>();
        hd.mLight = l;
        hd.mShader = Shader.Find("Standard");
        EngineLoop.Step();
        RenderTexture cookie = Assert.IsType<RenderTexture>(l.cookie);
        Assert.Equal((128, 128, "RT_pivotTilt"), (cookie.width, cookie.height, cookie.name));

        // logo, colours, scale and offsets go to the cookie's shader, which the host runs: what shows here is the head's turn
        hd.ChargerLogo(new Texture2D(8, 8));
        hd.ChangeColor(Color.blue);
        hd.ChangeColor2(Color.red);
        hd.transformationX(3);
        hd.transformationY(0);
        hd.Zoom(1);
        hd.transformationZ(30);
        Assert.Equal(30f, tete.transform.localEulerAngles.z, 2);
        hd.speed();   // the sequence drives Y each frame until paused
        Banc.Frames(60);
        hd.pause();
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void MultiFaisceauxMatriceBarreEtAutre()
    {
        Scene s = Banc.Demarrer();
        foreach (var (nom, prefab, nb) in new[] { ("Barre", "MH8", "nbx=\"6\" nby=\"1\" taille=\"1\""), ("Autre", "MH9", "nbx=\"3\" nby=\"1\" taille=\"0\"") })
            DmxTests.Profil(s, nom, "typeObjet3D=\"MH/" + prefab + ".png\" puissanceLampe=\"400\" BeamOpening=\"8\" " + nb,
                DmxTests.Canal("Dimmer", "Dimmer", "type=\"LP_PR_DIMMER\" valeurMin=\"0\" valeurMax=\"255\" ParamMax=\"100\""));
        List<Projecteur> l = DmxTests.Patcher(s, DmxTests.Fx("Multibeam", 0), DmxTests.Fx("Barre", 10), DmxTests.Fx("Autre", 20));
        Projecteur matrice = l[0], barre = l[1], autre = l[2];

        // 4 x 3 large spots: the head's 8 frame pieces and 12 spots in one mesh, the 7 arm pieces in another
        MultibeamLyre mb = matrice.GetComponent<MultibeamLyre>();
        Assert.Equal(12, mb.listeSpot.Count);
        Assert.All(mb.listeSpot, g => Assert.True(g == null));
        Assert.Equal(20 * 8, mb.gaoTete.GetComponent<MeshFilter>().mesh.vertexCount);
        Assert.Equal(7 * 8, mb.gaobras.GetComponent<MeshFilter>().mesh.vertexCount);
        Vector3 taille = matrice.GetComponent<BoxCollider>().size;
        Assert.Equal(0.4f, taille.x, 3);
        Assert.Equal(0.27f, taille.y, 3);
        Assert.Equal(0.4f, matrice.diametreSortie, 3);
        Assert.Equal(-0.2f / Mathf.Tan(4f * Mathf.Deg2Rad), matrice.mLight.transform.localPosition.z, 3);
        // the cookie: one texel per lamp, a 64-pixel cell per lamp, shown on the quad
        effect e = matrice.GetComponent<effect>();
        Assert.Same(e.rt, matrice.mLight.cookie);
        Assert.Equal((4, 3), (e.Gobos2.width, e.Gobos2.height));
        Assert.Equal(256, e.mat.GetTexture("_MainTex").width);
        Assert.Same(e.Gobos2, mb.Quad.GetComponent<Renderer>().materials[0].GetTexture("_MainTex"));
        // a lamp's colour, counted back from the last lamp: lamp 0 is the top right texel, lamp 5 the second row's third
        e.modifierCouleur(0, Color.red);
        e.modifierCouleur(5, Color.blue);
        Assert.Equal((Color.red, Color.blue), (e.Gobos2.GetPixel(3, 2), e.Gobos2.GetPixel(2, 1)));

        // a bar of 6 medium lamps in a row, 23 % apart: 2 frame pieces and 6 lamps merged
        MultibeamLyre mbBarre = barre.GetComponent<MultibeamLyre>();
        Assert.Equal(8 * 8, mbBarre.gaoTete.GetComponent<MeshFilter>().mesh.vertexCount);
        Assert.Equal(0.1f + 5 * 0.08f * 1.23f, barre.GetComponent<BoxCollider>().size.x, 3);
        Assert.Equal(0.48f, barre.diametreSortie, 3);
        Assert.Equal((6, 1), (barre.GetComponent<effect>().Gobos2.width, barre.GetComponent<effect>().Gobos2.height));
        // the bar's light texture (as a prefab carries it) goes to every lamp's main texture, seen before the merge's frame ends
        Texture2D lumiere = new Texture2D(6, 1);
        s.patchManager.prefabs.Find(g => g.name == "MH8").GetComponent<MultibeamLyre>().texForLight = lumiere;
        MultibeamLyre mbBarre2 = s.patchManager.CreerProjecteur(DmxTests.Fx("Barre", 40)).GetComponent<MultibeamLyre>();
        Assert.Same(lumiere, mbBarre2.listeSpot[5].GetComponent<Renderer>().materials[1].mainTexture);
        EngineLoop.Step();

        // another shape: the spot moves forward, nothing merged
        MultibeamLyre mbAutre = autre.GetComponent<MultibeamLyre>();
        Assert.Equal(3 * 0.038f, mbAutre.spot.transform.localPosition.z, 4);
        Assert.Null(mbAutre.gaoTete.GetComponent<MeshFilter>());
        Assert.Equal(0.18f, autre.diametreSortie, 3);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
