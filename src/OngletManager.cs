/*
 * Switches between tab panels. Each clickButton method checks that its panel exists, hides every
 * panel and greys the label of the current tab. It then shows its own panel, stores its index in
 * indice and darkens that label.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OngletManager : MonoBehaviour {

	public List<Image> listeLabel;
	public List<GameObject> listePanel;

	public int indice=0;
	public Color couleurOff=Color.grey;
	public Color couleurOn=Color.black;

	public void clickButton1()
	{
		if(listePanel.Count>0)
		{
			DesactiverPanel();
			listePanel[0].SetActive(true);
			indice=0;
			listeLabel[indice].color=couleurOn;
		}

	}

	public void clickButton2()
	{
		if(listePanel.Count>1)
		{
			DesactiverPanel();
			listePanel[1].SetActive(true);
			indice=1;
			listeLabel[indice].color=couleurOn;
		}
	}

	public void clickButton3()
	{
		if(listePanel.Count>2)
		{
			DesactiverPanel();
			listePanel[2].SetActive(true);
			indice=2;
			listeLabel[indice].color=couleurOn;
		}
	}

	public void clickButton4()
	{
		if(listePanel.Count>3)
		{
			DesactiverPanel();
			listePanel[3].SetActive(true);
			indice=3;
			listeLabel[indice].color=couleurOn;
		}
	}

	/// <summary>
	/// This reads indice before the click handler changes it, so only the previous tab's label is
	/// greyed. listeLabel must have an entry at every index used in listePanel.
	/// </summary>
	private void DesactiverPanel()
	{
		listeLabel[indice].color=couleurOff;

		foreach (GameObject go in listePanel)
		{
			go.SetActive(false);
		}
	}
}
