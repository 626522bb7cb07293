/*
 * Looks up the gizmo, the selection panel and the layer manager by object name in Awake and
 * exposes them, along with this object's Identifiant, as statics. GameObject.Find skips inactive
 * objects, so a renamed or inactive one makes Awake throw.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour {

	public static Gizmo mGizmo;
	public static panelSelection mPanelSelection;
	public static LayerManager mLayerManager;
	public static Identifiant mIdentifManager;

	void Awake () 
	{
		mGizmo=GameObject.Find("Gizmo").GetComponent<Gizmo>();
		mPanelSelection=GameObject.Find("BackgroundSelection").GetComponent<panelSelection>();
		mLayerManager=GameObject.Find("Managers").GetComponent<LayerManager>();
		mIdentifManager=this.gameObject.GetComponent<Identifiant>();
	}
	

}
