/*
 * Puts the given text and sprite into the linked Text and Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfosProjecteur : MonoBehaviour {

	public Text infos;
	public Image image;

	public void init(string info, Sprite im)
	{	
		infos.text=info;
		image.sprite=im;
		
	}
}
