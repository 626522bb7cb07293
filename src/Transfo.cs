/*
 * Holds one projector's placement and settings: position, rotation, group data, colours, names and
 * six values read from its profile. The parameterless constructor leaves param false and both
 * lists null. The other two constructors set param true and copy the given lists, so later edits
 * to the caller's lists leave this object unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class Transfo {


	public Vector3 position  ;
	public Quaternion rotation ;
	public bool param;
	/// <summary>
	/// Each instance gets its own six-slot array, filled by the constructors from p in this order:
	/// puissanceLampe, BeamOpening, GetAmpliPan(), TimePan, GetAmpliTilt(), TimeTilt.
	/// </summary>
	public int[] parametre  = new int[6] ;
	public List<Vector3> listeAlpha ;


	public List<Color> listeCouleur ;

	public Profile3D profil  ;

	/// <summary>
	/// -1 is the value kept when the parameterless constructor is used.
	/// </summary>
	public int indiceGroupe = -1;
	public Vector3 positionGrp ;
	public Vector3 rotationGrp ;
	public Vector3 dimActuel;

	public string nomProfile;
	public int address;

    public int indiceProj = -1;
    public string nomProjecteur = string.Empty;

	public string nomGrp = string.Empty;
	public string layerName = string.Empty;

	
	public Transfo(){
		position = Vector3.zero ;
		rotation = Quaternion.identity;
		param = false;
		profil = null;
        indiceProj = -1;
		indiceGroupe = -1;
		positionGrp = Vector3.zero;
		rotationGrp =  Vector3.zero;
		dimActuel = Vector3.zero;
		nomProfile = string.Empty;
        nomProjecteur = string.Empty;

	}
	/// <summary>
	/// Leaves listeAlpha empty rather than null. Both p and listeC must be non-null, because p's
	/// members are read and listeC is enumerated.
	/// </summary>
	public Transfo( Vector3 pos , Quaternion q , Profile3D p ,  List<Color> listeC ,int ind, int grpid, Vector3 posGrp, Vector3 rotGrp, Vector3 dim, string nameProfil,string nomProj = "", string layerNom= ""){
		position = pos ;
		rotation = q;
		param = true;
		profil = p;

		listeAlpha = new List<Vector3>();
		listeCouleur = new List<Color>(); 
		foreach(Color c in listeC){
			listeCouleur.Add(c);
		}

		// These are read once here, so later changes to p do not show up in parametre.
		parametre[0] = p.puissanceLampe;
		parametre[1] = p.BeamOpening;
		parametre[2] = p.GetAmpliPan();
		parametre[3] = p.TimePan;
		parametre[4] = p.GetAmpliTilt();
		parametre[5] = p.TimeTilt;

		indiceProj = ind;
		indiceGroupe = grpid;
		positionGrp = posGrp;
		rotationGrp = rotGrp;
		dimActuel = dim;
		nomProfile = nameProfil;
        nomProjecteur = nomProj;
		layerName = layerNom;
	}
	/// <summary>
	/// Works like the previous constructor but also copies listeangle into listeAlpha, so
	/// listeangle must be non-null too.
	/// </summary>
	public Transfo( Vector3 pos , Quaternion q , Profile3D p ,  List<Vector3> listeangle,  List<Color> listeC,int ind,int grpid,Vector3 posGrp, Vector3 rotGrp,  Vector3 dim, string nameProfil, string nomProj = "", string layerNom= ""){
		position = pos ;
		rotation = q;
		param = true;
		profil = p;

		listeAlpha = new List<Vector3>();
		listeCouleur = new List<Color>(); 

		foreach(Vector3 ang in listeangle){
			listeAlpha.Add(ang);
		}

		foreach(Color c in listeC){
			listeCouleur.Add(c);
		}

		parametre[0] = p.puissanceLampe;
		parametre[1] = p.BeamOpening;
		parametre[2] = p.GetAmpliPan();
		parametre[3] = p.TimePan;
		parametre[4] = p.GetAmpliTilt();
		parametre[5] = p.TimeTilt;
		indiceProj = ind;
		indiceGroupe = grpid;
		positionGrp = posGrp;
		rotationGrp = rotGrp;
		dimActuel = dim;
		nomProfile = nameProfil;
        nomProjecteur = nomProj;
		layerName = layerNom;
	}


	
	
}
