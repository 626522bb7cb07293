/*
 * Shows a grid as a box for indoor scenes or as a ground plane outdoors, and sets the tiling of
 * its three materials to match the size.
 */
using UnityEngine;

public class GrilleManager : MonoBehaviour
{
	public float sizeX,sizeY;
	public GameObject cubeGrille,planGrille;
	public bool grilleVisible;
	public Material sol,cote,face;
	public float coefUnite=1f;
	public float precis=1f;

	void Start () 
	{
	}
	

	/// <summary>
	/// Flips visibility and applies it only to the object matching interieur; the other object
	/// keeps its state.
	/// </summary>
	public bool afficherGrille(bool interieur)
	{
		grilleVisible=!grilleVisible;
		if(interieur)
		{
			cubeGrille.SetActive(grilleVisible);
		}
		else
		{
			planGrille.SetActive(grilleVisible);
		}
		return grilleVisible;
	}

	public void cacherGrille(bool interieur)
	{
		grilleVisible=false;
		cubeGrille.SetActive(false);
		planGrille.SetActive(false);
	}

	public void afficherGrilleForcing(bool interieur)
	{
		grilleVisible=true;
		cubeGrille.SetActive(interieur);
		planGrille.SetActive(!interieur);
	}

	public void ModifierSizeGrille(Vector3 dim)
	{
		// The box is scaled to 99.5% of dim and raised by half its height so that its base sits at
		// the origin height.
		cubeGrille.transform.localScale=dim*0.995f;
		cubeGrille.transform.localPosition=new Vector3(0f,dim.y*0.5f,0f);
		modifierSizeUV(dim);
	}

	public void ModifierSizeGrilleExt(Vector3 dim)
	{
		planGrille.transform.localScale=dim;
		planGrille.transform.localPosition=new Vector3(0f,0.01f,0f);
		modifierSizeUV(dim);
	}
	public void changeUnite(float coef)
	{
		coefUnite=coef;

	}
	public void modifierPrecision(float val)
	{
		precis=val;

	}

	/// <summary>
	/// Tiling is size × coefUnite × precis per face. For dim (10, 3, 8) with coefUnite 1 and precis
	/// 2, the floor gets 20×16, the sides 16×6 and the front 20×6. New unit or precision values
	/// take effect only on the next call.
	/// </summary>
	public void modifierSizeUV(Vector3 dim)
	{
		sol.mainTextureScale=new Vector2(dim.x*coefUnite*precis,dim.z*coefUnite*precis);
		cote.mainTextureScale=new Vector2(dim.z*coefUnite*precis,dim.y*coefUnite*precis);
		face.mainTextureScale=new Vector2(dim.x*coefUnite*precis,dim.y*coefUnite*precis);

	}
	

}
