using UnityEngine;

/// <summary>
/// The texture window: shown, hidden, and moved down while a menu is open.
/// </summary>
public class PanelWindowTextureScript : MonoBehaviour
{
    public void adapter(float y)
    {
        RectTransform rt = GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y);
    }

    public void OuvrirWindow()
    {
        gameObject.SetActive(true);
    }

    public void FermerWindow()
    {
        gameObject.SetActive(false);
    }
}
