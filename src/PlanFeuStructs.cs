/*
 * Declares two holders of UI references: one with a text input and a font-size dropdown, the other
 * with a line image and a text label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class StructCommentaire:MonoBehaviour
{
	public GameObject panelOutils;
	public Button boutonColor;
    public RectTransform rectTexte;
    public InputField inputTexte;
    
	public Button BoutonSuppr;
	public Dropdown taillePolice;
}

public class StructCotation : MonoBehaviour
{
 	public GameObject panelOutils;
	public Button boutonColor;
    public RectTransform rectTexte;
    public Image ligne;
    public Text texte;
    public Button BoutonSuppr;
}
