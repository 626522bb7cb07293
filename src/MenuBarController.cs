/*
 * Runs the application's top menu bar: its public methods open or close drop-down panels, switch
 * the language, move the camera, start a new scene, open PDF manuals, and switch between the lit
 * 3D view and the flat 2D plan view. Panels opened from the menu are recorded in lastPanelVisible.
 * CacherPanel deactivates them and puts camManager.limiteHaute, the texture window and the truss
 * panel back to their resting values, and most openers call it first and then apply their own
 * values. VerrousBarre decides whether the camera-view buttons leave the current panel open. The
 * 2D/3D switch uses the main camera's background colour as its mode flag, so ModePlanFeu and
 * ModeRendu3D must agree on black and white.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Diagnostics;
using MKGlowSystem;

public class MenuBarController : MonoBehaviour {
    public GameObject panelMenuBar;
    public GameObject panelFichier;
    public GameObject panelPatch;
    public GameObject panelScene;
    public GameObject panelCamera;
    public GameObject panelOutils;
    public GameObject panelAide;
    public GameObject panelOutil;
    public GameObject panelLangue;
    public GameObject panelAbout;
    public GameObject panelAbout2;
    public GameObject panelNouvelScene;
    /// <summary>
    /// Panels opened from the menu, kept so CacherPanel can deactivate them all at once; a
    /// GameObject added twice is simply deactivated twice and cleared with the rest.
    /// </summary>
    public List<GameObject> lastPanelVisible;
    public CameraManager camManager;
    public SceneManager sceneManager;
    public movePositionCam moveCam;
    public captureEcran capturer;
    public LangueManager langueManager;
    public GameObject panelButtonCam;
    /// <summary>
    /// When true, the camera view handlers move the camera without closing the open panel;
    /// verrouillerBarre flips it and swaps the padlock sprite to match.
    /// </summary>
    public bool VerrousBarre;
    public Sprite cadenas;
    public Sprite cadenasLock;
    public Image image;
    public Sprite cadenasPelbetec;
    public Sprite cadenasLockPelbetec;
    public GameObject gaoImageOrtho;
    public GameObject gaoImagePersp;
    public GameObject fondFrancais;
    public GameObject fondAnglais;
    public GameObject fondChinois;
    public GameObject fondJaponais;
    public GameObject fondEspagnol;
    public GameObject fondRusse;
    public GameObject fondNeerlandais;
    public GameObject fondAllemand;
    public GameObject fondItalien;
    public GameObject fondPortugais;
    public GameObject fondCoreen;
    public GameObject fondPolognais;
    public GameObject fondTcheque;
    public GameObject fondGrec;
    public GameObject fondInfosPLanFeu;
    public GameObject gaoImageFlecheCam1;
    public GameObject gaoImageFlecheCam2;
    public GameObject gaoManuelFr;
    public GameObject gaoManuelEn;
    public GameObject panelObjetSimple;
    public ObjectManager managerObj;
    public PanelWindowTextureScript texturePanel;
    public TrussManager managerTruss;
    /// <summary>
    /// Mirrors whether windowOnTop is currently pinned; EpinglerWindows reads it to choose between
    /// DePingler and Epingler and updates it together with imageOnTop.
    /// </summary>
    public bool bWindowTop;
    public WindowOnTop windowOnTop;
    public GameObject imageOnTop;
    public GameObject gaoOnTop;
    public Toggle toggleUniteMetre;
    public OEMManager managerOEM;
    public Shader shaderFor2D;
    public Shader shaderFor3D;
    public ReglageScene environement;
    public MKGlow mkglow;
    public GameObject panelInfoPlanFeu;
    public outilManager managerOutils;
    public LayerManager managerLayer ;

    // Use this for initialization
    void Awake() {
        // Starts empty on every load, so whatever the inspector held is discarded before any menu
        // handler runs.
        lastPanelVisible = new List<GameObject>();
        // On Linux and macOS players the pin-on-top button is dimmed to 30% opacity and the
        // WindowOnTop component is switched off; both references are tested first because a Unity
        // object tests false when unassigned or destroyed.
        if (Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.OSXPlayer) {
            if (gaoOnTop) {
                gaoOnTop.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
            }
            if (windowOnTop) {
                windowOnTop.enabled = false;
            }
        }
    }

    /// <summary>
    /// Resets the menu to its closed state: every tracked panel is deactivated, the list is
    /// emptied, and the layout values go back to limiteHaute 40 and offsets of -50. Openers call
    /// this before setting their own values, because a reset afterwards would overwrite them.
    /// </summary>
    public void CacherPanel() {
     

        // Awake always creates the list, so this guard only covers a list set to null from
        // outside.
        if (lastPanelVisible != null) {
            foreach (GameObject obj in lastPanelVisible) {
                obj.SetActive(false);
            }
            // Clearing after the loop rather than removing inside the foreach avoids modifying the
            // list while it is being enumerated, which would throw.
            lastPanelVisible.Clear();
        }
        camManager.limiteHaute = 40;
        texturePanel.adapter(-50f);
        managerTruss.AdapterY(-50f);
    }

    /// <summary>
    /// Closes a manual window only if it is listed, which happens when activerFenetreAide opened
    /// it; windows shown by afficherFenetreFr or afficherFenetreEn are not listed and stay open.
    /// </summary>
    public void verifierPanelManuel() {
        if (lastPanelVisible.Contains(gaoManuelFr)) {
            gaoManuelFr.SetActive(false);
            lastPanelVisible.Remove(gaoManuelFr);
        }
        if (lastPanelVisible.Contains(gaoManuelEn))
        {
            gaoManuelEn.SetActive(false);
            lastPanelVisible.Remove(gaoManuelEn);
        }
    }


    /// <summary>
    /// Only activates panelObjetSimple; it is not added to lastPanelVisible, so CacherPanel leaves
    /// it open.
    /// </summary>
    public void AfficherPanelObjetSimple() {
        panelObjetSimple.SetActive(true);
    }
    // Fichier
    public void AfficherPanelFichier() {
        CacherPanel();
        lastPanelVisible.Add(panelFichier);
        panelFichier.SetActive(true);
        camManager.limiteHaute = 150;
        texturePanel.adapter(-100f);
        managerTruss.AdapterY(-100f);
    }

    //Scene
    public void AfficherPanelScene() {
        CacherPanel();
        lastPanelVisible.Add(panelScene);
        panelScene.SetActive(true);
        camManager.limiteHaute = 150;
        texturePanel.adapter(-100f);
        // This opener passes -50 to the truss panel while the texture window still gets -100, so
        // the two offsets differ while the Scene panel is open.
        managerTruss.AdapterY(-50f);
    }

    //PATCH
    public void AfficherPanelPatch() {
        CacherPanel();
        lastPanelVisible.Add(panelPatch);
        panelPatch.SetActive(true);
        camManager.limiteHaute = 150;
        texturePanel.adapter(-100f);
        managerTruss.AdapterY(-100f);
    }

    //CAMERA
    public void AfficherPanelCamera() {
        CacherPanel();
        lastPanelVisible.Add(panelCamera);
        panelCamera.SetActive(true);
        camManager.limiteHaute = 150;
        texturePanel.adapter(-100f);
        managerTruss.AdapterY(-100f);

    }

    //OUTILS
    public void AfficherPanelOutils() {
        CacherPanel();
        lastPanelVisible.Add(panelOutils);
        panelOutils.SetActive(true);
        camManager.limiteHaute = 150;
        texturePanel.adapter(-100f);
        managerTruss.AdapterY(-100f);
    }

    //AIDE
    public void AfficherPanelAide() {
        CacherPanel();
        lastPanelVisible.Add(panelAide);
        panelAide.SetActive(true);
        camManager.limiteHaute = 150;
        texturePanel.adapter(-100f);
        managerTruss.AdapterY(-100f);
    }

    //LANGUE
    public void AfficherPanelLangue() {
        // There is no CacherPanel call here, so panelLangue is added next to whatever is already
        // listed, and both close together on the next reset.
        lastPanelVisible.Add(panelLangue);
        panelLangue.SetActive(true);
        camManager.limiteHaute = 150;
        texturePanel.adapter(-100f);
        managerTruss.AdapterY(-100f);
    }

    //OUTIL2D
    public void AfficherPanelTool2D() {
        CacherPanel();
        lastPanelVisible.Add(panelOutil);
        panelOutil.SetActive(true);
        camManager.limiteHaute = 150;
        texturePanel.adapter(-100f);
        managerTruss.AdapterY(-100f);
    }

    /// <summary>
    /// Each language handler tells LangueManager the new language, shows exactly one of the
    /// fourteen fond highlight objects, hides the other thirteen, and then closes the menu. Adding
    /// a language means adding a fond field and a SetActive line to every one of these handlers.
    /// </summary>
    public void ChangerLangueFrancais() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Francais);
        //Changer bouton langue 
        fondFrancais.SetActive(true);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);
        
        CacherPanel();
    }
    public void ChangerLangueAnglais() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Anglais);
        //Changer bouton langue 
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(true);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondAllemand.SetActive(false);
		fondItalien.SetActive(false);
		fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);

        CacherPanel();
    }
    public void ChangerLangueChinois() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Chinois);
        //Changer bouton langue 
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(true);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);


        CacherPanel();
    }
    public void ChangerLangueJaponais() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Japonais);
        //Changer bouton langue 
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(true);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);

        CacherPanel();
    }
    public void ChangerLangueEspagnol() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Espagnol);
        //Changer bouton langue 
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(true);
        fondNeerlandais.SetActive(false);
        fondRusse.SetActive(false);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);

        CacherPanel();
    }
    public void ChangerLangueRusse() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Russe);
        //Changer bouton langue 
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondRusse.SetActive(true);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);

        CacherPanel();
    }

    /// <summary>
    /// Same sequence as the other handlers. Only the order of the SetActive calls differs, which
    /// has no effect because each object is set independently before CacherPanel runs.
    /// </summary>
    public void ChangerLangueAllemand() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Allemand);
        //Changer bouton langue 
        fondAllemand.SetActive(true);
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);

        CacherPanel();
    }
    public void ChangerLangueNeerlandais() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Neerlandais);
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(true);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);

        CacherPanel();
    }

    public void ChangerLangueItalien()
    {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Italien);
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(true);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);

        CacherPanel();
    }

    public void ChangerLanguePortugais()
    {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Portugais);
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(true);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);

        CacherPanel();
    }

    public void ChangerLangueKoreen()
    {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Koreen);
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(true);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);

        CacherPanel();
    }

    public void ChangerLanguePolognais() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Polognais);
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(true);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(false);
        
        CacherPanel();
    }

    public void ChangerLangueTcheque() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Tcheque);
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(true);
        fondGrec.SetActive(false);
        
        CacherPanel();
    }

    public void ChangerLangueGrec() {
        langueManager.ChangeCurrentLangue(LangueManager.TypeLangue._Grec);
        fondFrancais.SetActive(false);
        fondAnglais.SetActive(false);
        fondChinois.SetActive(false);
        fondJaponais.SetActive(false);
        fondEspagnol.SetActive(false);
        fondRusse.SetActive(false);
        fondNeerlandais.SetActive(false);
        fondAllemand.SetActive(false);
        fondItalien.SetActive(false);
        fondPortugais.SetActive(false);
        fondCoreen.SetActive(false);
        fondPolognais.SetActive(false);
        fondTcheque.SetActive(false);
        fondGrec.SetActive(true);

        CacherPanel();
    }

    /// <summary>
    /// Which About panel is used depends on whether sceneManager.nomLogiciel contains the literal
    /// tested here. OpenAbout makes the same test, so for a given name both methods act on the same
    /// panel.
    /// </summary>
    public void CloseAbout() {
        if (sceneManager.nomLogiciel.Contains("Studio DMX"))
        {
            panelAbout.SetActive(false);
        }
        else
        {
            panelAbout2.SetActive(false);
        }
    }

    public void OpenAbout() {
        if (sceneManager.nomLogiciel.Contains("Studio DMX"))
        {
            panelAbout.SetActive(true);
        }
        else
        {
            panelAbout2.SetActive(true);
        }
        // Runs after the About panel is shown. Neither About panel is in lastPanelVisible, so this
        // reset closes the menu without hiding the About panel.
        CacherPanel();
    }

    public void ChangeModeCamera() {
        camManager.ChangeModeCamera();
    }

    /// <summary>
    /// Keeps exactly one of the two mode images active: ortho true shows gaoImageOrtho, false shows
    /// gaoImagePersp.
    /// </summary>
    public void changeCouleurModeCam(bool ortho) {
        if (ortho) {
            gaoImageOrtho.SetActive(true);
            gaoImagePersp.SetActive(false);
        } else {
            gaoImageOrtho.SetActive(false);
            gaoImagePersp.SetActive(true);
        }
    }

    /// <summary>
    /// With VerrousBarre false the open menu closes before the move; with it true the menu stays
    /// and the camera still moves. Each of the six view handlers sets camDestination before calling
    /// changeCamera.
    /// </summary>
    public void ChangePositionCameraDessus() {
        if (!VerrousBarre)   CacherPanel(); 
        moveCam.camDestination = movePositionCam.PositionCam.vue_dessus;
        moveCam.changeCamera();
    }

    public void ChangePositionCameraDessous() {
        if (!VerrousBarre)   CacherPanel();
        moveCam.camDestination = movePositionCam.PositionCam.vue_dessous;
        moveCam.changeCamera();
    }

    public void ChangePositionCameraGauche() {
		if (!VerrousBarre)   CacherPanel();
        moveCam.camDestination = movePositionCam.PositionCam.vue_gauche;
        moveCam.changeCamera();
    }

    public void ChangePositionCameraDroit() {
        if (!VerrousBarre) CacherPanel();
        moveCam.camDestination = movePositionCam.PositionCam.vue_droite;
        moveCam.changeCamera();
    }

    public void ChangePositionCameraFond() {
		if (!VerrousBarre)   CacherPanel();
        moveCam.camDestination = movePositionCam.PositionCam.vue_dos;
        moveCam.changeCamera();
    }

    public void ChangePositionCameraFace() {
		if (!VerrousBarre)   CacherPanel();
        moveCam.camDestination = movePositionCam.PositionCam.vue_face;
        moveCam.changeCamera();
    }

    public void capturerImage() {
        // Hiding the panels first means they are inactive when capturer.capturer runs.
        CacherPanel();
        capturer.capturer();
    }

    public void AfficherNouvelleScene() {
        CacherPanel();
        // Asks to save only when the scene is not yet saved and holds at least one object; an
        // empty or already saved scene goes straight to ActiverNouvelleScene. Otherwise _Nouveau
        // is recorded as the next action, and this GameObject and the method name
        // ActiverNouvelleScene are handed to the save prompt.
        if (!ConfigManager.dejaSauvegarderScene && managerObj.listeObjets.Count>0 ) {  // si beosin de sauvegarder la scene en cours
            sceneManager.initActionSuivante(SceneManager.ActionSuivante._Nouveau);  // Action a faire apres enregistrament 1- new file  
            sceneManager.afficherChoixSauvegarde(gameObject, "ActiverNouvelleScene");
        } else {
            ActiverNouvelleScene();
        }
    }

    // Nouvelle Scène
    public void ActiverNouvelleScene() {
        // Deselects everything before the new-scene panel appears, and resets actionNext to _None
        // so the _Nouveau recorded in AfficherNouvelleScene no longer remains pending.
        managerObj.DeSelectionner(true);
        panelNouvelScene.SetActive(true);
        sceneManager.actionNext = SceneManager.ActionSuivante._None;
    }

    /// <summary>
    /// Applies the unit chosen in the new-scene panel: toggleUniteMetre on gives metric, off gives
    /// feet, and the choice is written both to the static ConvertisseurManager.unitee and to
    /// sceneManager. The unit is set first so that ModifierUnitee and NouvelleScene run with it
    /// already in place, and the truss structure list is emptied before the scene is rebuilt.
    /// </summary>
    public void newScene() {
        if (toggleUniteMetre.isOn) {
            ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Metrique;
            sceneManager.SceneUnitee(true);
        } else {
            ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Pieds;
            sceneManager.SceneUnitee(false);
        }
        sceneManager.sceneReg.ModifierUnitee();
        managerTruss.Structure.Clear();
        panelNouvelScene.SetActive(false);
        sceneManager.NouvelleScene();
        // When the environment button image is inactive, the scene is opened through OuvrirScene.
        // Otherwise the numbered cube is shown when sceneReg.interieurEnv is true and hidden when
        // it is false.
        if (!sceneManager.gaoImageButtonEnv.activeSelf) {
            sceneManager.OuvrirScene();
        } else {
            if (sceneManager.sceneReg.interieurEnv) {
                sceneManager.sceneReg.afficheCubeChiffre();
            } else {
                sceneManager.sceneReg.cacherCubeChiffre();
            }
        }
        texturePanel.OuvrirWindow();
    }

    /// <summary>
    /// Flips panelButtonCam between active and inactive on each call.
    /// </summary>
    public void showButtonCam() {
        if (panelButtonCam.activeSelf) {
            panelButtonCam.SetActive(false);
        } else {
            panelButtonCam.SetActive(true);
        }
    }

    /// <summary>
    /// Picks the French manual window only when the language is French, and the English one for
    /// every other language. Unlike activerFenetreAide, it ignores the OEM id and does not list the
    /// window for CacherPanel.
    /// </summary>
    public void afficherFenetreManuel() {
        if (langueManager.currentLangue == LangueManager.TypeLangue._Francais) {
            afficherFenetreFr();
        } else {
            afficherFenetreEn();
        }
    }

    public void afficherFenetreFr() {
        gaoManuelFr.SetActive(true);
    }

    public void afficherFenetreEn() {
        gaoManuelEn.SetActive(true);
    }

    /// <summary>
    /// The French manual needs both French as the language and an OEM id other than the one tested;
    /// any other combination opens the English manual. The window is listed so that CacherPanel and
    /// verifierPanelManuel can close it, and limiteHaute becomes 250 without a prior reset.
    /// </summary>
    public void activerFenetreAide() {
        if (langueManager.currentLangue == LangueManager.TypeLangue._Francais && managerOEM.idOem != IdOEM.OEM_PELBETEC_LIGHTING) {
            gaoManuelFr.SetActive(true);
            lastPanelVisible.Add(gaoManuelFr);
        } else {
            gaoManuelEn.SetActive(true);
            lastPanelVisible.Add(gaoManuelEn);
        }
        camManager.limiteHaute = 250;
    }

    /// <summary>
    /// Builds the path of a PDF manual in the Manuals folder beside the application data and opens
    /// it with the system's handler. indice 0 to 3 selects stage, fixtures, trusses or camera. For
    /// Chinese, the file name gains " cn" and the folder becomes cn. Example on Windows, for
    /// another OEM, in Chinese, with indice 2: dataPath + "/../Manuals/studio/cn/How to assembly
    /// trusses cn.pdf". With the tested OEM id the file sits directly in Manuals, and some file
    /// names change.
    /// </summary>
    public void afficherManual(int indice) {
        string cheminpdf = string.Empty;
        string mac = string.Empty;
        string studio = string.Empty;
        string lg = string.Empty;
        string dossierLangue = "en";
        string _cn = string.Empty;
        // On a macOS player Application.dataPath is the bundle's Contents folder, so this extra
        // "/.." climbs one more level and Manuals is then looked up beside the app bundle.
        if (Application.platform == RuntimePlatform.OSXPlayer) {
            mac = "/..";
        }
        if (langueManager.currentLangue == LangueManager.TypeLangue._Chinois) {
            _cn = " cn";
            dossierLangue = "cn";
        }
        if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
            studio = string.Empty;
            lg = "../";
        } else {
            studio = "studio/";
        }
        switch (indice) {
            case 0:  // SCENE
                if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
                    cheminpdf = Application.dataPath + mac + "/../Manuals/" + "How to create a stage" + _cn + ".pdf";
                } else {
                    cheminpdf = Application.dataPath + mac + "/../Manuals/" + studio + dossierLangue + "/" + lg + "How to create a stage" + _cn + ".pdf";
                }
                 break;
            case 1:  // Projecteur
                string fichier_pdf1 = "How to manage 3D lighting fixtures" + _cn + ".pdf";
                if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
                    fichier_pdf1 = "How to manage fixtures" + _cn + ".pdf";
                    cheminpdf = Application.dataPath + mac + "/../Manuals/" + fichier_pdf1;
                } else {
                    cheminpdf = Application.dataPath + mac + "/../Manuals/" + studio + dossierLangue + "/" + lg + fichier_pdf1;
                }
                break;
            case 2:  // Truss
                string fichier_pdf2 = "How to assembly trusses" + _cn + ".pdf";
                if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
                    fichier_pdf2 = "How to assemble trusses" + _cn + ".pdf";
                    cheminpdf = Application.dataPath + mac + "/../Manuals/" + fichier_pdf2;
                } else {
                    cheminpdf = Application.dataPath + mac + "/../Manuals/" + studio + dossierLangue + "/" + lg + fichier_pdf2;
                }
                break;
            case 3:  // Camera
                string fichier_pdf3 = "How to create a camera animation" + _cn + ".pdf";
                if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
                    fichier_pdf3 = "How to animate a stage" + _cn + ".pdf";
                    cheminpdf = Application.dataPath + mac + "/../Manuals/" + fichier_pdf3;
                } else {
                    cheminpdf = Application.dataPath + mac + "/../Manuals/" + studio + dossierLangue + "/" + lg + fichier_pdf3;
                }
                break;
            default:
                break;
        }
        CacherPanel();

        if (Application.platform == RuntimePlatform.OSXPlayer) {
            // On macOS only, the local path is turned into a file URL before it is handed to the
            // shell.
            cheminpdf = "File:///" + cheminpdf;
        }

        UnityEngine.Debug.Log(" chemin : " + cheminpdf);
        // UseShellExecute set to true lets the operating system open the PDF with its associated
        // viewer instead of running the path as a program; the path is logged just before for
        // checking.
        System.Diagnostics.Process.Start(new ProcessStartInfo(cheminpdf) { UseShellExecute = true });

    }

    /// <summary>
    /// French counterpart of afficherManual: it always uses the fr folder, and the parent folder
    /// depends on the OEM id. Example on Windows, for another OEM, with indice 0: dataPath +
    /// "/../Manuals/studio/fr/Comment creer une scene.pdf". With the tested OEM id, the studio
    /// segment is replaced by a different folder name, and the macOS adjustments are the same as in
    /// afficherManual.
    /// </summary>
    public void afficherManualFr(int indice) {
        string cheminpdf = string.Empty;
        string mac = string.Empty;
        string studio = string.Empty;
        if (Application.platform == RuntimePlatform.OSXPlayer) {
            mac = "/..";
        }
        if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
            studio = "SceniQ 3D/";
        } else {
            studio = "studio/";
        }
        switch (indice) {
            case 0:  // SCENE
                cheminpdf = Application.dataPath + mac + "/../Manuals/" + studio + "fr/Comment creer une scene.pdf";
                break;
            case 1:  // Projecteur
                cheminpdf = Application.dataPath + mac + "/../Manuals/" + studio + "fr/Comment gerer les projecteurs.pdf";
                break;
            case 2:  // Truss
                cheminpdf = Application.dataPath + mac + "/../Manuals/" + studio + "fr/Comment assembler des structures.pdf";
                break;
            case 3:  // Camera
                cheminpdf = Application.dataPath + mac + "/../Manuals/" + studio + "fr/Comment animer la scene 3D.pdf";
                break;
            default:
                break;
        }
        CacherPanel();
        if (Application.platform == RuntimePlatform.OSXPlayer) {
            cheminpdf = "File:///" + cheminpdf;
        }

        System.Diagnostics.Process.Start(new ProcessStartInfo(cheminpdf) { UseShellExecute = true });
    }

    /// <summary>
    /// Flips VerrousBarre and shows the matching padlock, with a separate sprite pair for the
    /// tested OEM id. Example: starting from false, one call sets it to true and shows cadenasLock,
    /// or the OEM-specific locked sprite for that id.
    /// </summary>
    public void verrouillerBarre() {
        VerrousBarre = !VerrousBarre;
        if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
            if (VerrousBarre) {
                image.sprite = cadenasLockPelbetec;
            } else {
                image.sprite = cadenasPelbetec;
            }
        } else {
            if (VerrousBarre) {
                image.sprite = cadenasLock;
            } else {
                image.sprite = cadenas;
            }
        }
    }

    /// <summary>
    /// Closes the texture window and shows the truss panel before CacherPanel, so the reset's
    /// AdapterY(-50f) is applied after the truss panel is displayed.
    /// </summary>
    public void afficherPanelTruss() {
        texturePanel.FermerWindow();
        managerTruss.afficherPanelTruss();
        CacherPanel();
    }

    /// <summary>
    /// Toggles pinning of the window on top. Awake only disables windowOnTop on Linux and macOS and
    /// does not clear it, so this check returns early only when nothing was assigned.
    /// </summary>
    public void EpinglerWindows() {
        if (windowOnTop == null) return;
        if (bWindowTop) {
            windowOnTop.DePingler();
            bWindowTop = false;
            imageOnTop.SetActive(false);
        } else {
            windowOnTop.Epingler();
            bWindowTop = true;
            imageOnTop.SetActive(true);
        }
    }

    /// <summary>
    /// Returns to the lit 3D view: black background with skybox clearing, a perspective camera,
    /// glow on, the six environment surfaces on shaderFor3D, and the 2D tools hidden with
    /// activerOutils(-1). ModePlanFeu calls this when the background is white, and the black set
    /// here is what sends ModePlanFeu's next call back to 2D.
    /// </summary>
    public void ModeRendu3D() {
        Camera.main.backgroundColor = Color.black;
        Camera.main.clearFlags = CameraClearFlags.Skybox;
        camManager.ChangeModeCameraPersp();
        mkglow.enabled = true ;

        environement.sol.shader = shaderFor3D;
        environement.plafond.shader = shaderFor3D;
        environement.murDroit.shader = shaderFor3D;
        environement.murGauche.shader = shaderFor3D;
        environement.fond.shader = shaderFor3D;
        environement.face.shader = shaderFor3D;
 
        // Plain objects are updated directly. Objects tagged GROUPE hold their members in
        // GroupeManager.listeFils, and each member is handled the same way. Projectors are
        // switched back on only for objects tagged LIGHT that carry a Projecteur, and
        // ModifierShader receives null where the 2D mode passes shaderFor2D.
        foreach (GameObject objetCourant in managerObj.listeObjets) {
            if (objetCourant.tag != "GROUPE") {
                // gizmoSelect
                objetCourant.GetComponent<GizmoSelect>().ModifierShader(null);

                if (objetCourant.tag =="LIGHT") {
                    Projecteur proj = objetCourant.GetComponent<Projecteur>();
                    if (proj != null) proj.ActiverProjector();
                }
            } else {
                GroupeManager groupe = objetCourant.GetComponent<GroupeManager>();
                if (groupe != null) {
                    foreach (GizmoSelect gz in groupe.listeFils) {
                        gz.ModifierShader(null);
                        if (gz.gameObject.tag == "LIGHT") {
                            Projecteur proj = gz.gameObject.GetComponent<Projecteur>();
                            if (proj != null) proj.ActiverProjector();
                        }
                    }
                }
            }
        }
        managerOutils.afficherOutils(false);
        managerOutils.activerOutils(-1);
    }

    /// <summary>
    /// Works as a toggle keyed on the main camera's colour: any background other than white
    /// switches to the 2D plan, and white goes back through ModeRendu3D. Example: after ModeRendu3D
    /// the colour is black, so this call builds the 2D plan; the next call finds white and restores
    /// 3D.
    /// </summary>
    public void ModePlanFeu() {
        if (Camera.main.backgroundColor != Color.white) {
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            camManager.ChangeModeCameraOrtho();
            Camera.main.backgroundColor = Color.white;


            // The environment surfaces and every object, group members included, get shaderFor2D.
            // Each object's layer is reapplied from managerLayer.Find(myLayer), glow is turned
            // off, and projectors on LIGHT objects are deactivated before the 2D tools are shown.
            environement.sol.shader = shaderFor2D;
            environement.plafond.shader = shaderFor2D;
            environement.murDroit.shader = shaderFor2D;
            environement.murGauche.shader = shaderFor2D;
            environement.fond.shader = shaderFor2D;
            environement.face.shader = shaderFor2D;

            mkglow.enabled = false ;

            foreach (GameObject objetCourant in managerObj.listeObjets) {
                if (objetCourant.tag != "GROUPE") {
                    // gizmoSelect
                    GizmoSelect gz = objetCourant.GetComponent<GizmoSelect>();
                    // A non-group object is expected to carry GizmoSelect, since gz is used here
                    // without a null check.
                    gz.ModifierShader(shaderFor2D);
                    gz.ModifierMyLayer(managerLayer.Find(gz.myLayer), true);
                    if (objetCourant.tag == "LIGHT") {
                        Projecteur proj = objetCourant.GetComponent<Projecteur>();
                        if (proj != null) proj.DesactiverProjector();
                    }
                } else {
                    GroupeManager groupe = objetCourant.GetComponent<GroupeManager>();
                    if (groupe != null) {
                        foreach (GizmoSelect gz in groupe.listeFils) {
                            gz.ModifierShader(shaderFor2D);
                            gz.ModifierMyLayer(managerLayer.Find(gz.myLayer), true);
                            if (gz.gameObject.tag == "LIGHT") {
                                Projecteur proj = gz.gameObject.GetComponent<Projecteur>();
                                if (proj != null) proj.DesactiverProjector();
                            }
                        }
                    }
                }
            }

            managerOutils.afficherOutils(true);
        } else {
            ModeRendu3D();
        }
    }

    /// <summary>
    /// Toggles the plan information panel through sceneManager, then reads
    /// panelInfoPlanFeu.activeSelf after that call, so the highlight background and
    /// sceneManager.clavierActif follow whatever state the call left.
    /// </summary>
    public void afficherInfosPlanFeu() {
        if (!panelInfoPlanFeu.activeSelf) {
            sceneManager.AfficherInfosPlanFeu();
        } else {
            sceneManager.CacherInfosPlanFeu();
        }
        fondInfosPLanFeu.SetActive(panelInfoPlanFeu.activeSelf);
        sceneManager.clavierActif=panelInfoPlanFeu.activeSelf;
    }

    /// <summary>
    /// Always hides the panel and its highlight; unlike afficherInfosPlanFeu, it leaves
    /// sceneManager.clavierActif unchanged.
    /// </summary>
    public void cacherInfosPlanFeu() {
        sceneManager.CacherInfosPlanFeu();
        fondInfosPLanFeu.SetActive(false);
    }
}
