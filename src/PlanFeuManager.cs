/*
 * Logs a message when it wakes. It maps a world vector to screen-plane axes for three camera
 * directions, adds Cotation or Commentaire components to its own object, and switches the tool
 * panels of listed items on or off. Unlike outilManager, it uses the camera assigned in cam rather
 * than Camera.main.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlanFeuManager:MonoBehaviour{

    public Camera cam;
	public GameObject prefabCotations;
    public GameObject prefabCommentaire;
	public GameObject parentCanvas;
	public Image backGround;
	public bool isActif ;
	public GameObject CanvasParent;
	public Outils2D tool;
	private Vector2 positionDepart;
	private Vector3 positionDepart3d;
	public List<Cotation> listeCotation ;
	public List<Commentaire> listeCommentaire;
	public  Vector3 angleRotation;

	public void Awake()
	{
		Debug.Log(" Obsolete !!!!");
	}
	
	/// <summary>
	/// Recognises only the front, right and below views, using the same 5° test and axis mapping as
	/// outilManager. Any other direction returns zero and leaves angleRotation unchanged.
	/// </summary>
	private Vector2 getSize(Vector3 V)
	{
		if(Vector3.Angle(cam.gameObject.transform.forward,Vector3.forward)<5)
		{
			angleRotation=Vector3.zero;
			return new Vector2(V.x,V.y);
		}
		
		if(Vector3.Angle(cam.gameObject.transform.forward,Vector3.left)<5)
		{
			angleRotation=new Vector3(0,-90,0);
			return new Vector2(V.z,V.y);
		}
		
		if(Vector3.Angle(cam.gameObject.transform.forward,Vector3.down)<5)
		{
			angleRotation=new Vector3(90,0,0);
			return new Vector2(V.x,V.z);
		}
	
		return Vector2.zero;
	}

	


	/// <summary>
	/// ContextMenu lets this run from the component's menu in the Unity editor.
	/// </summary>
	[ContextMenu(" ajouter Cotation")]
	private void ajouterCotation()
	{
		// Only the newest added component is kept in tool. Each call adds another component to the
		// object.
		tool=gameObject.AddComponent<Cotation>();
		((Cotation)tool).init(CanvasParent, prefabCotations);
	}

	

	private void ajouterCommentaire()
	{
		tool=gameObject.AddComponent<Commentaire>();
		((Commentaire)tool).init(CanvasParent, prefabCommentaire);
	}
	
	/// <summary>
	/// Shows every listed item's tool panel; both lists must be set.
	/// </summary>
	private void Selectionneur()
	{
		foreach(Commentaire comm in listeCommentaire)
		{
			comm.panelOutils.SetActive(true);
				
		}
		foreach (Cotation cot in listeCotation)
		{
			cot.panelOutils.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides every listed item's tool panel, mirroring Selectionneur.
	/// </summary>
	private void finSelectionneur()
	{
		foreach(Commentaire comm in listeCommentaire)
		{
			comm.panelOutils.SetActive(false);
				
		}
		foreach (Cotation cot in listeCotation)
		{
			cot.panelOutils.SetActive(false);
		}
	}

	
	

		
}
