/*
 * Loads a colon-separated settings file that sits beside the application into a shared dictionary.
 * It applies those settings to the window, quality, language and interface toggles, and writes the
 * current state back when the program quits. Awake reads the file and, if the file existed,
 * applies it through updateParam; Start then reopens the last scene and patch after a delay. The
 * static flags dejaSauvegarderScene and dejaSauvegarderPatch, together with the static label
 * infosBarre, track unsaved work: the modifier methods set a flag to false and put a '*' after the
 * file name, and sauverScene sets both flags back to true. Quitting goes through a confirmation
 * window whenever either flag is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ConfigManager : MonoBehaviour
{
	/// <summary>
	/// Settings shared by the whole program. ChargerINI creates the dictionary in Awake, so reading
	/// it before then throws, and SauverINI writes each entry back as key:value.
	/// </summary>
	public static Dictionary<string,string> infoGlobal;

	public static TypeFenetre typefenetre=ConfigManager.TypeFenetre._Windowed;
	/// <summary>
	/// The last windowed size, kept so that leaving full screen can restore it.
	/// </summary>
	int withCurrent,heightCurrent;

	public Slider sliderQualite;
	public static int qualite;
	public LangueManager langManager;
	public Toggle pleinEcran;
	/// <summary>
	/// True while the scene has no unsaved changes; modifierScene clears it and sauverScene sets it
	/// again.
	/// </summary>
	public static bool dejaSauvegarderScene=true;
	public static bool dejaSauvegarderPatch=true;
	public MenuBarController menubar;
	public CameraManager camManager;
	public static bool showAdresse=true;
	public static bool patchAuto=true;

	public List<Image> listeBackground;
	public Toggle transparence;
	public bool windowTransparente=true;
	public GameObject barreEtat;
	public Toggle toggleBarreEtat;
	public SceneManager sceneManager;

	public GameObject windowConfirmation;
	bool allowQuitting;
	public float showSplashTimeout = 25f;
	public UnityEngine.UI.Image[] imageColor;
	/// <summary>
	/// The status label shared by the static marking methods. Its text reads "scene.csd |
	/// patch.cfx", with an optional '*' after each extension, or "scene.csd |" when the scene
	/// carries its own patch.
	/// </summary>
	public static UnityEngine.UI.Text infosBarre;
	public GameObject gaoinfosBarre;

	public ModeManager modemanager;

	public SocketClient client;
	public bool ini3D;

	public WindowOnTop window;
	public bool RenduFullGlobal;
	/// <summary>
	/// Static copies of the inspector fields, filled in Awake so other classes can reach them
	/// without a reference to this component.
	/// </summary>
	public static  Shader shaderForFullRenduSt;
	public Shader shaderForFullRendu;

	public static  Shader shaderForMultiBeamSt;
	public Shader shaderForMultiBeam;

	public static GameObject gaoTooltipSt;
	public GameObject gaoTooltip;

	public GameObject fenetreTexture;

	public string modificationQualite=String.Empty;
	public Text TexteQualite;
	public GameObject panelForQualite;
	/// <summary>
	/// The quality level shown last. It starts at -1 so that the first change always counts as an
	/// increase.
	/// </summary>
	int lastQualite=-1;

	public Sprite spPleinEcran,spFenetre;
	public Image imPleinEcran;

	public Toggle toggleHD;
	public Toggle toggleOmbre;
	public static bool shadows;

	public void Awake()
	{
		// The statics are copied first so that the later steps of this method, and other
		// components, find them already set.
		shadows=toggleOmbre.isOn;
		gaoTooltipSt=gaoTooltip;
		shaderForFullRenduSt=shaderForFullRendu;
		shaderForMultiBeamSt=shaderForMultiBeam;
		infosBarre=gaoinfosBarre.GetComponent<Text>();
		SystemCompatible();
		// The current window size is taken as the windowed size, and the window is forced out of
		// full screen before the saved settings can override it.
		withCurrent=Screen.width;
		heightCurrent=Screen.height;
		Screen.SetResolution(withCurrent,heightCurrent,false);

		ChargerINI();
		// ini3D is true only when the file existed; otherwise the defaults stay in place.
		if(ini3D)
		{
			updateParam();
		}
		// Off Windows the window helper is dropped, so SauverINI and positionnerWindow skip saving
		// and restoring the window position.
		if(Application.platform!=RuntimePlatform.WindowsPlayer)
		{
			window=null;
		}
	}

	public void SystemCompatible()
	{
		Debug.Log("-----------------------------------------");
		Debug.Log(" Carte graphique  : "+SystemInfo.graphicsDeviceName );
		Debug.Log(" lib graphique    : "+SystemInfo.graphicsDeviceVersion );
		Debug.Log(" shader  	     : "+SystemInfo.graphicsShaderLevel );
		Debug.Log(" Nb processeur    : "+SystemInfo.processorCount );
		Debug.Log(" RenderToTexture  : "+SystemInfo.supportsRenderTextures );
		Debug.Log("-----------------------------------------");
	}

	public void Start()
	{
		// The last work is reopened only when a settings file was found; without one, ChargerINI
		// has already built the default environment.
		if(ini3D) 
		{
			StartCoroutine("lancerLastSave");
		}
	}

	/// <summary>
	/// Reopens the saved scene and patch one second after start, then clears the unsaved markers so
	/// that the reload itself does not count as a change.
	/// </summary>
	public IEnumerator lancerLastSave()
	{
		yield return new WaitForSeconds(1f);
		// chargement du layout de fin 
		if(infoGlobal["saveName"].Length>0)
		{
			// This runs only for a non-empty saveName; an empty name builds the default
			// environment instead, and a missing key throws.
			sceneManager.chargementScene(infoGlobal["saveName"]);
		}
		else
		{
			environementDefault();
			// chargement par default;
		}
		// chargement du patch de fin 
		if(infoGlobal["patchName"].Length>0 )
		{
			// A scene saved with its own patch has already brought that patch in, so the separate
			// patch is loaded only otherwise. An empty name is passed when none was recorded.
			if(!sceneManager.SceneWithPatch)
			{
				sceneManager.chargerPatch(infoGlobal["patchName"]);
			}
		}
		else
		{
			if(!sceneManager.SceneWithPatch)
			{
				sceneManager.chargerPatch(string.Empty);
			}
			// chargement dpatch par default;
		}

		// After a further 0.2 s, sauverScene resets both dirty flags and removes the scene's '*'.
		yield return new WaitForSeconds(0.2f);
		sauverScene();
		yield return null;
	}
	/// <summary>
	/// Entering full screen first stores the windowed size and then uses the monitor's resolution;
	/// leaving full screen restores the stored size. The texture window is hidden while in full
	/// screen.
	/// </summary>
	public void switchFenetre()
	{
		if(pleinEcran.isOn)
		{
			withCurrent=Screen.width;
			heightCurrent=Screen.height;

			Screen.SetResolution(Screen.currentResolution.width,Screen.currentResolution.height,true);
			ConfigManager.typefenetre=ConfigManager.TypeFenetre._Fullscreen;
			activerFenetre(false);
		}
		else
		{
			Screen.SetResolution(withCurrent,heightCurrent,false);
			ConfigManager.typefenetre=ConfigManager.TypeFenetre._Windowed;
			activerFenetre(true);
		}
	}

	/// <summary>
	/// The icon is chosen from the mode in force before the toggle flips, and switchFenetre then
	/// applies the flipped toggle.
	/// </summary>
	public void ModePleinEcran()
	{
		if(ConfigManager.typefenetre!=ConfigManager.TypeFenetre._Windowed)
		{
			imPleinEcran.sprite=spFenetre;
		}
		else
		{
			imPleinEcran.sprite=spPleinEcran;
		}
		pleinEcran.isOn=!pleinEcran.isOn;
		switchFenetre();

	}

	public void activerFenetre(bool actif)
	{
		fenetreTexture.SetActive(actif);
	}

	#region Lecture Fichier

	/// <summary>
	/// On macOS, dataPath lies inside the app bundle's Contents folder, so one more "/.." puts
	/// 3D.ini beside the bundle. On other platforms it sits beside the data folder.
	/// </summary>
	public void ChargerINI()
	{
		string masterpath=String.Empty;
		if(Application.platform==RuntimePlatform.OSXPlayer)
			masterpath="/..";
		string path = Application.dataPath + masterpath + "/../3D.ini";
		// A new dictionary is made on every call, so any earlier entries are dropped.
		infoGlobal=new Dictionary<string, string>();
		if (File.Exists(path))
		{
			using StreamReader sr = new StreamReader(path);
			String line;
			while ((line = sr.ReadLine()) != null)
			{
				// Each line is key:value split on the first colon only; the remaining pieces are
				// rejoined so values may contain colons. A line without a colon throws on
				// morceaux[1], and a repeated key throws on Add.
				string[] morceaux=line.Split(':');
				string valeur=morceaux[1];
				if (morceaux.Length>2)
				{
					for (int i = 2; i < morceaux.Length; i++)
					{
						valeur+=":"+morceaux[i];
					}
				}
				infoGlobal.Add(morceaux[0],valeur);
			}
			// si il manque des purametre je les recupere 
			if(!infoGlobal.ContainsKey("epingle"))
			{
				// Absent optional keys are filled from the current static flags and toggle states,
				// so updateParam applies them unchanged and SauverINI can overwrite them.
				infoGlobal.Add("epingle","True");
			}
			if(!infoGlobal.ContainsKey("showAdresse"))
			{
				infoGlobal.Add("showAdresse", ConfigManager.showAdresse.ToString());
			}
			if(!infoGlobal.ContainsKey("patchAuto"))
			{
				infoGlobal.Add("patchAuto", ConfigManager.patchAuto.ToString());
			}

			if(!infoGlobal.ContainsKey("HD"))
			{
				infoGlobal.Add("HD", toggleHD.isOn.ToString());
			}

			if(!infoGlobal.ContainsKey("Shadow"))
			{
				infoGlobal.Add("Shadow", toggleOmbre.isOn.ToString());
			}

			// ini3D marks that saved values exist; both Awake and Start act on it.
			ini3D=true;
			sr.Close();	
		}
		else
		{	
			// Without a file, transparency is switched off and the default environment is built.
			// infoGlobal stays empty until SauverINI fills it.
			transparence.isOn=false;
			environementDefault();
		}
	}
	/// <summary>
	/// Calls menubar.verrouillerBarre, sets the scene to indoor and opens a new scene, then marks
	/// everything as saved 0.2 s later.
	/// </summary>
	void environementDefault()
	{
		menubar.verrouillerBarre();
		sceneManager.interieur=true;
		sceneManager.sceneReg.interieurEnv=true;
		menubar.newScene();

		sauverBientot(0.2f);
	}
	/// <summary>
	/// The coroutine is started by name, so the string must match the method sauver; the delay is
	/// passed to sauver as its argument.
	/// </summary>
	public void sauverBientot(float temps)
	{
		StartCoroutine("sauver",temps);
	}
	public IEnumerator sauver(float time)
	{
		yield return new WaitForSeconds(time);
		sauverScene();
		yield return null;
	}
	/// <summary>
	/// Looks for ProDmx.ini beside the application, falls back to LPP.ini, and reads only the
	/// language from whichever file it finds.
	/// </summary>
	void ChargerIniSoftware()
	{
		// ne sert plus
		Debug.Log(" obsolete");
		string masterpath=String.Empty;
		if(Application.platform==RuntimePlatform.OSXPlayer)
			masterpath="/..";
		string path = Application.dataPath + masterpath + "/../";
		if (System.IO.File.Exists(path+"ProDmx.ini"))
		{
			loadFileIni(path+"ProDmx.ini");
		}
		else
		{
			if(System.IO.File.Exists(path+"LPP.ini"))
			{
			  loadFileIni(path+"LPP.ini");
			}
		}
	}

	/// <summary>
	/// Lines are key=value and only Language is used. Its value is parsed as an integer language
	/// index, and a non-numeric value throws.
	/// </summary>
	void loadFileIni(string path)
	{
		StreamReader sr = new StreamReader(path);
		String line;
		while ((line = sr.ReadLine()) != null)
		{
			string[] morceaux=line.Split('=');
			if(morceaux.Length>1)
			{
				if (morceaux[0]=="Language")
				{
					langManager.ChangeLangue(langManager.getType(int.Parse(morceaux[1])));
				}
			}
		}
	}

	/// <summary>
	/// Gathers the live state into infoGlobal, then overwrites the file with one key:value line per
	/// entry, the format ChargerINI reads back.
	/// </summary>
	public  void SauverINI()
	{
		infoGlobal["resolutionX"]=Screen.width.ToString();
		infoGlobal["resolutionY"]=Screen.height.ToString();
		infoGlobal["langue"]=LangueManager.current.ToString();
		infoGlobal["qualite"]=qualite.ToString();
		string masterpath=String.Empty;
		if(Application.platform==RuntimePlatform.OSXPlayer)
			masterpath="/..";
		string path = Application.dataPath + masterpath + "/../3D.ini";
		infoGlobal["transparence"]=transparence.isOn.ToString();

		// When the scene has no current name, the last saved name is recorded so the next start
		// can still reopen it.
		string nameSave=sceneManager.nomScene;
		if(nameSave.Equals(String.Empty))
		{
			nameSave=sceneManager.lastNameSave;
		}
		infoGlobal["saveName"]=nameSave;
		infoGlobal["patchName"]=sceneManager.nomPatch;
		// Colours are stored as r|g|b|a floats, the form updateParam splits on '|'. imageColor
		// must hold at least five images.
		for(int i=0;i<5;i++)
		{
			infoGlobal["color"+i]=imageColor[i].color.r.ToString()+'|'+imageColor[i].color.g.ToString()+'|'+imageColor[i].color.b.ToString()+'|'+imageColor[i].color.a.ToString();
		}
		infoGlobal["gizmo"]=sceneManager.gaoImageGizmo.activeSelf.ToString();
		infoGlobal["fleche"]=menubar.gaoImageFlecheCam1.activeSelf.ToString();
		infoGlobal["barreEtat"]=toggleBarreEtat.isOn.ToString();
		infoGlobal["verrous"]=menubar.VerrousBarre.ToString();
		infoGlobal["beam"]=ModeManager.bShowBeam.ToString();
		// These three keys are updated only if present, which ChargerINI ensures whenever it read
		// a file.
		if (infoGlobal.ContainsKey("epingle"))
		{
			infoGlobal["epingle"]=menubar.bWindowTop.ToString();
		}
		if (infoGlobal.ContainsKey("showAdresse"))
		{
			infoGlobal["showAdresse"]=modemanager.ShowAdresseDmx.isOn.ToString();
		}
		if (infoGlobal.ContainsKey("patchAuto"))
		{
			infoGlobal["patchAuto"]=modemanager.patchAutoToggle.isOn.ToString();
		}

		infoGlobal["HD"]=toggleHD.isOn.ToString();
		infoGlobal["Shadow"]=toggleOmbre.isOn.ToString();

		// Position keys are written only when the window helper exists, which is only on Windows.
		if(window)
		{
			if(infoGlobal.ContainsKey("posX"))
			{
				infoGlobal["posX"]=window.getposX().ToString();
			}
			else
			{
				infoGlobal.Add("posX",window.getposX().ToString());
			}

			if(infoGlobal.ContainsKey("posY"))
			{
				infoGlobal["posY"]=window.getposY().ToString();
			}
			else
			{
				infoGlobal.Add("posY",window.getposY().ToString());
			}
		}
		using (StreamWriter sw = new StreamWriter(path, false))
		{
			foreach(KeyValuePair<string,string> keyvalue in infoGlobal)
			{
				sw.WriteLine(keyvalue.Key+":"+keyvalue.Value);
			}
		}
	}

	/// <summary>
	/// Applies infoGlobal to the interface. The keys qualite, langue, resolutionX, resolutionY,
	/// transparence, color0 to color4, gizmo, fleche, barreEtat, verrous and beam must all be
	/// present, or the indexer throws; numbers that fail to parse also throw.
	/// </summary>
	public void updateParam()
	{
		qualite=int.Parse(ConfigManager.infoGlobal["qualite"]);
		sliderQualite.value=qualite;
		ModifierQualite();
		langManager.ChangeLangue(langManager.getType(int.Parse(ConfigManager.infoGlobal["langue"])));
		withCurrent=int.Parse(ConfigManager.infoGlobal["resolutionX"]);
		heightCurrent=int.Parse(ConfigManager.infoGlobal["resolutionY"]);
		Screen.SetResolution(withCurrent,heightCurrent,false);
		// Flags are compared with the exact text "True", the form bool.ToString writes, so any
		// other value counts as false.
		if (infoGlobal["transparence"]=="True")
		{
			transparence.isOn=true;
		}
		else
		{
			transparence.isOn=false;
		}

		for(int i=0;i<5;i++)
		{
			string[] data=infoGlobal["color"+i].Split('|');
			// A colour entry without four parts is skipped, and the image keeps its current
			// colour. A parsed entry is rewritten as Color.ToString text until SauverINI replaces
			// it.
			if(data.Length==4)
			{
			imageColor[i].color=new Color(float.Parse(data[0]),float.Parse(data[1]),float.Parse(data[2]),float.Parse(data[3]));
			infoGlobal["color"+i]=imageColor[i].color.ToString();
			}

		}
		if(infoGlobal["gizmo"]=="True")
		{
			sceneManager.gaoImageGizmo.SetActive(true);
			sceneManager.gaoImageGizmo2.SetActive(true);
			sceneManager.GizmoCanvas.SetActive(false);
			sceneManager.AfficherPanelRaccourci();
		}
		else
		{
			sceneManager.gaoImageGizmo.SetActive(false);
			sceneManager.gaoImageGizmo2.SetActive(false);
			sceneManager.GizmoCanvas.SetActive(true);
			sceneManager.AfficherPanelRaccourci();
		}
		if(infoGlobal["fleche"]=="True")
		{
			menubar.gaoImageFlecheCam1.SetActive(true);
			menubar.gaoImageFlecheCam2.SetActive(true);
			menubar.panelButtonCam.SetActive(false);
			menubar.showButtonCam();
		}
		else
		{
			menubar.gaoImageFlecheCam1.SetActive(false);
			menubar.gaoImageFlecheCam2.SetActive(false);
			menubar.panelButtonCam.SetActive(true);
			menubar.showButtonCam();
		}
		if(infoGlobal["barreEtat"]=="True")
		{
			toggleBarreEtat.isOn=true;
			afficherBarreEtat();
		}
		else
		{
			toggleBarreEtat.isOn=false;
			afficherBarreEtat();
		}
		// For verrous, beam and epingle, the flag is set to the inverse of the stored value before
		// the call that applies it. A true verrous also starts camManager's AfficherMenu
		// coroutine.
		if(infoGlobal["verrous"]=="True")
		{
			menubar.VerrousBarre=false;
			menubar.verrouillerBarre();

			camManager.StartCoroutine("AfficherMenu");
		}
		else
		{
			menubar.VerrousBarre=true;
			menubar.verrouillerBarre();
		}
		if(infoGlobal["beam"]=="True")
		{
			ModeManager.bShowBeam=false;
			modemanager.showBeam();
		}
		else
		{
			ModeManager.bShowBeam=true;
			modemanager.showBeam();
		}
		// With no epingle key, the flag is set to true before EpinglerWindows, the same as for a
		// stored False.
		if (infoGlobal.ContainsKey("epingle"))
		{
			if(infoGlobal["epingle"]=="True")
			{
				menubar.bWindowTop=false;
			}
			else
			{
				menubar.bWindowTop=true;		
			}
			menubar.EpinglerWindows();
		}
		else
		{
			Debug.Log(" pas trouvé epingle  :"+menubar.bWindowTop);
			menubar.bWindowTop=true;	
			menubar.EpinglerWindows();
		}
		if (infoGlobal.ContainsKey("showAdresse"))
		{
			if(infoGlobal["showAdresse"]=="True")
			{
				modemanager.ShowAdresseDmx.isOn=true;
				ConfigManager.showAdresse=true;
			}
			else
			{
				modemanager.ShowAdresseDmx.isOn=false;
				ConfigManager.showAdresse=false;
			}
		}
		if (infoGlobal.ContainsKey("patchAuto"))
		{
			if(infoGlobal["patchAuto"]=="True")
			{
				modemanager.patchAutoToggle.isOn=true;
			}
			else
			{
				modemanager.patchAutoToggle.isOn=false;
			}
		}

		if(infoGlobal.ContainsKey("HD"))
		{
			if(infoGlobal["HD"]=="True")
			{
				toggleHD.isOn=true;
			}
			else
			{
				toggleHD.isOn=false;
			}
		}
		// Only the False branch calls ModifierShadow; in both branches the static shadows mirrors
		// the toggle.
		if(infoGlobal.ContainsKey("Shadow"))
		{
			if(infoGlobal["Shadow"]=="True")
			{
				toggleOmbre.isOn=true;
			}
			else
			{
				toggleOmbre.isOn=false;
				ModifierShadow(false);
			}
			shadows=toggleOmbre.isOn;
		}

		// Placing the window needs a posX entry and waits for the delay in positionnerWindow.
		if(infoGlobal.ContainsKey("posX"))
		{
			StartCoroutine("positionnerWindow");
		}
	}

	/// <summary>
	/// Half a second after the resolution change, moves the window to the saved position at the
	/// saved size. posY defaults to 0 when it is absent.
	/// </summary>
	IEnumerator positionnerWindow()
	{
		if(window)
		{
			yield return new WaitForSeconds(0.5f);
			int posX=	int.Parse(infoGlobal["posX"]);
			int posY=0;
			if(infoGlobal.ContainsKey("posY"))
			{
				posY=	int.Parse(infoGlobal["posY"]);
			}

			int sizeX= int.Parse(infoGlobal["resolutionX"]);
			int sizeY= int.Parse(infoGlobal["resolutionY"]);
			if(window)
				window.SetPosition(posX,posY,sizeX,sizeY);
		}
		yield return null;
	}

public void ModifierRenduFull()
{
	RenduFullGlobal=!RenduFullGlobal;
}

/// <summary>
/// Records the choice in the static shadows and passes it on to the patch manager.
/// </summary>
public void ModifierShadow(bool b)
{
	shadows=b;
	sceneManager.patchManager.modifierShadow(b);
}

/// <summary>
/// Off maps to volumetric level 1 and on maps to level 2.
/// </summary>
public void ModifierHD(bool b)
{
	if(!b)
	{
		sceneManager.patchManager.ModifierQualiteVolumetric(1);
	}
	else
	{
		sceneManager.patchManager.ModifierQualiteVolumetric(2);
	}
}

/// <summary>
/// Updates the quality label and slider, then maps the level. Level 1 gives level-1 volumetrics
/// without shadows, level 2 gives level 1 with shadows, and level 3 gives level 2 with shadows; any
/// other value is logged and treated like 3.
/// </summary>
public void  ModifierQualite()
{
	
	ShowModification(qualite);
	sliderQualite.value=qualite;
	switch(qualite)
	{
	case 1:
		sceneManager.patchManager.modifierShadow(false);
		sceneManager.patchManager.ModifierQualiteVolumetric(1);
	break;
	case 2:
			sceneManager.patchManager.ModifierQualiteVolumetric(1);
		sceneManager.patchManager.modifierShadow(true);
	break;
	case 3:
			sceneManager.patchManager.ModifierQualiteVolumetric(2);
		sceneManager.patchManager.modifierShadow(true);
	break;
	default:
		Debug.Log(" qualite non prevu "+qualite);
			sceneManager.patchManager.ModifierQualiteVolumetric(2);
		sceneManager.patchManager.modifierShadow(true);
	break;
	}
}



/// <summary>
/// Slider values are cast to int, so any fraction is truncated. An unchanged level returns early,
/// and nothing is applied again.
/// </summary>
public void modifierSliderQualite()
{
	if(qualite==(int)sliderQualite.value)
	{
		return;
	}
	qualite=(int)sliderQualite.value;
	ModifierQualite();
}

/// <summary>
/// With an unsaved scene or patch, quitting is recorded as the next action and the confirmation
/// window opens; otherwise the program quits at once.
/// </summary>
public  void quitterSiConfirmation()
{
	if(!dejaSauvegarderScene || !dejaSauvegarderPatch)
	{
		sceneManager.initActionSuivante(SceneManager.ActionSuivante._Quitter);
		windowConfirmation.SetActive(true);
	}
	else
		{
		quitter();
	}
}

/// <summary>
/// Closes the socket client and saves the settings before Application.Quit, which then raises
/// OnApplicationQuit.
/// </summary>
public void quitter()
{
	client.fermerClient();
	SauverINI();

	Application.Quit();	
}
/// <summary>
/// With unsaved work, showConfirmation runs up to its first wait, which opens the window, and is
/// then stopped at once. The quit is cancelled unless confirmationQuitterOK has set allowQuitting;
/// that method's own Application.Quit comes back here with the flag true and goes through.
/// </summary>
void OnApplicationQuit()
{
	if(!dejaSauvegarderScene || !dejaSauvegarderPatch)
	{
		StartCoroutine("showConfirmation");
		if (!allowQuitting)
		{
			StopCoroutine("showConfirmation");
			Application.CancelQuit();
		}
	}
	else
	{
		quitter();	
	}
}
/// <summary>
/// If no choice is made within showSplashTimeout seconds, the quit is treated as cancelled.
/// </summary>
public IEnumerator showConfirmation()
{
	sceneManager.initActionSuivante(SceneManager.ActionSuivante._Quitter);
	windowConfirmation.SetActive(true);
	yield return new WaitForSeconds(showSplashTimeout);
	if (!allowQuitting)
	{
		confirmationQuitterCancel();
	}
}

/// <summary>
/// allowQuitting is set before Application.Quit so that OnApplicationQuit lets this quit through.
/// </summary>
public void confirmationQuitterOK()
{
	client.fermerClient();
	SauverINI();
	allowQuitting = true;
	Application.Quit();
}

public void quitterViaSoft()
{
	quitterSiConfirmation();
}

/// <summary>
/// Unlike confirmationCancel, this leaves the scene manager's pending action in place.
/// </summary>
public void confirmationQuitterCancel()
{
	StopCoroutine("showConfirmation");
	allowQuitting = false;
}

public void confirmationCancel()
{
	StopCoroutine("showConfirmation");
	allowQuitting = false;
	sceneManager.actionNext=SceneManager.ActionSuivante._None;
}

/// <summary>
/// Only the alpha changes, to 1 for opaque and 0.3 for transparent; the RGB values are kept.
/// </summary>
public void ModifierWindowTransparent()
{
	if(!transparence.isOn)
	{
		foreach(Image img in listeBackground)
		{
			img.color=new Color(img.color.r,img.color.g,img.color.b,1f);
		}
		windowTransparente=false;
	}
	else
	{
		foreach(Image img in listeBackground)
		{
			img.color=new Color(img.color.r,img.color.g,img.color.b,0.3f);
		}
		windowTransparente=true;
	}
}

/// <summary>
/// A shown bar shifts the scene manager's layout by 25, and a hidden bar by 0.
/// </summary>
public void afficherBarreEtat()
{
	if(toggleBarreEtat.isOn)
	{
		barreEtat.SetActive(true);
		sceneManager.decalerBarreEtat(25f);

	}
	else
	{
		barreEtat.SetActive(false);
		sceneManager.decalerBarreEtat(0f);
	}
}

/// <summary>
/// Rebuilds the status text from two paths. Directories are dropped and .csd or .cfx is added when
/// missing, so "shows/a" becomes "a.csd". The scene gets a '*' when it is unsaved, or when it
/// carries the patch and the patch is unsaved; a scene carrying its patch shows no patch name.
/// </summary>
public static void modifierName(string nomScene,string nomPatch,bool sceneWithPatch=false)
{
	// on reconstitue les bons pathname
	string nameScene=Path.GetFileName(nomScene);
	string namePatch=Path.GetFileName(nomPatch);
	if(nameScene.Length>0 && !nameScene.EndsWith(".csd") )
	{
		nameScene+=".csd";
	}
	if(namePatch.Length>0 && !namePatch.EndsWith(".cfx") )
	{
		namePatch+=".cfx";
	}
	string etoileScene=String.Empty;
	string etoilePatch=String.Empty;

	if(nameScene.Length>0)
	{
	if(!dejaSauvegarderScene || (sceneWithPatch && !dejaSauvegarderPatch))
		{
				etoileScene="*";
		}
	}
	if(namePatch.Length>0)
	{
		if(!dejaSauvegarderPatch)
		{
			etoilePatch="*";
		}
	}
	if(sceneWithPatch) // patch actif sur la scene 
	{
		infosBarre.text=nameScene+etoileScene+" |";
	}
	else
	{
		infosBarre.text=nameScene+etoileScene+" | "+namePatch+etoilePatch;
	}
}

/// <summary>
/// On the first change since a save, puts a '*' after the scene name. "a.csd | b.cfx" splits into
/// "a.csd " and " b.cfx", the trailing space is cut, and the text becomes "a.csd* | b.cfx". Later
/// calls do nothing until sauverScene resets the flag.
/// </summary>
public static void modifierScene()
{
	if(dejaSauvegarderScene)
	{
		dejaSauvegarderScene=false;
		string[] data=infosBarre.text.Split('|');
		// The flag is already cleared at this point, so an empty scene part leaves the text
		// unmarked.
		if (data[0].Length==0)
			return;
		data[0]=data[0].Remove(data[0].Length-1);
		if(data[0].Length>1 && !data[0].Contains("*"))
		{
			if(data.Length==2)
			{
				infosBarre.text=data[0]+"* |"+data[1];
			}
			else
			{
				infosBarre.text=data[0]+"* |";
			}
		}
	}
}

/// <summary>
/// Any '*' in the text, even the patch's, prevents a second one; otherwise a '*' is inserted right
/// after ".csd".
/// </summary>
public static void ajouterEtoileScene()
{
	if(infosBarre.text.Contains("*"))
	{
		return;
	}

	int dot=infosBarre.text.IndexOf(".csd");
	if(dot>=0)
	{
		infosBarre.text=infosBarre.text.Insert(dot+4,"*");
	}
}

/// <summary>
/// Marks the patch after ".cfx", or marks the scene when no patch name is shown, as happens when
/// the scene carries the patch.
/// </summary>
public static void ajouterEtoilePatch()
{
	int dot=infosBarre.text.IndexOf(".cfx");
	if(dot>=0)
	{
		infosBarre.text=infosBarre.text.Insert(dot+4,"*");
	}
	else
	{
		ajouterEtoileScene();
	}
}

/// <summary>
/// Removes a '*' only when it sits directly after ".csd"; the bounds check avoids reading past the
/// end of the text.
/// </summary>
public static void removeEtoileScene()
{
	int dot=infosBarre.text.IndexOf(".csd");
	if(dot>=0 && dot+4<infosBarre.text.Length && infosBarre.text[dot+4]=='*')
	{
		infosBarre.text=infosBarre.text.Remove(dot+4,1);
	}
}

public static void removeEtoilePatch()
{
	int dot=infosBarre.text.IndexOf(".cfx");
	if(dot>=0 && dot+4<infosBarre.text.Length && infosBarre.text[dot+4]=='*')
	{
		infosBarre.text=infosBarre.text.Remove(dot+4,1);
	}
}

/// <summary>
/// On the first patch change since a save, "a.csd | b.cfx" gets a '*' appended at the end. An empty
/// patch part ("a.csd |") or text without a '|' gets the star after ".csd" instead.
/// </summary>
public static void modifierPatch()
{
	if(dejaSauvegarderPatch)
	{
		dejaSauvegarderPatch=false;
		string[] data=infosBarre.text.Split('|');
		if(data.Length==2)
		{
			if(data[1].Length>1 )
			{
				if(!data[1].Contains("*"))
				{
					infosBarre.text=infosBarre.text+"*";
				}
			}else{
				if(!infosBarre.text.Contains("*"))
				{
			  		int dot=infosBarre.text.IndexOf(".csd");
					if(dot>=0)
					{
						infosBarre.text=infosBarre.text.Insert(dot+4,"*");
					}
				}
			}
		}else{
			if (!data[0].Contains("*"))
				{
					int dot=infosBarre.text.IndexOf(".csd");
					if(dot>=0)
					{
						infosBarre.text=infosBarre.text.Insert(dot+4,"*");
					}
				}
		}
	}
}

/// <summary>
/// Resets both flags and strips every '*' from the scene part. For example, "a.csd* | b.cfx*" is
/// rebuilt as "a.csd | b.cfx*", with the patch part kept as it is.
/// </summary>
public static void sauverScene()
{
	dejaSauvegarderScene=true;
	dejaSauvegarderPatch=true;
	string[] data=infosBarre.text.Split('|');
	// enleve l'etoile 

	if(data.Length>0 && data[0].Length>0)
	{
		data[0]=data[0].Remove(data[0].Length-1);
		data[0]=data[0].Replace("*",string.Empty);
	}

	// Text without exactly one '|' is left unchanged.
	if(data.Length==2)
	{
		infosBarre.text=data[0]+" |"+data[1];
	}

}

/// <summary>
/// Drops a trailing '*' only when the text has a patch part that ends with it.
/// </summary>
public static void sauverPatch()
{
	dejaSauvegarderPatch=true;
	string[] data=infosBarre.text.Split('|');
	if(data.Length==2)
	{
		if(data[1].EndsWith("*"))
		{
			infosBarre.text=infosBarre.text.Remove(infosBarre.text.Length-1);
		}
	}
}

/// <summary>
/// Hiding the panel forces quality 1 and turns off and disables the shadow and HD toggles; showing
/// the panel only makes it visible.
/// </summary>
public void afficherSliderQualite(bool visible)
{
	panelForQualite.SetActive(visible);
if(!visible)
{
	qualite=1;
	ModifierQualite();
}

if(!visible)
{
	toggleOmbre.isOn=false;
		toggleHD.isOn=false;
		
		toggleOmbre.interactable=false;
		toggleHD.interactable=false;
}

}

/// <summary>
/// Picks the label from the level and from whether it went up or down compared with lastQualite, so
/// the same level can read differently when raised or lowered. Levels outside 1 to 5 keep the
/// previous text.
/// </summary>
public void ShowModification(int index)
{
	bool upQualite=true;
	if(lastQualite>index)
	{
		upQualite=false;
	}
if(upQualite)
{
	if(index==1)
	{
		modificationQualite="Normal";
	}
	if(index==2)
	{
		modificationQualite="Haute qualité";
	}
	if(index==3)
	{
		modificationQualite="Ombre activée";
	}
	if(index==4)
	{
		modificationQualite="Haute défintion";
	}
	if(index==5)
	{
		modificationQualite="Haute définition";
	}

}
else
{
	
	if(index==1)
	{
		modificationQualite="Normal";
	}
	if(index==2)
	{
		modificationQualite="Ombre Off";
	}
	if(index==3)
	{
		modificationQualite="Basse définition";
	}
	if(index==4)
	{
		modificationQualite="Basse définition";
	}
	if(index==5)
	{
		modificationQualite="Haute definition";
	}
}
	TexteQualite.text=modificationQualite;
	lastQualite=index;
}

	#endregion

	#region ClassesExternes

	public enum TypeFenetre
	{
		_Fullscreen=0,
		_Windowed=1
	}

#endregion
}
