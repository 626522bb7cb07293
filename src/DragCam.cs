/*
 * Lets the user drag a copy of this UI element across the canvas. On a left-button drag start it
 * clones itself under the Canvas object. While dragging, the clone follows the pointer and a
 * separator marker snaps to a 105-unit column. On release the clone is destroyed and the separator
 * is hidden. Start looks up the canvas and separator by name, so both must be in the scene by
 * then.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class DragCam : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform mRectTransform;

    public Vector2 posDepart;

    public GameObject canvas;

    public GameObject m_DraggingIcon;

    public GameObject separator;

    public bool dragOnSurfaces = true;

    public void Start()
    {
        canvas = GameObject.Find("Canvas");
        separator = GameObject.Find("Canvas/PanelCamera/panelCapture/Panel/Separator");
        if(separator == null)
        {
            Debug.Log(" c'est null pour separator");
        }
    }

    #region Implementation of IBeginDragHandler
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left || !dragOnSurfaces)
            return;

        // The clone is moved last under the canvas so it draws above its siblings, and it is given
        // the IgnoreRaycast component.
        m_DraggingIcon = GameObject.Instantiate(this.gameObject);
        m_DraggingIcon.transform.SetParent(canvas.transform, false);
        m_DraggingIcon.transform.SetAsLastSibling();
        m_DraggingIcon.AddComponent<IgnoreRaycast>();

        mRectTransform = m_DraggingIcon.GetComponent<RectTransform>();
        // posDepart records where the clone starts; AfficherSeparator compares the current x
        // against it to pick the column.
        posDepart = mRectTransform.anchoredPosition;
        mRectTransform.anchoredPosition = posDepart;

        SetDraggedPosition(eventData);
    }

    #endregion

    #region Implementation of IDragHandler

    public void OnDrag(PointerEventData data)
    {
        if (data.button != PointerEventData.InputButton.Left)
            return;
        // The clone first moves by the pointer delta. When dragOnSurfaces is set,
        // SetDraggedPosition then places it exactly at the pointer's world position.
        mRectTransform.anchoredPosition += data.delta;
        if (dragOnSurfaces && m_DraggingIcon != null)
        {
            SetDraggedPosition(data);
        }
    }

    private void SetDraggedPosition(PointerEventData data)
    {
        // Without a hovered element there is no rectangle to project into, so the clone keeps its
        // delta-based position.
        if (data.button != PointerEventData.InputButton.Left || data.pointerEnter == null)
            return;
        RectTransform rt = data.pointerEnter.transform as RectTransform;
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, data.position, data.pressEventCamera, out globalMousePos))
        {
            mRectTransform.position = globalMousePos;
           AfficherSeparator();
        }
    }


    #endregion

    #region Implementation of IEndDragHandler
    public void OnEndDrag(PointerEventData eventData)
    {

        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        if (m_DraggingIcon != null)
        {
           Destroy(m_DraggingIcon);
        }
        if(separator!=null)
        {
            separator.SetActive(false);
        }
    }
    #endregion

    public void AfficherSeparator()
    {
        float coef = 0;
        // Once the pointer is more than 140 units right of the start, one extra column of 105 is
        // added before dividing.
        if (posDepart.x < mRectTransform.position.x - 140)
        {
            coef = 105;
        }
        // For example, x=400 with coef 105 gives (260+105)/105 = 3 after truncation, so posX =
        // 3*105+2 = 317.
        int indcol = (int)(((mRectTransform.position.x - 140) + coef) / 105);
        float posX = (indcol) * 105 + 2;
        if (separator != null)
        {
            RectTransform rtrans = separator.GetComponent<RectTransform>();
            rtrans.anchoredPosition = new Vector2(posX, -58);
            separator.SetActive(true);
        }
    }
}
