using UnityEngine;
using System.Collections;

/// <summary>
/// Switches the main camera, and the wireframe camera kept in step with it, between perspective and
/// orthographic, and tells the menu bar which mode is on.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public int limiteHaute;
    public MenuBarController menubar;

    public void ChangeModeCameraOrtho()
    {
        ModeCamera(true);
    }

    public void ChangeModeCameraPersp()
    {
        ModeCamera(false);
    }

    public void ChangeModeCamera()
    {
        ModeCamera(!Camera.main.orthographic);
    }

    void ModeCamera(bool ortho)
    {
        Camera.main.orthographic = ortho;
        Camera.main.GetComponent<MouseOrbit>().cameraForFilaire.orthographic = ortho;
        menubar.changeCouleurModeCam(ortho);
    }

    /// <summary>
    /// Started by name from ConfigManager when the bar is locked: shows the menu bar one frame later.
    /// </summary>
    IEnumerator AfficherMenu()
    {
        yield return null;
        menubar.panelMenuBar.SetActive(true);
    }
}
