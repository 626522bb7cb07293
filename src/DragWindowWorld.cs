/*
 * Moves a world-space UI panel to follow the pointer while the user drags with the left mouse
 * button, by setting mRectTransform to the pointer's world position. mRectTransform must be
 * assigned before any drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragWindowWorld : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject canvas;
    public RectTransform mRectTransform;
    // Use this for initialization
    void Start()
    {
        canvas = GameObject.Find("CanvasWorld");
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Left)
        {
            // The depth nearClipPlane + 5 keeps the panel at a fixed distance in front of the main
            // camera throughout the drag.
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y, Camera.main.nearClipPlane + 5));
            mRectTransform.position = pos;

        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
        }
    }
}
