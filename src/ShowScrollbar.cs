/*
 * Holds references to a panel, a rect and a scrollbar, with no behaviour.
 */
using UnityEngine;

public class ShowScrollbar : MonoBehaviour 
{
	public PanelWindowTextureScript windowPanel;
	public RectTransform tr;
	public GameObject scroll;

	void Start()
	{

	}

}
