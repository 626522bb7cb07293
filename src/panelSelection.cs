using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The background behind the scene: a left-button drag draws the selection rectangle (top-left
/// screen coordinates) and its end selects what lies inside.
/// </summary>
public class panelSelection : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public ObjectManager managerObjet;

    private Vector2 depart;
    private bool actif;

    public void OnBeginDrag(PointerEventData data)
    {
        actif = data.button == PointerEventData.InputButton.Left;
        depart = new Vector2(data.position.x, ObjectManager.InvertMouseY(data.position.y));
    }

    public void OnDrag(PointerEventData data)
    {
        if (actif)
        {
            Vector2 p = new Vector2(data.position.x, ObjectManager.InvertMouseY(data.position.y));
            managerObjet.selection = new Rect(depart.x, depart.y, p.x - depart.x, p.y - depart.y);
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (actif)
        {
            OnDrag(data);
            actif = false;
            managerObjet.Selectionner();
        }
    }
}
