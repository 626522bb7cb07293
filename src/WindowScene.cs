using UnityEngine;

/// <summary>
/// Scene list window: after a resize its content takes the window's width.
/// </summary>
public class WindowScene : MonoBehaviour
{
    public RectTransform contenu;

    public void resizeWindow()
    {
        RectTransform fenetre = GetComponent<RectTransform>();
        contenu.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fenetre.rect.width);
    }
}
