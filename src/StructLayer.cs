/*
 * Holds one layer row's UI controls and its index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class StructLayer : MonoBehaviour {
	public Toggle visible;
	public Toggle filaire;
	public Image color;
	public Button colorButton;

	public InputField nameLayer;
	public Button supprimer;
	public int index;

}
