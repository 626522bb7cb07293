/*
 * Builds a FichierScene snapshot of the room, objects, fixtures and annotations, and writes it as
 * XML. It rebuilds a scene from such a file by emptying everything, then replaying each record
 * through the managers' import methods. A scene stores only fixture placements (Transfo) that
 * index into a patch's fixture order. Those placements wait in listeTransfo until appliquerPatch
 * creates the fixtures, from a patch carried in the scene or from a .cfx read later by
 * chargerPatch. Saving prompts go through the shared confirmation panel, and actionNext remembers
 * whether to quit once the save is done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene as a whole: new scene, the .csd scene file (written on Save, read back through the
/// loaders of ObjectManager, ReglageScene and outilManager), the .cfx patch file, the save-changes
/// prompt and a few panels.
/// </summary>
public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// choixSauvegarder quits the application on _Quitter, then resets actionNext to _None.
    /// </summary>
    public enum ActionSuivante
    {
        _None,
        _Nouveau,
        _Quitter
    }

    #region Fichiers

    /// <summary>
    /// Root of a .csd file. Group members carry their group; fixtures are Transfo records that
    /// point into the patch by indiceProj.
    /// </summary>
    [XmlRoot("Scene")]
    public class FichierScene
    {
        /// <summary>
        /// These defaults hold for any element absent from the file, since XmlSerializer only sets
        /// the elements it finds.
        /// </summary>
        public bool interieur = true;
        public bool metrique = true;
        /// <summary>
        /// Local scale of the environment object, given back to ReglageScene.changeTaille on load.
        /// </summary>
        public Vector3 taille;
        public List<SurfaceScene> surfaces = new List<SurfaceScene>();
        public List<ObjetScene> objets = new List<ObjetScene>();
        public List<Transfo> projecteurs = new List<Transfo>();
        public List<CommentaireScene> commentaires = new List<CommentaireScene>();
        public List<CotationScene> cotations = new List<CotationScene>();
        /// <summary>
        /// Null unless SceneWithPatch was set on save; a null element is not written, so loading
        /// leaves the placements in listeTransfo for chargerPatch.
        /// </summary>
        public FichierPatch patch;
    }

    /// <summary>
    /// Root of a .cfx file, and the patch a scene may carry.
    /// </summary>
    [XmlRoot("Patch")]
    public class FichierPatch
    {
        public List<Fixture> fixtures = new List<Fixture>();
        /// <summary>
        /// Fixtures point to one of these by idMatrice and to a cell by indiceXmat and indiceYmat.
        /// </summary>
        public List<tmpEcartMat> matrices = new List<tmpEcartMat>();
    }

    /// <summary>
    /// One environment surface; texture is a PNG in base64, absent when the surface has none.
    /// </summary>
    public class SurfaceScene
    {
        /// <summary>
        /// chargerSurfaces finds the material by looking this name up in nomsSurfaces.
        /// </summary>
        public string nom;
        public Color couleur;
        public Vector2 uv;
        public string texture;
        /// <summary>
        /// True when ReglageScene's first flag for the surface was off at save; on load it makes
        /// chargerSurfaces call cacherChiffre.
        /// </summary>
        public bool modifiee;
    }

    /// <summary>
    /// One object; the truss strings are those of ObjectManager.ajoutTruss, absent for a plain object.
    /// </summary>
    public class ObjetScene
    {
        /// <summary>
        /// nomObjet picks the prefab to instantiate, nom becomes the copy's name.
        /// </summary>
        public string nomObjet;
        public string nom;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 echelle;
        public int layer;
        public string myLayer;
        public bool Selectionnable = true;
        public bool AffecterParLight = true;
        public bool RenduFilaire;
        public bool CastShadow = true;
        public bool lockSize;
        public Vector3 dimDepart;
        public Vector3 dimActuel;
        public List<stockageMat> materiaux = new List<stockageMat>();
        /// <summary>
        /// -1 for an object in no group; otherwise the group's id, with nomGrp, positionGrp and
        /// rotationGrp to rebuild the group.
        /// </summary>
        public int indiceGroupe = -1;
        public string nomGrp;
        public Vector3 positionGrp;
        public Vector3 rotationGrp;
        /// <summary>
        /// Null marks a plain object: chargerObjet tests trussIndices for null to choose the truss
        /// import, and ecrire sets it to at least an empty string for any TrussAuto.
        /// </summary>
        public string trussIndices;
        public string trussCible;
        public string trussAutres;
    }

    public class CommentaireScene
    {
        public Vector3 position;
        public Vector3 angle;
        public Vector2 taille;
        /// <summary>
        /// Font size of the comment's input text.
        /// </summary>
        public int police;
        public int indexColor;
        public string texte;
    }

    public class CotationScene
    {
        public Vector3 position;
        public Vector3 orientation;
        public int indexColor;
        /// <summary>
        /// Width of the dimension panel, its sizeDelta.x.
        /// </summary>
        public float taille;
    }

    #endregion

    public ReglageScene sceneReg;
    public PatchManager patchManager;
    public ObjectManager managerObjet;
    public outilManager managerOutils;
    public TypeConfirmation confirmation;
    public List<GameObject> prefabs;
    /// <summary>
    /// Fixture placements read from the scene, waiting for their fixtures (applied by chargerPatch).
    /// </summary>
    public List<Transfo> listeTransfo = new List<Transfo>();

    public bool interieur = true;
    /// <summary>
    /// True when the fixtures belong to the scene file itself; sauverScene then embeds the patch
    /// and numbers fixtures among the active ones.
    /// </summary>
    public bool SceneWithPatch;
    /// <summary>
    /// nomScene is the open file, emptied by NouvelleScene; lastNameSave keeps the last saved path
    /// for choixSauvegarder to fall back on.
    /// </summary>
    public string nomScene = "", lastNameSave = "", nomPatch = "";

    public GameObject gaoImageGizmo, gaoImageGizmo2, GizmoCanvas;
    public GameObject gaoImageButtonEnv;
    public GameObject panelRaccourci;
    public GameObject panelObjet;
    public GameObject panelInfoPlanFeu;
    public List<RectTransform> panelsBas;
    public Text titre;

    public bool clavierActif = true;
    public Color ambientEdit = new Color(0.5f, 0.5f, 0.5f), ambientSim = new Color(0.2f, 0.2f, 0.2f);
    public string nomLogiciel = "";
    public ActionSuivante actionNext;

    /// <summary>
    /// Unit flag written into the file; set by SceneUnitee.
    /// </summary>
    bool metrique = true;
    /// <summary>
    /// Offset already applied to panelsBas, so decalerBarreEtat moves them only by the difference.
    /// </summary>
    float decalage;

    /// <summary>
    /// Built once by SerialiseurScene; the framework does not cache serializers built with
    /// overrides, so one made per call would generate a new assembly each time.
    /// </summary>
    static XmlSerializer serialiseurScene;
    /// <summary>
    /// Same order as surfaces(), the premiers flags in sauverScene, and the infos and chiffres
    /// arrays in chargerSurfaces, so index i names one surface in all of them.
    /// </summary>
    static readonly string[] nomsSurfaces = { "Plafond", "Sol", "Gauche", "Droit", "Fond", "Face" };

    public void initActionSuivante(ActionSuivante a)
    {
        actionNext = a;
        // A new question drops the target left by an earlier one (a cancelled New).
        confirmation.cible = null;
    }

    public void initActionSuivante(int a)
    {
        // The cast does no range check: 2 becomes _Quitter, and a number outside 0 to 2 is stored
        // as an unnamed value.
        initActionSuivante((ActionSuivante)a);
    }

    #region Sauvegarde

    /// <summary>
    /// Don't-save answers through confirmation.executer, which calls method on target.
    /// </summary>
    public void afficherChoixSauvegarde(GameObject target, string method)
    {
        // Target and method are stored before the panel shows, so executer has them whatever the
        // answer.
        confirmation.cible = target;
        confirmation.nomFonction = method;
        confirmation.init(0);
        confirmation.gameObject.SetActive(true);
    }

    /// <summary>
    /// The Save answer. An unnamed scene opens the save panel first, whose valider comes back here.
    /// </summary>
    public void choixSauvegarder()
    {
        // nomScene comes first; after NouvelleScene empties it, a lastNameSave of "a.csd" still
        // sends the save there.
        string chemin = nomScene.Length > 0 ? nomScene : lastNameSave;
        if (chemin.Length == 0)
        {
            // Returns with the prompt open and actionNext unchanged, so a pending quit survives
            // until the save panel's valider comes back here.
            confirmation.panelSauvegarde.SetActive(true);
            return;
        }
        sauverScene(chemin);
        confirmation.gameObject.SetActive(false);
        // The same follow-up set for don't-save also runs after saving, so the deferred action
        // happens either way.
        if (confirmation.cible != null)
        {
            confirmation.executer();
        }
        if (actionNext == ActionSuivante._Quitter)
        {
            // Quit comes after the write; actionNext is still reset for when Quit returns, as it
            // does in the editor.
            Application.Quit();
        }
        actionNext = ActionSuivante._None;
    }

    public void sauverScene(string chemin)
    {
        FichierScene f = new FichierScene();
        f.interieur = sceneReg.interieurEnv;
        f.metrique = metrique;
        f.taille = sceneReg.gaoEnv.transform.localScale;
        Material[] mats = surfaces();
        // Flags in nomsSurfaces order; a surface whose first flag is still on is saved with
        // modifiee false.
        bool[] premiers = { sceneReg.firstPlafond, sceneReg.firstSol, sceneReg.firstGauche, sceneReg.firstDroite, sceneReg.firstFond, sceneReg.firstFace };
        for (int i = 0; i < mats.Length; i++)
        {
            // as gives null for a texture that is not a Texture2D, which is then saved as no
            // texture.
            Texture2D t = mats[i].mainTexture as Texture2D;
            f.surfaces.Add(new SurfaceScene
            {
                nom = nomsSurfaces[i],
                couleur = mats[i].color,
                uv = mats[i].mainTextureScale,
                texture = t != null ? Convert.ToBase64String(ImageConversion.EncodeToPNG(t)) : null,
                modifiee = !premiers[i]
            });
        }

        // A patch carried by the scene keeps only the fixtures still shown; an outside patch keeps
        // its own order, which indiceProj follows.
        List<Projecteur> ordre = patchManager.listeProjecteur;
        if (SceneWithPatch)
        {
            // A filtered copy, so the indiceProj values written below count only active fixtures:
            // with fixtures A, hidden B and C, C gets index 1.
            ordre = ordre.FindAll(p => p.gameObject.activeSelf);
            f.patch = creerPatch(ordre);
        }
        // A group object is not written itself; each member carries the group's id, name, position
        // and rotation, from which the load rebuilds it.
        foreach (GameObject g in managerObjet.listeObjets)
        {
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if (gm != null)
            {
                foreach (GizmoSelect gs in gm.listeFils)
                {
                    ecrire(f, gs.gameObject, gm, ordre);
                }
            }
            else
            {
                ecrire(f, g, null, ordre);
            }
        }

        foreach (Commentaire c in managerOutils.listeCommentaire)
        {
            // Hidden comments and dimensions are left out of the file.
            if (c.visible)
            {
                f.commentaires.Add(new CommentaireScene
                {
                    position = c.RectTexte.position,
                    angle = c.RectTexte.localRotation.eulerAngles,
                    taille = c.RectTexte.sizeDelta,
                    police = c.inputTexte.textComponent.fontSize,
                    indexColor = c.indexColor,
                    texte = c.inputTexte.text
                });
            }
        }
        foreach (Cotation c in managerOutils.listeCotation)
        {
            if (c.visible)
            {
                f.cotations.Add(new CotationScene
                {
                    position = c.panelCot.position,
                    orientation = c.panelCot.rotation.eulerAngles,
                    indexColor = c.indexColor,
                    taille = c.panelCot.sizeDelta.x
                });
            }
        }

        // StreamWriter overwrites an existing file; if Serialize throws, the names below stay as
        // they were.
        using (StreamWriter sw = new StreamWriter(chemin))
        {
            SerialiseurScene().Serialize(sw, f);
        }
        nomScene = chemin;
        lastNameSave = chemin;
        ConfigManager.sauverScene();
        ConfigManager.modifierName(nomScene, nomPatch, SceneWithPatch);
    }

    void ecrire(FichierScene f, GameObject g, GroupeManager gm, List<Projecteur> ordre)
    {
        GizmoSelect gs = g.GetComponent<GizmoSelect>();
        // Outside a group these fall back to -1, zero vectors and an empty name, which the loader
        // reads as no group.
        int indiceGroupe = gm != null ? gm.id : -1;
        Vector3 positionGrp = gm != null ? gm.transform.position : Vector3.zero;
        Vector3 rotationGrp = gm != null ? gm.mRotationGrp : Vector3.zero;
        string nomGrp = gm != null ? gm.name : string.Empty;

        // Fixtures are saved as Transfo placements rather than ObjetScene records; the patch
        // recreates them instead of a prefab.
        if (g.tag == "LIGHT")
        {
            Projecteur p = g.GetComponent<Projecteur>();
            List<Vector3> angles = new List<Vector3>();
            foreach (SousObjet s in p.listeSousObjet)
            {
                // Only x carries the sub-object's angle; appliquerPatch reads sub-object angles
                // back from listeAlpha[i].x.
                angles.Add(new Vector3(s.angle, 0, 0));
            }
            Dimmer d = g.GetComponent<Dimmer>();
            // A Dimmer's single colour replaces GizmoSelect's default colours; a fixture not in
            // ordre gets index -1, which appliquerPatch skips.
            Transfo t = new Transfo(g.transform.position, g.transform.rotation, p.prof3D, angles, d != null ? new List<Color> { d.couleur } : gs.couleurParDefaut,
                ordre.IndexOf(p), indiceGroupe, positionGrp, rotationGrp, gs.dimActuel, p.profile.nomProfile, p.nomProj, gs.myLayer);
            t.nomGrp = nomGrp;
            f.projecteurs.Add(t);
            return;
        }

        ObjetScene o = new ObjetScene
        {
            nomObjet = string.IsNullOrEmpty(gs.nomObjet) ? g.name : gs.nomObjet,
            nom = g.name,
            position = g.transform.position,
            rotation = g.transform.rotation,
            echelle = g.transform.localScale,
            layer = g.layer,
            myLayer = gs.myLayer,
            Selectionnable = gs.Selectionnable,
            AffecterParLight = gs.AffecterParLight,
            RenduFilaire = gs.RenduFilaire,
            CastShadow = gs.CastShadow,
            lockSize = gs.lockSize,
            dimDepart = gs.dimDepart,
            dimActuel = gs.dimActuel,
            indiceGroupe = indiceGroupe,
            nomGrp = nomGrp,
            positionGrp = positionGrp,
            rotationGrp = rotationGrp
        };
        foreach (Material m in materiaux(g))
        {
            // Texture name, material name and colour are written, but chargerObjet restores only
            // the colours, by slot order.
            o.materiaux.Add(new stockageMat { texture = m.mainTexture != null ? m.mainTexture.name : string.Empty, name = m.name, diffuse = m.color });
        }
        TrussAuto ta = g.GetComponent<TrussAuto>();
        if (ta != null)
        {
            // The forms ajoutTruss reads: "a|o|" per shown orientation, "a,o,path|" per attached piece.
            o.trussIndices = string.Empty;
            o.trussAutres = string.Empty;
            o.trussCible = ta.path ?? string.Empty;
            for (int a = 0; a < ta.ListeAttach.Count; a++)
            {
                for (int b = 0; b < ta.ListeAttach[a].ListeOrientation.Count; b++)
                {
                    TrussOrientation tor = ta.ListeAttach[a].ListeOrientation[b];
                    if (tor.gameObject.activeSelf)
                    {
                        // With attachment 0 showing orientations 1 and 2 this builds "0|1|0|2|".
                        o.trussIndices += a + "|" + b + "|";
                    }
                    if (!string.IsNullOrEmpty(tor.path))
                    {
                        // Attachment 1, orientation 0 with path p adds "1,0,p|".
                        o.trussAutres += a + "," + b + "," + tor.path + "|";
                    }
                }
            }
        }
        f.objets.Add(o);
    }

    FichierPatch creerPatch(List<Projecteur> ordre)
    {
        FichierPatch patch = new FichierPatch();
        foreach (MatrixInfo mi in managerObjet.MatriceManager)
        {
            patch.matrices.Add(new tmpEcartMat(mi.id, mi.interDistX, mi.interDistY, mi.nbX, mi.nbY));
        }
        for (int i = 0; i < ordre.Count; i++)
        {
            Projecteur p = ordre[i];
            // id is the index in ordre, the same list ecrire used for indiceProj, so the two
            // numbers agree.
            Fixture fx = new Fixture { name = p.nomProj, adresse = p.adresseDmxDepart, univers = p.univers, id = i, idMatrice = p.idMatrix,
                nomProfile = p.profile.nomProfile };
            MatrixInfo mat = managerObjet.getMatrixInfo(p.idMatrix);
            // Scans the whole grid for the cell holding this fixture; with no matrix or no cell
            // the indices stay unset, and if several cells match the last scanned wins.
            for (int x = 0; mat != null && x < mat.nbX; x++)
            {
                for (int y = 0; y < mat.nbY; y++)
                {
                    if (mat.positionProj[x, y] == p)
                    {
                        fx.indiceXmat = x;
                        fx.indiceYmat = y;
                    }
                }
            }
            patch.fixtures.Add(fx);
        }
        return patch;
    }

    #endregion

    #region Chargement

    public void chargementScene(string chemin)
    {
        FichierScene f = null;
        // A missing file skips the read and leaves f null.
        if (File.Exists(chemin))
        {
            try
            {
                using (StreamReader sr = new StreamReader(chemin))
                {
                    // Deserialize wraps XML errors in InvalidOperationException, caught below;
                    // other exceptions, such as I/O errors from the reader, propagate.
                    f = (FichierScene)SerialiseurScene().Deserialize(sr);
                }
                // Set before NouvelleScene, which hands interieur to reinitEnv, so the room is
                // rebuilt indoors or outdoors as saved; a missing or damaged file keeps the
                // current value.
                interieur = f.interieur;
            }
            catch (InvalidOperationException)
            {
                // A damaged file opens as a missing one: an empty scene.
                Debug.LogWarning("Scène illisible : " + chemin);
            }
        }
        // The scene is emptied even when nothing could be read.
        NouvelleScene();
        if (f == null)
        {
            return;
        }

        // The unit reaches this manager and ConvertisseurManager before
        // ReglageScene.ModifierUnitee runs.
        SceneUnitee(f.metrique);
        ConvertisseurManager.unitee = f.metrique ? ConvertisseurManager.TypeUnitee._Metrique : ConvertisseurManager.TypeUnitee._Pieds;
        sceneReg.ModifierUnitee();
        sceneReg.changeTaille(f.taille);
        chargerSurfaces(f.surfaces);

        foreach (ObjetScene o in f.objets)
        {
            chargerObjet(o);
        }
        // Called once, after every object has been imported.
        managerObjet.initTruss();

        // With an embedded patch the placements are applied and cleared at once; otherwise they
        // wait for chargerPatch.
        listeTransfo = f.projecteurs;
        if (f.patch != null)
        {
            SceneWithPatch = true;
            appliquerPatch(f.patch);
        }

        foreach (CommentaireScene c in f.commentaires)
        {
            managerOutils.ajouterCommentaire(c.position, c.angle, c.taille, c.police, c.indexColor, c.texte);
        }
        foreach (CotationScene c in f.cotations)
        {
            managerOutils.ajouterCotation(c.position, c.orientation, c.indexColor, c.taille);
        }
        // The loaders record their steps; nothing of the load is to be undone.
        ActionManager.listeActions.Clear();
        // Reached only after a successful read; an unreadable file leaves nomScene empty from
        // NouvelleScene.
        nomScene = chemin;
        ConfigManager.modifierName(nomScene, nomPatch, SceneWithPatch);
    }

    void chargerSurfaces(List<SurfaceScene> liste)
    {
        Material[] mats = surfaces();
        materialInfos[] infos = { sceneReg.infosPlafond, sceneReg.infosSol, sceneReg.infosGauche, sceneReg.infosDroit, sceneReg.infosFond, sceneReg.infosFace };
        Material[] chiffres = { sceneReg.plafondchiffre, sceneReg.solchiffre, sceneReg.murGauchechiffre, sceneReg.murDroitchiffre, sceneReg.fondchiffre, sceneReg.facechiffre };
        foreach (SurfaceScene s in liste)
        {
            int i = Array.IndexOf(nomsSurfaces, s.nom);
            if (s.modifiee)
            {
                sceneReg.cacherChiffre(s.nom);
            }
            sceneReg.ModifierCouleur(mats[i], s.couleur);
            // The swatch shows the colour at full alpha, whatever alpha the surface colour has.
            infos[i].couleur.GetComponent<Image>().color = new Color(s.couleur.r, s.couleur.g, s.couleur.b, 1);
            mats[i].mainTextureScale = s.uv;
            if (!string.IsNullOrEmpty(s.texture))
            {
                // LoadImage resizes the 2x2 placeholder to the PNG's own size.
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(Convert.FromBase64String(s.texture));
                mats[i].SetTexture("_MainTex", t);
                chiffres[i].SetTexture("_MainTex", null);
            }
        }
        // Called once, after every surface is set.
        sceneReg.UpdateInfos();
    }

    void chargerObjet(ObjetScene o)
    {
        // A primitive imported from the preview keeps the copy's name, "Cube(Clone)" for example.
        string nom = o.nomObjet.Replace("(Clone)", "");
        // prefabs.Find returns null when no prefab has that name, and Instantiate then throws, so
        // every saved nomObjet must match a prefab.
        GameObject go = Instantiate(prefabs.Find(p => p.name == nom));
        go.name = o.nom;
        GizmoSelect gs = go.GetComponent<GizmoSelect>();
        // Everything below goes through GizmoSelect, so a prefab without one gets it here.
        if (gs == null)
        {
            gs = go.AddComponent<GizmoSelect>();
        }
        if (o.trussIndices != null)
        {
            go.transform.SetParent(managerObjet.racineObjets.transform);
            managerObjet.ImporterTruss(go);
        }
        else
        {
            managerObjet.ImporterNewObjet(go, false);
        }
        // Refused by the demo cap.
        if (!managerObjet.listeObjets.Contains(go))
        {
            DestroyImmediate(go);
            return;
        }
        // ajoutTruss runs only once the object has been accepted into listeObjets.
        if (o.trussIndices != null)
        {
            managerObjet.ajoutTruss(go, o.trussIndices, o.trussCible, o.trussAutres);
        }

        // Colours are copied by slot up to the shorter list: 3 saved and 2 slots set 2.
        gs.initmaterial();
        List<Material> mats = materiaux(go);
        for (int i = 0; i < o.materiaux.Count && i < mats.Count; i++)
        {
            mats[i].color = o.materiaux[i].diffuse;
        }
        gs.nomObjet = o.nomObjet;
        gs.ModifierMyLayerStr(o.myLayer ?? string.Empty);
        managerObjet.ChangerCastShadow(go, o.CastShadow);
        gs.changeLayer(o.AffecterParLight);
        gs.changeSelection(o.Selectionnable);
        gs.RenduFilaire = o.RenduFilaire;
        gs.lockSize = o.lockSize;
        gs.dimDepart = o.dimDepart;
        gs.dimActuel = o.dimActuel;
        // Assigned after changeLayer and changeSelection, so the saved layer is the final one
        // whatever those calls set.
        go.layer = o.layer;

        // Grouping comes before placement: position and rotation are world values, and localScale
        // is relative to the group the object is now under.
        if (o.indiceGroupe >= 0)
        {
            managerObjet.MettreDansGroupe(o.nomGrp, go, o.indiceGroupe, o.positionGrp, o.rotationGrp);
        }
        go.transform.position = o.position;
        go.transform.rotation = o.rotation;
        go.transform.localScale = o.echelle;
    }

    /// <summary>
    /// Replaces the fixtures with those of the .cfx file ("" or a missing file: no fixture), then
    /// places them from the scene's waiting Transfo records.
    /// </summary>
    public void chargerPatch(string chemin)
    {
        // All current fixtures and matrices go first, so a missing or empty path leaves the scene
        // with none.
        foreach (Projecteur p in patchManager.listeProjecteur)
        {
            retirerProjecteur(p);
        }
        patchManager.listeProjecteur.Clear();
        managerObjet.MatriceManager.Clear();
        if (File.Exists(chemin))
        {
            using (StreamReader sr = new StreamReader(chemin))
            {
                // The plain XmlSerializer(Type) form is one the framework caches itself.
                appliquerPatch((FichierPatch)new XmlSerializer(typeof(FichierPatch)).Deserialize(sr));
            }
        }
        // Recorded even when the file does not exist.
        nomPatch = chemin;
        ConfigManager.modifierName(nomScene, nomPatch, SceneWithPatch);
    }

    void appliquerPatch(FichierPatch patch)
    {
        foreach (tmpEcartMat m in patch.matrices)
        {
            // Matrices come first so each fixture below can find its own.
            managerObjet.MatriceManager.Add(new MatrixInfo(m.id, m.nbX, m.nbY, m.xx, m.yy));
        }
        foreach (Fixture fx in patch.fixtures)
        {
            Projecteur p = patchManager.CreerProjecteur(fx);
            MatrixInfo mat = managerObjet.getMatrixInfo(fx.idMatrice);
            // The cell is set only when the fixture and matrix exist and both indices fit the
            // grid: a 4 by 2 matrix accepts x 0 to 3 and y 0 to 1.
            if (p != null && mat != null && fx.indiceXmat >= 0 && fx.indiceXmat < mat.nbX && fx.indiceYmat >= 0 && fx.indiceYmat < mat.nbY)
            {
                p.idMatrix = fx.idMatrice;
                mat.positionProj[fx.indiceXmat, fx.indiceYmat] = p;
            }
        }

        foreach (Transfo t in listeTransfo)
        {
            // indiceProj is read as a position in listeProjecteur; anything outside it, including
            // -1, is skipped.
            if (t.indiceProj < 0 || t.indiceProj >= patchManager.listeProjecteur.Count)
            {
                continue;
            }
            Projecteur p = patchManager.listeProjecteur[t.indiceProj];
            GameObject go = p.gameObject;
            GizmoSelect gs = go.GetComponent<GizmoSelect>();
            gs.ModifierMyLayerStr(t.layerName ?? string.Empty);
            gs.dimActuel = t.dimActuel;
            p.nomProj = t.nomProjecteur;
            gs.targetUI.Item.Name = t.nomProjecteur;
            if (t.indiceGroupe >= 0)
            {
                managerObjet.MettreDansGroupe(t.nomGrp, go, t.indiceGroupe, t.positionGrp, t.rotationGrp);
            }
            go.transform.position = t.position;
            go.transform.rotation = t.rotation;
            // Without param, only layer, size, name, group and placement are restored.
            if (!t.param)
            {
                continue;
            }
            // parametre holds lamp power, beam opening, pan amplitude, pan time, tilt amplitude
            // and tilt time, in that order; power and beam are changed only when they differ.
            if (p.prof3D.puissanceLampe != t.parametre[0])
            {
                p.prof3D.puissanceLampe = t.parametre[0];
                p.modifierIntensite();
            }
            if (p.prof3D.BeamOpening != t.parametre[1])
            {
                p.ModifierOpenBeam(t.parametre[1]);
            }
            p.prof3D.SetAmpliPan(t.parametre[2]);
            p.prof3D.TimePan = t.parametre[3];
            p.prof3D.SetAmpliTilt(t.parametre[4]);
            p.prof3D.TimeTilt = t.parametre[5];
            Dimmer d = go.GetComponent<Dimmer>();
            // Only the first saved colour is used, and only for a fixture with a Dimmer.
            if (d != null && t.listeCouleur != null && t.listeCouleur.Count > 0)
            {
                d.ModifierColor(t.listeCouleur[0]);
            }
            // Sub-object angles are matched by index up to the shorter list.
            for (int i = 0; t.listeAlpha != null && i < t.listeAlpha.Count && i < p.listeSousObjet.Count; i++)
            {
                p.listeSousObjet[i].angle = t.listeAlpha[i].x;
                p.listeSousObjet[i].rotationner();
            }
        }
        // Cleared so a later chargerPatch does not place the same records again.
        listeTransfo.Clear();
    }

    /// <summary>
    /// Takes a fixture out of the scene, with its group when it was the group's last member.
    /// </summary>
    void retirerProjecteur(Projecteur p)
    {
        GameObject g = p.gameObject;
        GizmoSelect gs = g.GetComponent<GizmoSelect>();
        GroupeManager gm = gs.parent;
        // When the fixture is its group's last member, the group object goes with it, and the
        // group's tree item is removed if shown.
        if (gm != null && gm.listeFils.Count == 1)
        {
            if (gm.gameObject.activeInHierarchy)
            {
                managerObjet.windowTree.Supprimer(gs.targetUI.Parent);
            }
            managerObjet.listeObjets.Remove(gm.gameObject);
            gm.supprimerIdentifiant(gm.id);
            DestroyImmediate(gm.gameObject);
            return;
        }
        if (gs.targetUI != null && g.activeInHierarchy)
        {
            managerObjet.windowTree.Supprimer(gs.targetUI);
        }
        if (gm != null)
        {
            gm.listeFils.Remove(gs);
        }
        // nbObjets drops only when the object was in listeObjets, keeping the count matched to the
        // list.
        if (managerObjet.listeObjets.Remove(g))
        {
            managerObjet.nbObjets--;
        }
        DestroyImmediate(g);
    }

    #endregion

    /// <summary>
    /// Empties the scene: objects, fixtures, groups, annotations, undo steps, and resets the room.
    /// </summary>
    public void NouvelleScene()
    {
        managerObjet.DeSelectionner(true);
        managerObjet.windowTree.ClearAll();
        // Group ids are released while the GroupeManager components still exist, before anything
        // is destroyed.
        foreach (GameObject g in managerObjet.listeObjets)
        {
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if (gm != null)
            {
                gm.supprimerIdentifiant(gm.id);
            }
        }
        Transform racine = managerObjet.racineObjets.transform;
        // Runs backwards because DestroyImmediate detaches each child at once, which would shift
        // the indices of a forward loop.
        for (int i = racine.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(racine.GetChild(i).gameObject);
        }
        managerObjet.listeObjets.Clear();
        managerObjet.nbObjets = 0;
        managerObjet.nbGroupe = 0;
        managerObjet.MatriceManager.Clear();
        managerObjet.managerTruss.Structure.Clear();
        patchManager.listeProjecteur.Clear();
        listeTransfo.Clear();
        managerOutils.nettoyer();
        ActionManager.listeActions.Clear();
        // Uses interieur, which chargementScene sets from the file just before.
        sceneReg.reinitEnv(interieur);
        nomScene = string.Empty;
        SceneWithPatch = false;
    }

    public void OuvrirScene()
    {
        sceneReg.gameObject.SetActive(true);
        gaoImageButtonEnv.SetActive(true);
    }

    public void SceneUnitee(bool metrique)
    {
        this.metrique = metrique;
    }

    /// <summary>
    /// Raises the bottom panels by h above their place without the status bar.
    /// </summary>
    public void decalerBarreEtat(float h)
    {
        foreach (RectTransform r in panelsBas)
        {
            // From decalage 0, h 20 raises the panels 20; a later h 0 lowers them by 20.
            r.anchoredPosition += new Vector2(0, h - decalage);
        }
        decalage = h;
    }

    public void AfficherPanelRaccourci()
    {
        panelRaccourci.SetActive(true);
    }

    public void renommerLogiciel()
    {
        titre.text = nomLogiciel;
    }

    public void CacherPanelObjet()
    {
        panelObjet.SetActive(false);
    }

    public void AfficherPanelObjet()
    {
        panelObjet.SetActive(true);
    }

    public void AfficherInfosPlanFeu()
    {
        panelInfoPlanFeu.SetActive(true);
    }

    public void CacherInfosPlanFeu()
    {
        panelInfoPlanFeu.SetActive(false);
    }

    Material[] surfaces()
    {
        // Same order as nomsSurfaces.
        return new Material[] { sceneReg.plafond, sceneReg.sol, sceneReg.murGauche, sceneReg.murDroit, sceneReg.fond, sceneReg.face };
    }

    /// <summary>
    /// Every material of the object's renderers, in the slot order of GizmoSelect.couleurParDefaut.
    /// </summary>
    static List<Material> materiaux(GameObject g)
    {
        List<Material> liste = new List<Material>();
        // Inactive children are included, so slot indices stay the same whether parts are shown or
        // not.
        foreach (Renderer r in g.GetComponentsInChildren<Renderer>(true))
        {
            liste.AddRange(r.materials);
        }
        return liste;
    }

    static XmlSerializer SerialiseurScene()
    {
        if (serialiseurScene == null)
        {
            // The profile comes back from the profile file; a rotation is its x, y, z, w alone.
            XmlAttributeOverrides o = new XmlAttributeOverrides();
            o.Add(typeof(Transfo), "profil", new XmlAttributes { XmlIgnore = true });
            o.Add(typeof(Quaternion), "eulerAngles", new XmlAttributes { XmlIgnore = true });
            serialiseurScene = new XmlSerializer(typeof(FichierScene), o);
        }
        return serialiseurScene;
    }
}
