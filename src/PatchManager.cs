using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using UnityEngine;

/// <summary>
/// The patch: creates fixtures from their profile files and hands them the DMX values received.
/// </summary>
public class PatchManager : MonoBehaviour
{
    /// <summary>
    /// Every patched fixture, in creation order.
    /// </summary>
    public List<Projecteur> listeProjecteur = new List<Projecteur>();
    /// <summary>
    /// Placeholder prefabs, named after the file name of a profile's typeObjet3D ("MH/MH1.png" gives "MH1").
    /// </summary>
    public List<GameObject> prefabs = new List<GameObject>();
    public int qualiteVolumetric = 1;

    public void ActiverAllProjector()
    {
        foreach (Projecteur p in listeProjecteur)
        {
            p.ActiverProjector();
        }
    }

    public void DesactiverAllProjector()
    {
        foreach (Projecteur p in listeProjecteur)
        {
            p.DesactiverProjector();
        }
    }

    /// <summary>
    /// Shows or hides each fixture's "address (universe)" label, 1-based.
    /// </summary>
    public void ChangerAdresseDMX(bool montrer)
    {
        foreach (Projecteur p in listeProjecteur)
        {
            if (p.worldUi)
            {
                p.worldUi.init((p.adresseDmxDepart + 1) + " (" + (p.univers + 1) + ")", p.worldUi.image.sprite);
                p.worldUi.gameObject.SetActive(montrer);
            }
        }
    }

    public void modifierShadow(bool b)
    {
        foreach (Projecteur p in listeProjecteur)
        {
            p.modifierGenererShadow(b);
        }
    }

    /// <summary>
    /// 1 low, 2 high.
    /// </summary>
    public void ModifierQualiteVolumetric(int q)
    {
        qualiteVolumetric = q;
    }

    /// <summary>
    /// A copy on the same patch, placed beside p as an object copy is; null when the scene refused it.
    /// inGroup: the copy goes into a group, whose row holds its row, so it gets none at the top of the light list.
    /// </summary>
    public Projecteur DupliquerProjecteur(Projecteur p, bool inGroup = false)
    {
        Fixture f = new Fixture();
        f.nomProfile = p.profile.nomProfile;
        f.name = p.nomProj;
        f.adresse = p.adresseDmxDepart;
        f.univers = p.univers;
        Projecteur copie = CreerProjecteur(f);
        if (copie == null)
        {
            return null;
        }
        Vector3 v = new Vector3(p.GetComponent<BoxCollider>().size.x * 1.2f * p.transform.localScale.x, 0, 0);
        copie.transform.position = p.transform.position + (v * 1.2f);
        copie.transform.rotation = p.transform.rotation;
        if (inGroup)
        {
            GameObject.Find("Managers").GetComponent<ObjectManager>().windowTree.Supprimer(copie.GetComponent<GizmoSelect>().targetUI);
        }
        return copie;
    }

    /// <summary>
    /// Reads app/System/Profiles/(f.nomProfile).xml, instantiates its prefab with one effect per
    /// channel and adds it to the scene. Null when the scene refused it.
    /// </summary>
    public Projecteur CreerProjecteur(Fixture f)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Application.dataPath + "/../System/Profiles/" + f.nomProfile + ".xml");
        XmlElement racine = doc.DocumentElement;

        ProfileData profil = new ProfileData();
        Remplir(profil, racine);
        profil.nomProfile = f.nomProfile;
        string nomPrefab = Path.GetFileNameWithoutExtension(profil.typeObjet3D);
        GameObject go = Instantiate(prefabs.Find(g => g.name == nomPrefab));
        go.name = f.name;
        Projecteur proj = go.GetComponent<Projecteur>();
        proj.profile = profil;
        Profile3D prof3D = new Profile3D();
        Remplir(prof3D, racine);
        proj.prof3D = prof3D;
        proj.ModifierOpenBeam(prof3D.BeamOpening);
        proj.nomProj = f.name;
        proj.adresseDmxDepart = f.adresse;
        proj.univers = f.univers;
        proj.listeChannel = new List<ChannelData>();

        Dictionary<string, int> nbParClasse = new Dictionary<string, int>();
        foreach (XmlElement elemCanal in racine.GetElementsByTagName("Channel"))
        {
            ChannelData canal = new ChannelData();
            Remplir(canal, elemCanal);
            foreach (XmlElement elemPreset in elemCanal.GetElementsByTagName("Preset"))
            {
                PresetData preset = new PresetData();
                Remplir(preset, elemPreset);
                canal.listePreset.Add(preset);
            }
            proj.listeChannel.Add(canal);

            string nomEffet = elemCanal.GetAttribute("effet");
            if (nomEffet.Length > 0)
            {
                Effets effet = AjouterEffet(go, nomEffet);
                // The channel's other attributes set the effect's own settings (e.g. a zoom's angleMin/angleMax).
                Remplir(effet, elemCanal);
                effet.indexChannel = proj.listeChannel.Count - 1;
                int rang;
                nbParClasse.TryGetValue(nomEffet, out rang);
                nbParClasse[nomEffet] = rang + 1;
                if (effet is RoueGobos)
                {
                    ((RoueGobos)effet).numRoue = rang;
                }
                if (effet is GoboShake)
                {
                    ((GoboShake)effet).numRoue = rang;
                }
                if (effet is Pattern)
                {
                    // A pattern preset's icone is named after its ILDA file (System/Ilda/<name>.ild).
                    foreach (PresetData preset in canal.listePreset.FindAll(pr => !string.IsNullOrEmpty(pr.icone)))
                    {
                        ((Pattern)effet).ListeNomPattern.Add(preset.icone);
                        ((Pattern)effet).listeIldaPattern.Add(Path.GetFileNameWithoutExtension(preset.icone));
                    }
                }
                foreach (PresetData preset in canal.listePreset)
                {
                    preset.effets = effet;
                }
            }
        }

        MultibeamLyre lyre = go.GetComponent<MultibeamLyre>();
        if (lyre)
        {
            lyre.Init(int.Parse(racine.GetAttribute("nbx")), int.Parse(racine.GetAttribute("nby")), int.Parse(racine.GetAttribute("taille")));
            // The light's cookie: one cell per lamp (the effects find this effect and use it).
            go.AddComponent<effect>().Init(proj.mLight, proj.typeproj, lyre.nbColonne, lyre.nbLigne);
        }

        ObjectManager managerObjet = GameObject.Find("Managers").GetComponent<ObjectManager>();
        managerObjet.AjouterProjecteur(go, false);
        if (!managerObjet.listeObjets.Contains(go))
        {
            Destroy(go);
            return null;
        }
        listeProjecteur.Add(proj);
        return proj;
    }

    /// <summary>
    /// The effect class a profile channel names.
    /// </summary>
    static Effets AjouterEffet(GameObject go, string nom)
    {
        switch (nom)
        {
            case "Dimmer": return go.AddComponent<Dimmer>();
            case "MouvementPan": return go.AddComponent<MouvementPan>();
            case "MouvementTilt": return go.AddComponent<MouvementTilt>();
            case "Vitesse": return go.AddComponent<Vitesse>();
            case "Zoom": return go.AddComponent<Zoom>();
            case "Iris": return go.AddComponent<Iris>();
            case "Focus": return go.AddComponent<Focus>();
            case "Frost": return go.AddComponent<Frost>();
            case "RoueGobos": return go.AddComponent<RoueGobos>();
            case "GoboShake": return go.AddComponent<GoboShake>();
            case "LaserCouleur": return go.AddComponent<LaserCouleur>();
            case "LaserZoom": return go.AddComponent<LaserZoom>();
            case "Pattern": return go.AddComponent<Pattern>();
            case "PatternLogo": return go.AddComponent<PatternLogo>();
            case "RotationX": return go.AddComponent<RotationX>();
            case "RotationY": return go.AddComponent<RotationY>();
            case "RotationZ": return go.AddComponent<RotationZ>();
            case "TypeRendu": return go.AddComponent<TypeRendu>();
            default: throw new ArgumentException("Effet inconnu : " + nom);
        }
    }

    /// <summary>
    /// Sets each public field of o named like an attribute of e (numbers, bools, enums by name,
    /// colours as "r,g,b,a").
    /// </summary>
    static void Remplir(object o, XmlElement e)
    {
        foreach (XmlAttribute a in e.Attributes)
        {
            FieldInfo champ = o.GetType().GetField(a.Name);
            if (champ == null)
            {
                continue;
            }
            object valeur;
            if (champ.FieldType == typeof(Color))
            {
                string[] c = a.Value.Split(',');
                valeur = new Color(float.Parse(c[0], CultureInfo.InvariantCulture), float.Parse(c[1], CultureInfo.InvariantCulture),
                    float.Parse(c[2], CultureInfo.InvariantCulture), c.Length > 3 ? float.Parse(c[3], CultureInfo.InvariantCulture) : 1f);
            }
            else if (champ.FieldType.IsEnum)
            {
                valeur = Enum.Parse(champ.FieldType, a.Value);
            }
            else
            {
                valeur = Convert.ChangeType(a.Value, champ.FieldType, CultureInfo.InvariantCulture);
            }
            champ.SetValue(o, valeur);
        }
    }

    /// <summary>
    /// One DMX frame of a universe: each fixture of it reads its channels from its start address
    /// (an MSB channel followed by its LSB gives one 16-bit value) and, when the value changed, the
    /// matching preset's effect gets it.
    /// </summary>
    public void recevoirDmx(int univers, byte[] valeurs)
    {
        foreach (Projecteur p in listeProjecteur)
        {
            if (p.univers != univers)
            {
                continue;
            }
            for (int i = 0; i < p.listeChannel.Count && p.adresseDmxDepart + i < valeurs.Length; i++)
            {
                ChannelData canal = p.listeChannel[i];
                int v = valeurs[p.adresseDmxDepart + i];
                if (canal.bMSB && i + 1 < p.listeChannel.Count && p.listeChannel[i + 1].bLSB && p.adresseDmxDepart + i + 1 < valeurs.Length)
                {
                    i++;
                    v = v * 256 + valeurs[p.adresseDmxDepart + i];
                }
                if (v == canal.derniereValeur)
                {
                    continue;
                }
                canal.derniereValeur = v;
                PresetData preset = canal.listePreset.Find(pr => pr.valeurMin <= v && v <= pr.valeurMax);
                if (preset == null)
                {
                    continue;
                }
                canal.lastPreset = preset;
                if (preset.effets != null)
                {
                    preset.effets.Modifier(preset, v);
                }
            }
        }
    }
}
