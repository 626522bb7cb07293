/*
 * Detects which OEM build is running by looking for marker .cfg files and rebrands the UI to
 * match. Awake runs Init, which calls verifierCleOEM and then ModifierSkin, so idOem is settled
 * before any Start. ModifierSkin dispatches on idOem. Each branch wires the About button to a
 * panel and may rename the software and window. changeSkin lets the brand be switched at runtime
 * after clearing the old listener.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;


public enum IdOEM
{
    OEM_NONE,
    OEM_VALLATRA,
    OEM_MIROFEN,
    OEM_PELBETEC_LIGHTING
};


public class OEMManager : MonoBehaviour
{

    public IdOEM idOem;
    public SceneManager sceneManager;
    public GameObject panelAbout;
    public Button buttonAPropos;

    public GameObject panelAboutSeltator;

    public Image imageLogo;
    public Sprite icone;

    public initNewScene newScene;

    public SkinManager managerSkin;

    public WindowOnTop win;
    public ConfigManager config;
    public LangueManager langManager;

    // Use this for initialization
    void Awake()
    {
     
        Init();
    }

    void Start() {
        // Start runs after every Awake, so idOem is already detected here. For this brand, when
        // config.ini3D is false, the language is reset to the first type.
        if (!config.ini3D && idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
            langManager.ChangeLangue(langManager.getType(0));
        }
    }

    void Init()
    {
        idOem = verifierCleOEM();

        if(idOem == IdOEM.OEM_NONE)
            Debug.Log(" pas de cle oem trouvé");

        ModifierSkin();
    }

    public IdOEM verifierCleOEM()
    {
        // Off the macOS player the path stays empty, so File.Exists resolves the bare file name
        // against the current working directory.
        string path = string.Empty;
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.dataPath + "/MacOS/";
        }
          

        // Checked in a fixed order and the first match wins: mirofen beats vallatra, which beats
        // marqlighting.
        if (File.Exists(path + "mirofen.cfg"))
        {
            return IdOEM.OEM_MIROFEN;
        }
        if (File.Exists(path + "vallatra.cfg"))
        {
            return IdOEM.OEM_VALLATRA;
        }
        if (File.Exists(path + "marqlighting.cfg"))
        {
            return IdOEM.OEM_PELBETEC_LIGHTING;
        
        }
        return IdOEM.OEM_NONE;
      
    }

    void ModifierSkin()
    {
        switch (idOem)
        {
            case IdOEM.OEM_MIROFEN:
                ModifierDefault();
                // Unity's bool conversion on win skips the rename when no WindowOnTop is assigned.
                if (win)
                {
                win.ModifierName("Studio DMX");
                }
                break;
            case IdOEM.OEM_VALLATRA:
                ModifierVallatra();
                break;
            case IdOEM.OEM_PELBETEC_LIGHTING:
                // This brand keeps the default About panel, then applies its own names and skin on
                // top.
                ModifierDefault();
                ModifierPelbetecLighting();
                break;
            default:
                ModifierDefault();
                break;

        }
    }
    public void changeSkin(IdOEM id)
    {
        if (id != idOem)
        {
            // Reapplying the same id is skipped. The old skin's about listener is removed first, as
            // ModifierDefault and ModifierVallatra each add one.
            idOem = id;
            buttonAPropos.onClick.RemoveAllListeners();
            ModifierSkin();
        }
    }
    void ModifierDefault()
    {
        buttonAPropos.onClick.AddListener(delegate { panelAbout.SetActive(true); });
    }

    void ModifierVallatra()
    {
        imageLogo.sprite = icone;
        buttonAPropos.onClick.AddListener(delegate { panelAboutSeltator.SetActive(true); });
        // The name is assigned before renommerLogiciel is called, so that call sees the new value.
        sceneManager.nomLogiciel = " Draw Up v";
        sceneManager.renommerLogiciel();
        win.ModifierName("Draw Up");

    }

    void ModifierPelbetecLighting()
    {
        sceneManager.nomLogiciel = "SceniQ View 3D v";
        sceneManager.renommerLogiciel();
        newScene.piedsParDefaut();
        // Falls back to a SkinManager on the same GameObject when none was assigned.
        if (managerSkin == null)
        {
            managerSkin = GetComponent<SkinManager>();
        }
        managerSkin.GenererSkinPelbetecLighting();
        if (win)
        {
            win.ModifierName("SceniQ View 3D");
        }
    }


}
