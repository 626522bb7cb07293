using UnityEngine;

/// <summary>
/// The program window's host state: pinned on top or not, title and position. The host applies them.
/// </summary>
public class WindowOnTop : MonoBehaviour
{
    public bool epingle;
    public string titre = string.Empty;
    int posX;
    int posY;

    public void Epingler()
    {
        epingle = true;
    }

    public void DePingler()
    {
        epingle = false;
    }

    public void ModifierName(string nom)
    {
        titre = nom;
    }

    public int getposX()
    {
        return posX;
    }

    public int getposY()
    {
        return posY;
    }

    /// <summary>
    /// Moves the window to (x, y) and sizes it w × h.
    /// </summary>
    public void SetPosition(int x, int y, int w, int h)
    {
        posX = x;
        posY = y;
        Screen.SetResolution(w, h, Screen.fullScreen);
    }
}
