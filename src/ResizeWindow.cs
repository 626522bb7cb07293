/*
 * Resizes the window while the left button drags it, keeping it at or above the minimum sizes.
 * With manuelStretch on, it also resizes two lists. When the drag ends, it refreshes both
 * scrollbars and the scene window.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class ResizeWindow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler  
{
	public RectTransform window;
	public ResizeScrollBar scroll;
	public ResizeScrollBar scroll2;
	public float SizeMinX;
	public float SizeMinY;
	public bool manuelStretch=false;
	public RectTransform liste1;
	public RectTransform liste2;
	float sizeListe1X;
	float sizeListe2X;

	public WindowScene windowScene;

	public void Start()
	{
		if (manuelStretch)
		{
			sizeListe1X=liste1.sizeDelta.x;
			sizeListe2X=liste2.sizeDelta.x;
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{

	}

	public void OnDrag(PointerEventData data) 
	{
		if(data.button==PointerEventData.InputButton.Left)
		{
			Vector2 d = data.delta;
			Vector2 v=window.sizeDelta;
			// The vertical delta is inverted, so dragging downward (negative delta.y) makes the
			// window taller.
			d.y=-d.y;
			v+=d;
		
			if(v.x < SizeMinX)
			{
				v.x= SizeMinX;
			}
			if(v.y < SizeMinY)
			{
				v.y= SizeMinY;
			}

			window.sizeDelta = v;
			if(manuelStretch)
			{
				// Each list gains half of the horizontal delta while it is wider than its Start
				// width or the drag grows it. Otherwise it snaps back to that width. For example,
				// a delta of -10 at the Start width adds 0.
				if(liste1.sizeDelta.x > sizeListe1X || d.x>0f  )
				{
					liste1.sizeDelta += new Vector2(d.x *0.5f, 0f);
					liste2.sizeDelta += new Vector2(d.x *0.5f, 0f);
				}else
				{
					liste1.sizeDelta += new Vector2(sizeListe1X-liste1.sizeDelta.x, 0f);
					liste2.sizeDelta += new Vector2(sizeListe2X-liste2.sizeDelta.x, 0f);
				}

			}

		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if(scroll !=null)
			scroll.refresh();
		if(scroll2 !=null)
			scroll2.refresh();
		if(windowScene)
		{
			windowScene.resizeWindow();
		}
	}
}
