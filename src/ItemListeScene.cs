/*
 * Keeps a target object and a window reference. Start only logs a message, and every handler
 * method is empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemListeScene : MonoBehaviour {
	public GameObject cible;
	public WindowScene window;

	public void Start()
	{
		Debug.Log(" OBSOLETE");
	}

	public void OnSubmit() {}
	public void Click() {}
	public void DoubleClick() {}

	public void UpdateInfos() {}

	public void OnSubmit2() {}
}
