/*
 * Switches the program between simulator, editor and creator modes and keeps the scene's ambient
 * light, camera layers and projectors in step with the chosen mode. The mode lives in the static
 * `mode` field, so any script can read it without a reference to this component. Start applies the
 * edit ambient and then calls Simulation(), which sets simulator mode before calling
 * ModifierAmbient. ModifierAmbient branches on that mode to pick ambientEdit or ambientSim from
 * sceneManager. The slider callbacks write grey colours back into sceneManager. showBeam flips
 * between a projector-beam view and a DMX-info view by toggling camera culling-mask layer bits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ModeManager : MonoBehaviour
{
    /// <summary>
    /// Static and reset to false by both Start and Simulation(), so it is shared by every instance.
    /// </summary>
    public static bool isWindow;

    public enum TypeMode { _EDITOR, _SIMULATOR, _CREATOR };

    public GameObject boutonPlay;
    public GameObject boutonPause;
    public GameObject lesMenus;

    public ObjectManager managerObjet;
    public CameraManager camManager;
    public SceneManager sceneManager;
    
    public Camera UICamera;

    /// MODIFIER PENDANT LE PROGRAMME 
    public static TypeMode mode = TypeMode._SIMULATOR;
    public PatchManager patchManager;
    
    public SocketClient client;

    public UnityEngine.UI.Slider sliderAmbient;
    public UnityEngine.UI.Slider sliderAmbientSim;

    public UnityEngine.UI.Toggle ShowAdresseDmx;
    public UnityEngine.UI.Toggle patchAutoToggle;
    public bool bPatchAuto;

    public static bool bShowBeam;

    public UnityEngine.UI.Image imageBoutonBeam;
    public Sprite imageBeam;
    public Sprite imageLigne;


    //light on Main camera
    public Light lightCam;

    void Start()
    {
        // The edit ambient is applied first, but the Simulation() call below runs ModifierAmbient
        // in simulator mode, which then replaces it with ambientSim.
        RenderSettings.ambientLight = sceneManager.ambientEdit;
        sliderAmbient.value = sceneManager.ambientEdit.r;
        isWindow = false;
        Simulation();
      

    }

    public void Simulation()
    {
        isWindow = false;
        managerObjet.sceneManager.CacherPanelObjet();
        
        patchManager.ActiverAllProjector();
        // Must be set before ModifierAmbient, since that method chooses edit or simulator ambient
        // from this value.
        mode = TypeMode._SIMULATOR;
        ModifierAmbient();
    }

    IEnumerator patienter()
    {
        Debug.Log(" ==+> obsolete");
        // Only waits 5.1 seconds and ends; nothing follows the wait.
        yield return new WaitForSeconds(5.1f);//tween a 5 sec on met un poil plus
    }

    public void Simulation(bool StartSocket)
    {
        mode = TypeMode._SIMULATOR;
        Debug.Log(" ==+> obsolete");
        boutonPlay.SetActive(false);
        boutonPause.SetActive(true);
        lesMenus.SetActive(false);
        if (StartSocket) client.StartInfoDmx();
        managerObjet.DeSelectionner(true);
        managerObjet.sceneManager.CacherPanelObjet();
        ModifierAmbient();
        // For a layer index n, 1 << n is its mask bit: OR sets the bit so the main camera renders
        // projectors, and AND with the complement clears the InfoDmx bit to hide it.
        Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("projector");
        Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("InfoDmx"));
        patchManager.ActiverAllProjector();
    }


    public void Edition()
    {
    }

    /// <summary>
    /// A call with no argument binds to the parameterless overload above, so this body runs only
    /// when a bool is passed explicitly.
    /// </summary>
    public void Edition(bool StopSocket = true)
    {
        Debug.Log(" ==+> obsolete");
        mode = TypeMode._EDITOR;
        boutonPlay.SetActive(true);
        boutonPause.SetActive(false);
        lesMenus.SetActive(true);
        if (StopSocket) client.fermerClient();
        RenderSettings.ambientLight = sceneManager.ambientEdit;
        // Projectors are switched off only while the DMX-address toggle is on; otherwise they keep
        // their current state.
        if (ShowAdresseDmx.isOn)
        {
            patchManager.DesactiverAllProjector();
        }
        Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("projector"));
    }

    public void Creation()
    {
        mode = TypeMode._CREATOR;
    }

    public void changeAmbient()
    {
        // The slider value is copied into all three channels, giving a grey. The camera light maps
        // it linearly, e.g. a value of 0.5 gives 0.2 + 0.1 = 0.3 intensity.
        sceneManager.ambientSim = new Color(sliderAmbient.value, sliderAmbient.value, sliderAmbient.value);
        RenderSettings.ambientLight = sceneManager.ambientSim;
        lightCam.intensity = 0.2f + 0.2f *sliderAmbient.value;
    }

    public void ModifierAmbient()
    {
        if (mode == TypeMode._EDITOR)
        {
            RenderSettings.ambientLight = sceneManager.ambientEdit;
            // The slider is restored from the red channel alone, which holds because these colours
            // are built with equal channels.
            sliderAmbient.value = sceneManager.ambientEdit.r;
        }
        else
        {
            RenderSettings.ambientLight = sceneManager.ambientSim;
            sliderAmbient.value = sceneManager.ambientSim.r;
        }
    }

    public void changeAmbienEdition()
    {
        sceneManager.ambientEdit = new Color(sliderAmbient.value, sliderAmbient.value, sliderAmbient.value);
        RenderSettings.ambientLight = sceneManager.ambientEdit;
    }

    public void changeAmbienSimulation()
    {
        // Only stores the colour; it reaches RenderSettings later, when ModifierAmbient runs in a
        // non-editor mode.
        sceneManager.ambientSim = new Color(sliderAmbientSim.value, sliderAmbientSim.value, sliderAmbientSim.value);
    }

    public void AfficherCacherAdresseDmx()
    {
        patchManager.ChangerAdresseDMX(ShowAdresseDmx.isOn);
    }

    public void showBeam()
    {
        // When beams are shown: hide the projector layer, show InfoDmx and deactivate projectors.
        // Otherwise do the reverse and force simulator mode. bShowBeam is static and starts false,
        // so the first call shows beams.
        if (bShowBeam)
        {
            Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("projector"));
            Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("InfoDmx");
            patchManager.DesactiverAllProjector();
            bShowBeam = false;
            imageBoutonBeam.sprite = imageBeam;
        }else
        {
            mode = TypeMode._SIMULATOR;
            Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("projector");
            Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("InfoDmx"));
            patchManager.ActiverAllProjector();
            bShowBeam = true;
            imageBoutonBeam.sprite = imageLigne;
        }

    }


    public void PatchAutomatique()
    {
        // Writes to the static ConfigManager.patchAuto; the local bPatchAuto field is not touched.
        ConfigManager.patchAuto = patchAutoToggle.isOn;
    }

    
}
