/*
 * Stores references to four panels and a margin, but Resize only logs the parent panel's width.
 */
using UnityEngine;

public class ResizeFenetre : MonoBehaviour {

	public RectTransform panelParent;
	public RectTransform panelObjet;
	public RectTransform panelLight;
	public RectTransform panelContent;

	public Vector2 margin=new Vector2(10f,50f);
	// Use this for initialization
	void Start () {

	}

	public void Resize()
	{
		Debug.Log(" fin du resize");
		Debug.Log(" X parent : "+panelParent.sizeDelta.x);
	}
}
