/*
 * Shows the scrollbar only when the list is at least as large as its container along the chosen
 * axis. It checks at Start and whenever refresh is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResizeScrollBar : MonoBehaviour 
{

	public RectTransform rectContenant;
	public RectTransform rectListe;
	public GameObject scrollBar;

	public enum Sens
	{
		_Horizontal,
		_Vertical,
	};

	public Sens sens=Sens._Vertical;

	// Use this for initialization
	void Start () 
	{
		refresh();
	}

	/// <summary>
	/// Equal sizes still show the bar: a container of 200 with a list of 200 gives SetActive(true).
	/// </summary>
	public void refresh()
	{
		if (sens==Sens._Vertical)
		{
			if (rectContenant.rect.height > rectListe.rect.height) 
			{
			 	scrollBar.SetActive(false);
			}else 
			{
			 	scrollBar.SetActive(true);
			}
		}
		if (sens==Sens._Horizontal)
		{
			if (rectContenant.rect.width > rectListe.rect.width) 
			{
				scrollBar.SetActive(false); 
			}else 
			{
				scrollBar.SetActive(true);
			}	
		}
	}  
}
