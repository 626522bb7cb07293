using UnityEngine;
using UnityEngine.UI;

public class TypeConfirmation : MonoBehaviour {

	public GameObject cible;
	public string nomFonction;

	public GameObject panelSauvegarde;

	// Use this for initialization
	public void init (int type) 
	{
		// Type 0 selects the scene extension; any other value selects the object extension.
		if (type==0)
		{
			//it's a scene (.csd or .unity)
			panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0]=".csd";
		}else
		{
			//it's an object (.cfx or asset)
			panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0]=".cfx";
		}
	}

	public void executer()
	{
		if(cible != null)
		{
			// SendMessage calls the method named nomFonction on every script of cible.
			cible.SendMessage(nomFonction);
			// Cleared after use, so a second call only logs until cible is set again.
			cible=null;
		}else 
		{
			Debug.Log("========> cible est null");
		}
	}
}
