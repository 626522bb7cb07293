/*
 * Shows LangueManager.get(key) in a Text component on enable and again at Start. ReInit lets
 * callers repeat the lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyLocalization : MonoBehaviour {
	public string key;
	public Text texte;

	// Use this for initialization
	void Awake () {
		if(texte == null)
		{
			texte = GetComponent<Text>();
		}
	}

	public void OnEnable()
	{
		ReInit();
	}
	
	void Start () {
		texte.text = LangueManager.get(key);
	}

	public void ReInit()
	{
		texte.text = LangueManager.get(key);
	}
}
