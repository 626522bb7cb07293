/*
 * Holds a reference to one panel of tool controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class Outils2D : MonoBehaviour {

	public GameObject panelOutils;

}
