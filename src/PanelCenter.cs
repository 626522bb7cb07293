using UnityEngine;

public class PanelCenter : MonoBehaviour {
	
	public RectTransform rect ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sets x to half the screen width in pixels on every enable, and keeps y.
	/// </summary>
	public void OnEnable()
	{
		float  newX = Screen.width*0.5f;
		float  newY = rect.anchoredPosition.y;
		rect.anchoredPosition =new Vector2(newX,newY);
	}
}
