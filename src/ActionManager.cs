/*
 * Keeps a static stack of recorded actions: Awake creates it, Actionner pushes onto it once it
 * exists, and Annuler runs the newest action's Annuler, then pops it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionManager : MonoBehaviour {
	
	public static List<Actions> listeActions ;
	
	void Awake () {
		listeActions = new List<Actions>();
	}
	
	public static void Actionner(Actions act)
	{
		if(listeActions!=null)
		{
		listeActions.Add(act);
		}
	}
	
	public static void Annuler()
	{
		if(listeActions.Count>0)
		{
			listeActions[listeActions.Count-1].Annuler();
			listeActions.RemoveAt(listeActions.Count-1);
		}
	}
	
	public static void Retablir()
	{
	
	}
}
