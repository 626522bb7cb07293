/*
 * Places Commentaire and Cotation items where the left pointer presses, according to the tool
 * chosen through activerOutils. A Cotation is then sized while dragging, along the axes the main
 * camera faces. getSize reads the camera direction to choose a view index, a base rotation and
 * which two world axes map to the screen. ModifierAngleRotation then adjusts that rotation for a
 * horizontal or vertical drag. Each new item goes into its list and is recorded with
 * ActionManager. The Undo and display methods show or hide items' game objects through those
 * lists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class outilManager : MonoBehaviour , IPointerDownHandler,IDragHandler,IBeginDragHandler
{
	/// <summary>
	/// activerOutils never selects _Selecteur, and OnPointerDown reacts only to _Cotation and
	/// _Commentaire.
	/// </summary>
	public enum TypeOutil{
		_None,
		_Cotation,
		_Commentaire,
		_Selecteur
	};

	public GameObject prefabCommentaire;
	public GameObject prefabCotations;
	public GameObject parentCanvas;
	public GameObject backGround;
	public RectTransform panelWorld;
	/// <summary>
	/// getSize sets this from 0 to 5 (0 front, 1 right, 2 back, 3 left, 4 below, 5 above).
	/// ModifierAngleRotation switches on it.
	/// </summary>
	public int typeVue =0;
	public TypeOutil outilCurrent;
	public List<Commentaire> listeCommentaire;
	public List<Cotation> listeCotation;
	/// <summary>
	/// Euler angles given to new items. getSize overwrites them for the current view, and
	/// ModifierAngleRotation then adjusts some components.
	/// </summary>
	public Vector3 angleRotation;
	/// <summary>
	/// World point of the last press. OnDrag measures its drag from it.
	/// </summary>
	private		Vector3 positionDepart3d;
	/// <summary>
	/// Set to true only after a press that creates a Cotation, so OnDrag resizes nothing for other
	/// tools.
	/// </summary>
	private 	bool isActif=false;
	private 	Cotation cotationEnCours;

	public GameObject fondComment;
	public GameObject fondCot;



	/// <summary>
	/// Maximum angle, in degrees, between an item and the camera for VerifierSiVisible to show it.
	/// </summary>
	public float angleVisible=5;
	/// <summary>
	/// Starts true, so the first call to Selectionner hides every tool panel.
	/// </summary>
	public bool outilVisible=true;

	/// <summary>
	/// Index 0 toggles the Cotation tool and index 1 toggles the Commentaire tool; choosing the
	/// active tool again returns to _None. Each branch also hides the other tool's background and
	/// backGround. Any other index clears the tool and shows backGround.
	/// </summary>
	public void activerOutils(int index)
	{
		switch(index)
		{
			case 0:
				if(outilCurrent!=TypeOutil._Cotation)
				{
					outilCurrent =TypeOutil._Cotation;
					fondCot.SetActive(true);
				}else
				{
					fondCot.SetActive(false);

					outilCurrent =TypeOutil._None;
				}
					fondComment.SetActive(false);
					backGround.SetActive(false);
				break;

			case 1:
				if(outilCurrent!=TypeOutil._Commentaire)
				{
					outilCurrent =TypeOutil._Commentaire;
					fondComment.SetActive(true);
				}
				else
				{
					outilCurrent =TypeOutil._None;
					fondComment.SetActive(false);

				}
					fondCot.SetActive(false);
					backGround.SetActive(false);
				break;

			default:
				outilCurrent =TypeOutil._None;

				fondComment.SetActive(false);
				fondCot.SetActive(false);
				backGround.SetActive(true);
			break;
		}
	}
    public void OnPointerDown(PointerEventData eventData)
	{
		// AJOUT DES DESSINS
		if(eventData.button==PointerEventData.InputButton.Left)
		{
			switch(outilCurrent)
			{
				case TypeOutil._Commentaire:
					// The screen point is projected one unit beyond the camera's near clip plane.
					positionDepart3d=(Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x,eventData.position.y,Camera.main.nearClipPlane +1)));
					ajouterCommentaire(positionDepart3d);
					// A comment is placed by a single click, so no drag follows.
					isActif=false;

				break;
				case TypeOutil._Cotation:
					positionDepart3d=(Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x,eventData.position.y,Camera.main.nearClipPlane +1)));
					// ajouterCotations must run first because it assigns cotationEnCours, which positionner
					// uses.
					ajouterCotations();
					cotationEnCours.positionner(positionDepart3d);
					isActif=true;

				break;

				// Without a placing tool, isActif is cleared so a later drag does nothing.
				default: isActif=false;break;
			}

		
		}
		
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		
	}

	public void OnDrag(PointerEventData data)
	{
		// Dessiner et redimentionner
		if(data.button==PointerEventData.InputButton.Left && isActif)
		{
			Vector3 positionCourante3d=(Camera.main.ScreenToWorldPoint(new Vector3(data.position.x,data.position.y,Camera.main.nearClipPlane +1)));
 

            
           // getSize converts the world delta into 2D screen-plane coordinates and resets
           // angleRotation and typeVue for the current view. The ModifierAngleRotation calls below
           // therefore start from that base. If the camera is not within 5° of any axis, the delta
           // is zero, and the vertical downward branch runs with a size of 0.
           Vector2 vectORes = getSize(positionCourante3d -positionDepart3d);
          
            // The larger component decides whether the dimension is horizontal or vertical.
            if(Mathf.Abs(vectORes.x) > Mathf.Abs(vectORes.y))
            {
                // Example: a drag of 1.5 units to the right gives a width of 150 hundredths and a
                // length of 1.5, anchored at the press point. A leftward drag anchors at the
                // current point instead, so the width stays positive.
                if(vectORes.x >0)
                {
                    // mod is -1 only for a leftward drag in the back view, or any horizontal drag
                    // in the left view; it flips the direction passed to resize.
                    int mod = ModifierAngleRotation(true,true);
                    cotationEnCours.resize(positionDepart3d, (int)(vectORes.x*100f) ,1*mod,vectORes.x, angleRotation );
                }else
                {
                    int mod = ModifierAngleRotation(true,false);
                    cotationEnCours.resize(positionCourante3d, -(int)(vectORes.x*100f) , -1*mod,-vectORes.x, angleRotation );
                }
            }else
            {
                if(vectORes.y>0)
                {
                    // For vertical drags, the value returned is ignored, and the direction is
                    // always ±1.
                    ModifierAngleRotation(false,true);
                    cotationEnCours.resizeY(positionDepart3d, (int)(vectORes.y*100f) , 1  ,vectORes.y, angleRotation );
                }else
                {
                    ModifierAngleRotation(false,false);
                    // A downward drag stays anchored at the press point and passes direction -1
                    // with positive sizes.
                    cotationEnCours.resizeY(positionDepart3d, -(int)(vectORes.y*100f) , -1,-vectORes.y, angleRotation );

                }
             
            }

              
      

		}
		
	}

	/// <summary>
	/// Sets the angleRotation components for the current typeVue, based on drag axis (hor) and
	/// direction (sens). Components a branch does not assign keep the values getSize set. Returns
	/// -1 for a leftward horizontal drag in view 2 and for any horizontal drag in view 3; otherwise
	/// it returns 1.
	/// </summary>
	int ModifierAngleRotation(bool hor, bool sens)
	{
		switch(typeVue)
		{
			case 0: //Face
				if(hor){
					angleRotation.z=0;
				}
				else   
					angleRotation.z=90;
			break;

			case 1:
				if(hor)
				{
					angleRotation.y=-90;
					angleRotation.z=0;
				}
				else 
				{
					if(sens)   //rotation normal
					{
						angleRotation.z=90;
						angleRotation.y=-90;
					}	
					else
					{
						angleRotation.z=90 ;//rotation inversée
						angleRotation.y=90;

					}
				}
			break;

			case 2: //Arriere
				if(hor)
				{
					if(sens)
					{
						angleRotation.x=0;
						angleRotation.y=180;
					}
					else 
					{
						angleRotation.x=0;
						angleRotation.y=180;
						return -1;
					}
				}
				else
				{
					angleRotation.x=0;
					angleRotation.y=180;
					angleRotation.z=90;
				}
			break;

			case 3:
				
				if(hor){
					angleRotation.z=0;
					angleRotation.y=90;
					angleRotation.x=0;
					return -1;
				}
					
				else
				{
					if(sens)
					{
						angleRotation.x=0;
						angleRotation.y=90;
						angleRotation.z=90;
					}
					
					else 
					 {
						angleRotation.x=0;
						angleRotation.y=- 90;
						angleRotation.z=90;
					}
				}	
			break;

			case 4:
				
				if(hor)
				{
					angleRotation.x=90;
					angleRotation.y=0;
					angleRotation.z=0;
				}
				
				else
				{
					if(sens)
					{
						angleRotation.x=90;
						angleRotation.y=0;
						angleRotation.z=90;
					}
					else 
					{
						angleRotation.x=-90;
						angleRotation.y=0;
						angleRotation.z=90;
					}
				}
			break;

			case 5:
				if(hor)
				{
					angleRotation.x=-90;
					angleRotation.y=0;
					angleRotation.z=0;
				}
				else
				{
					if(sens)
					{
						angleRotation.x=-90;
						angleRotation.y=0;
						angleRotation.z=-90;
					}
					else
					{
						angleRotation.x=90;
						angleRotation.y=0;
						angleRotation.z=-90;
					}
				}
			
			break;

		// An unknown view leaves angleRotation unchanged.
		default:break;
		}
		

	return 1;
	}


	/// <summary>
	/// Destroys each item's game object immediately, removing from the front until both lists are
	/// empty.
	/// </summary>
	public void nettoyer()
	{
		while(listeCommentaire.Count>0)
		{
			DestroyImmediate(listeCommentaire[0].myCommentaire);
			listeCommentaire.RemoveAt(0);
		}
		listeCommentaire.Clear();

		while(listeCotation.Count>0)
		{
			DestroyImmediate (listeCotation[0].myCotation);
			listeCotation.RemoveAt(0);
		}
		listeCotation.Clear();

	}

	private void ajouterCommentaire(Vector3 pos)
	{
		Commentaire c = gameObject.AddComponent<Commentaire>();
		c.init(parentCanvas,prefabCommentaire);
		// Called only for its effect: it sets angleRotation to the current view's rotation before
		// the comment is positioned. The returned vector is discarded.
		getSize(Vector3.zero);
		c.positionner(pos,angleRotation);
		listeCommentaire.Add(c);
		AjouterActions(c,Actions.TypeAction._Commenter);
	}

	// Pour charger
	public void ajouterCommentaire(Vector3 pos, Vector3 angleRotation, Vector2 size,int police, int  indexColor,string texte)
	{
		Commentaire c = gameObject.AddComponent<Commentaire>();
		c.init(parentCanvas,prefabCommentaire);
		c.RectTexte.sizeDelta =size;
		c.positionner(pos,angleRotation);
		c.inputTexte.text = texte;
		c.inputTexte.textComponent.fontSize=police;
		c.indexColor=indexColor;
		// Applies the colour matching the index set just before.
		c.ModifierColor();
		listeCommentaire.Add(c);
		AjouterActions(c,Actions.TypeAction._Commenter);
	}

	// Pour charger
	public void ajouterCotation(Vector3 pos , Vector3 orientation , int indexColor , float size)
	{
		// This assigns the field cotationEnCours, so after loading, cotationEnCours refers to the last dimension loaded.
		cotationEnCours = gameObject.AddComponent<Cotation>();
		cotationEnCours.init(parentCanvas,prefabCotations);
		cotationEnCours.indexColor=indexColor;
		cotationEnCours.ModifierColor();
		// The saved size is the width in hundredths of a world unit, so the length shown is a hundredth of it;
		// half a hundredth more keeps resize's truncation from losing a centimetre.
		cotationEnCours.resize(pos,(int)size,1,(size+0.5f)*0.01f,orientation);
		// The panel's width is the saved size; its height is fixed at 9.
		cotationEnCours.panelCot.sizeDelta = new Vector2(size,9);
		listeCotation.Add(cotationEnCours);
		AjouterActions(cotationEnCours,Actions.TypeAction._Coter);
	}


	/// <summary>
	/// Creates an unsized Cotation. OnPointerDown positions it and OnDrag sizes it.
	/// </summary>
	private void ajouterCotations()
	{
		cotationEnCours = gameObject.AddComponent<Cotation>();
		cotationEnCours.init(parentCanvas,prefabCotations);
		listeCotation.Add(cotationEnCours);
		AjouterActions(cotationEnCours,Actions.TypeAction._Coter);
	}


	/// <summary>
	/// Items are recorded even when loaded; opening a scene then clears the steps.
	/// </summary>
	private void AjouterActions(Component c , Actions.TypeAction type)
	{
		ActionManager.Actionner(
					new Actions(){
					comp=c,
					typeAction= type
					});
	}

	/// <summary>
	/// Hides the item and marks it not visible, so afficherOutils and VerifierSiVisible do not show
	/// it again. It stays in its list. Components of any other type are ignored.
	/// </summary>
	public void UndoAjouter(Component comp)
	{
		Commentaire c = comp as Commentaire;
		if(c!=null)
		{
			c.visible=false;
			c.myCommentaire.SetActive(false);
		}
		else
		{
			Cotation cot =comp as Cotation;
			if(cot!=null)
			{
				cot.visible=false;
				cot.myCotation.SetActive(false);
			}
		}
	}


	/// <summary>
	/// Reverses UndoAjouter by marking the item visible and showing its game object.
	/// </summary>
	public void UndoSupprimer(Component comp)
	{
		Commentaire c = comp as Commentaire;
		if(c!=null)
		{
			c.visible=true;
			c.myCommentaire.SetActive(true);
		}
		else
		{
			Cotation cot =comp as Cotation;
			if(cot!=null)
			{
				cot.visible=true;
				cot.myCotation.SetActive(true);

			}
		}
	}


	/// <summary>
	/// Compares the camera's forward direction with six world axes in a fixed order and takes the
	/// first within 5°. Example: facing back (toward -Z), the camera's right is world -X, so the
	/// returned x is -V.x and a drag to the screen's right stays positive.
	/// </summary>
	private Vector2 getSize(Vector3 V)
	{
		if(Vector3.Angle(Camera.main.gameObject.transform.forward,Vector3.forward)<5) //Face
		{
			angleRotation=Vector3.zero;
			typeVue =0;
			return new Vector2(V.x,V.y);
		}
		
		if(Vector3.Angle(Camera.main.gameObject.transform.forward,Vector3.left)<5) // Droite
		{
			angleRotation=new Vector3(0,-90,0);
			typeVue =1;
			return new Vector2(V.z,V.y);
		}
		
		if(Vector3.Angle(Camera.main.gameObject.transform.forward,Vector3.down)<5) // Dessous
		{
			angleRotation=new Vector3(90,0,0);
			typeVue =4;
			return new Vector2(V.x,V.z);
		}

		if(Vector3.Angle(Camera.main.gameObject.transform.forward,Vector3.up)<5) // Dessus
		{
			angleRotation=new Vector3(-90,0,0);
			typeVue =5;
			return new Vector2(V.x,V.z);
		}

		if(Vector3.Angle(Camera.main.gameObject.transform.forward,Vector3.back)<5) // Derriere
		{
			angleRotation=new Vector3(0,180,0);
			typeVue =2;
			return new Vector2(-V.x,V.y);
		}
		
		if(Vector3.Angle(Camera.main.gameObject.transform.forward,Vector3.right)<5) // Gauche
		{
			angleRotation=new Vector3(0,90,0);
			typeVue =3;
			return new Vector2(-V.z,V.y);
		}
					

		// For a camera not aligned with an axis, angleRotation and typeVue keep their previous
		// values.
		return Vector2.zero;
	}

	/// <summary>
	/// Only items still marked visible are changed, so undone items stay hidden when b is true.
	/// </summary>
	public void afficherOutils(bool b)
	{
		foreach(Commentaire c in listeCommentaire)
		{
			if(c.visible)
				c.myCommentaire.SetActive(b);
		}

		foreach(Cotation c in listeCotation)
		{
			if(c.visible)
				c.myCotation.SetActive(b);
		}
	}

	/// <summary>
	/// Toggles the tool panels of every item, including hidden ones.
	/// </summary>
	public void Selectionner()
	{
		outilVisible=!outilVisible;

		foreach(Commentaire c in listeCommentaire)
		{
			c.panelOutils.SetActive(outilVisible);
		}

		foreach(Cotation c in listeCotation)
		{
			c.panelOutils.SetActive(outilVisible);
		}

	}

	/// <summary>
	/// Unless forcing, this does nothing when the camera background is not white. Each item's panel
	/// is shown only if the item is visible and faces within angleVisible degrees of the camera's
	/// direction; otherwise it is hidden. Example: with 5°, an item 3° off is shown and one 10° off
	/// is hidden. With forcing set to true, every panel is hidden.
	/// </summary>
	public void VerifierSiVisible(bool forcing =false)
	{
		// Si camera en 3D on passe la visivilité dans toute les clauses
		if(!forcing && Camera.main.backgroundColor != Color.white)
		{
			return;
		}
		
		foreach(Commentaire c in listeCommentaire)
		{
			
			float phi = Vector3.Angle(c.RectTexte.forward,Camera.main.transform.forward);

			if( phi<angleVisible && !forcing)
			{

					if(!c.RectTexte.gameObject.activeSelf && c.visible)
					c.RectTexte.gameObject.SetActive(true);
			}else
			{
				if(c.RectTexte.gameObject.activeSelf)
				c.RectTexte.gameObject.SetActive(false);
			}

		}

		foreach(Cotation c in listeCotation)
		{

			float phi = Vector3.Angle(c.panelCot.forward,Camera.main.transform.forward);

			if( phi<angleVisible && !forcing)
			{
					if(!c.panelCot.gameObject.activeSelf && c.visible)
					c.panelCot.gameObject.SetActive(true);
			}else
			{
				if(c.panelCot.gameObject.activeSelf)
					c.panelCot.gameObject.SetActive(false);
			}

		}

	}


	
   
}
