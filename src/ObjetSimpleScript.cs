using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

// Classe permettant de gerer la camera de preview 
// Creation d'un objet 3D , gestion de sa couleur 
// et mise en place dans la scene 
public class ObjetSimpleScript : MonoBehaviour
{
	public Camera cameraPreview;
	public ZoomForPreview zooom;
	public float vitesseRot=1f;
	public float angleX;
	public float angleY;

	public GameObject theGameObject;
	public List<GameObject> listePrefab;
	public ObjectManager objetManager;
	public Material defMat;

	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	//***** cam Preview
	public void TournerCamHaut()
	{
		// Each call turns by vitesseRot * 0.05 degrees, so the default of 1 gives 0.05 degrees per
		// call.
		angleX=-vitesseRot*0.05f;
		// The pivot is the point where creationObjet3D places the preview object.
		cameraPreview.transform.RotateAround(new Vector3(0f, -200f, 0f), Vector3.left, angleX);   
	}

	public void TournerCamDroite()
	{
		angleY=-vitesseRot*0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0f, -200f, 0f), Vector3.up, angleY);   
	}

	public void TournerCamBas()
	{
		angleX=vitesseRot*0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0f, -200f, 0f), Vector3.left, angleX);   
	}

	public void TournerCamGauche()
	{

		angleY=vitesseRot*0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0f, -200f, 0f), Vector3.up, angleY);   
	}

	public void ReinitCam()
	{
		// Puts the camera 3 units back from the preview point and 0.5 above it, tilted down by 10
		// degrees.
		cameraPreview.transform.localPosition = new Vector3(0f, -199.5f, -3f);
		cameraPreview.transform.localRotation=Quaternion.Euler(10f,0f,0f);
	}

	// Creation de l'objet 
	//-->Detruction de l'objet precedent
	//-->Position de l'objet (0,-200,0) pour l'afficher dans la camera de preview
	//-->Rotation et scale de l'objet en "default"
	// Gestion de l'opacité de l'objet en fonction de ce que on veux afficher en preview
	public void creationObjet3D(string name)
	{
		
		// The old preview is destroyed before building the new one, so only one preview object
		// exists at a time.
		Detruire();
		
		if(name.Equals("Cube"))
		{
			theGameObject = Instantiate(listePrefab[0]);
			theGameObject.transform.position = new Vector3(0f, -200f, 0);
			theGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			theGameObject.transform.rotation = Quaternion.identity;
		}
		if(name.Equals("Sphere"))
		{
			theGameObject = Instantiate(listePrefab[1]);
			theGameObject.transform.position = new Vector3(0f, -200f, 0);
			theGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			theGameObject.transform.rotation = Quaternion.identity;
			
		}
		if(name.Equals("Cylinder"))
		{
			
			theGameObject = Instantiate(listePrefab[2]);
			theGameObject.transform.position = new Vector3(0f, -200f, 0);
			theGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			theGameObject.transform.rotation = Quaternion.identity;
		
		}
		if(name.Equals("Cone"))
		{
			theGameObject = Instantiate(listePrefab[3]);
			theGameObject.transform.position = new Vector3(0f, -200f, 0);
			theGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			theGameObject.transform.rotation = Quaternion.identity;
		
		}

		// Prefab index 4 is skipped because the pyramid is built in code.
		if(name.Equals("Pyramide"))
		{
			CreatePyramide(4);
			theGameObject.transform.position = new Vector3(0f, -200f, 0);
			theGameObject.transform.localScale=new Vector3(1f, 1f, 1f);
			theGameObject.transform.rotation = Quaternion.identity;
		
		}

		if(name.Equals("Plan"))
		{
			theGameObject = Instantiate(listePrefab[5]);
			theGameObject.transform.position = new Vector3(0f, -200f, 0);
			theGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			theGameObject.transform.rotation = Quaternion.identity;
			
		}
		// Resets opacity because Importer leaves the preview at alpha 0.
		modifierAlpha(1f);
	}

	/// <summary>
	/// Reading mr.materials gives this renderer its own material copies, so the alpha change stays
	/// on this object.
	/// </summary>
	public void modifierAlpha(float val)
	{
		if (theGameObject)
		{
			foreach (MeshRenderer mr in theGameObject.GetComponentsInChildren<MeshRenderer>())
			{
				foreach (Material m in mr.materials)
				{
					Color c = m.color;
					c.a = val;
					m.color = c;
				}
			}
		}
	}


	public void Detruire()
	{
		if (theGameObject != null)
		{
			// The copies modifierAlpha gave the preview are not freed with it.
			foreach (MeshRenderer mr in theGameObject.GetComponentsInChildren<MeshRenderer>())
				foreach (Material m in mr.sharedMaterials)
					Destroy(m);
			Destroy(theGameObject);
		}
	}

	
	// Bouton Importer 
	// Creation de l'objet 
	// ->verif s'il n'est pas limited
	// -->On rend l'objet actuel transparent
	// --> On creer une copie de l'objet actuel --> on le met dans la scene
	// --> On lui rajoute un box collider
	// --> puis un GizmoSelect
	// --> On ajuste la dimension depart sur le gizmo
	// -- on initialise son material
	// --> on lui donne son nom
	// -->On creer un vector 3 pour positionner le centre de l'objet
	// --> On ajoute l'objet dans la scene
	// -- on met son parent dans la Group sensé contenir tous les objets créer
	// -- on applique la position du centre de l'objet sur la position de l'objet dans la scène
	public void Importer()
	{
		if (!objetManager.verifierLimited() )
		{
			// The preview is made invisible before the copy is made.
			modifierAlpha(0f);
			if (theGameObject == null)
				return;
			GameObject newObjet;
			newObjet = Instantiate(theGameObject);
			BoxCollider col = newObjet.GetComponent<BoxCollider>();
			if (col == null)
				col = newObjet.AddComponent<BoxCollider>();
			Vector3 dimDepart = col.size;
			Vector3 centreDepart = col.center;
			GizmoSelect gizmo =newObjet.GetComponent<GizmoSelect>();
			if (gizmo ==null)
				gizmo =newObjet.AddComponent<GizmoSelect>();
			gizmo.dimDepart=dimDepart;
			gizmo.dimActuel=dimDepart;
			gizmo.initmaterial();
			newObjet.name = theGameObject.name;
			Vector3 position = Vector3.zero;
			// Lifts the copy so the bottom of its collider rests at y = 0. For example, a centre
			// of 0 and a height of 1 give y = 0.5.
			position.y = -centreDepart.y + (dimDepart.y * 0.5F);
			objetManager.ImporterNewObjet(newObjet,true,false);
			// This is set after ImporterNewObjet so the offset applies where the object ends up.
			newObjet.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Stops the preview object from outliving the panel.
	/// </summary>
	public void OnDisable()
	{
		Detruire();
	}

	// Creation d'un objet pyramide 
	// --> creer un objet ,le renommé
	// --> ajout et reglage des differents components
	// --> creation du mesh
	// --> dimension du mesh
	// --> mise en place du vecteur
	public void CreatePyramide(int sides)
	{

		theGameObject = new GameObject("pyramide");
		var mr = theGameObject.AddComponent<MeshRenderer>();
		mr.material=defMat;
		var collider = theGameObject.AddComponent<BoxCollider>();
		collider.size= new Vector3(1f,1f,1f);
		var mf = theGameObject.AddComponent<MeshFilter>();
		var mesh = mf.mesh;
		mesh.Clear();

		var radius = 1f;
		var height = 1f;
		var topCapRadius = 0f;		
		var heightSegments = sides;
		var cylinderSideCount = 1;
		var capSideCount = heightSegments + 1;

		// The two extra vertices close the side seam, so the last side pair can carry u = 1 while
		// the first carries u = 0.
		var vertices = new Vector3[(capSideCount + capSideCount) + (heightSegments * cylinderSideCount * 2) + 2];
		var vert = 0;
		const float _2pi = Mathf.PI * 2f;			
		vertices[vert++] = new Vector3(0f, 0f, 0f);

		while (vert <= heightSegments)
		{
			var rad = (float)vert / heightSegments * _2pi;
			vertices[vert] = new Vector3(Mathf.Cos(rad) * radius, 0f, Mathf.Sin(rad) * radius);
			vert++;
		}
		vertices[vert++] = new Vector3(0, height, 0);
		while (vert <= heightSegments * 2 + 1)
		{
			var rad = (float)(vert - heightSegments - 1) / heightSegments * _2pi;
			vertices[vert] = new Vector3(Mathf.Cos(rad) * topCapRadius, height, Mathf.Sin(rad) * topCapRadius);
			vert++;
		}
		var vertIndex = 0;
		while (vert <= vertices.Length - 4)
		{
			var rad = (float)(vertIndex) / heightSegments * _2pi;
			vertices[vert] = new Vector3(Mathf.Cos(rad) * topCapRadius, height, Mathf.Sin(rad) * topCapRadius);
			vertices[vert + 1] = new Vector3(Mathf.Cos(rad) * radius, 0, Mathf.Sin(rad) * radius);
			vert += 2;
			vertIndex += 1;
		}

		// The seam pair repeats the first side pair's positions.
		vertices[vert] = vertices[heightSegments * 2 + 2];  
		vertices[vert + 1] = vertices[heightSegments * 2 + 3];

		var normals = new Vector3[vertices.Length];
		
		vert=0;
		while (vert <= heightSegments)
		normals[vert++] = Vector3.down;

		while (vert <= heightSegments * 2 + 1)
		normals[vert++] = Vector3.up;

		vertIndex=0;
		while (vert <= vertices.Length - 4)
		{
			var rad = (float)vertIndex / heightSegments * _2pi; 
			var c = Mathf.Cos(rad);
			var s = Mathf.Sin(rad);
			// Side normals are horizontal and radial, so the faces are shaded as if rounded rather
			// than flat.
			normals[vert] = new Vector3(c, 0f, s);
			normals[vert + 1] = normals[vert];
			vert += 2;
			vertIndex += 1;
		}
		
		normals[vert] = normals[heightSegments * 2 + 2];
		normals[vert + 1] = normals[heightSegments * 2 + 3];

		var uvs = new Vector2[vertices.Length];


		vert = 0;
		uvs[vert++] = new Vector2(0.5f, 0.5f);
		while (vert <= heightSegments)
		{
			var rad = (float)vert / heightSegments * _2pi;
			// Cap UVs map the ring onto a circle of radius 0.5 centred in the texture.
			uvs[vert] = new Vector2(Mathf.Cos(rad) * .5f + .5f, Mathf.Sin(rad) * .5f + .5f);
			vert++;
		}
		uvs[vert++] = new Vector2(0.5f, 0.5f);
		while (vert <= heightSegments * 2 + 1)
		{
			var rad = (float)vert / heightSegments * _2pi;
			uvs[vert] = new Vector2(Mathf.Cos(rad) * .5f + .5f, Mathf.Sin(rad) * .5f + .5f);
			vert++;
		}

		vertIndex=0;

		while (vert <= uvs.Length - 4)
		{
			var t = (float)vertIndex / heightSegments;
			// Side u runs from 0 to 1 around the shape; v is 1 at the top and 0 at the bottom.
			uvs[vert] = new Vector2(t, 1);
			uvs[vert + 1] = new Vector2(t, 0);
			vert += 2;
			vertIndex += 1;
		}

		uvs[vert] = new Vector2(1, 1);
		uvs[vert + 1] = new Vector2(1, 0);
		
		// For sides = 4 this gives 16 triangles and 51 indices; the extra 3 give room for the
		// final side pair.
		var triangles = heightSegments + heightSegments + heightSegments * 2;
		var triangleIndices = new int[triangles * 3 + 3];
		var v = 0;
		var t2 = 0;
		while (v < heightSegments - 1)
		{
			triangleIndices[t2 + 0] = 0;
			triangleIndices[t2 + 1] = v + 1;
			triangleIndices[t2 + 2] = v + 2;
			v++;
			t2 += 3;
		}
		
		// Closes the base fan by joining the last ring vertex back to vertex 1.
		triangleIndices[t2 + 0] = 0;
		triangleIndices[t2 + 1] = v + 1;
		triangleIndices[t2 + 2] = 1;

		v++;
		t2 += 3;

		while (v < heightSegments * 2)
		{
			triangleIndices[t2 + 0] = v + 2;
			triangleIndices[t2 + 1] = v + 1;
			triangleIndices[t2 + 2] = capSideCount;
			v++;
			t2 += 3;
		}
		
		triangleIndices[t2 + 0] = capSideCount + 1;
		triangleIndices[t2 + 1] = v + 1;
		triangleIndices[t2 + 2] = capSideCount;

		v++;
		t2 += 3;

		v++;
		
		while (v <= triangles)
		{
			triangleIndices[t2 + 0] = v + 2;
			triangleIndices[t2 + 1] = v + 1;
			triangleIndices[t2 + 2] = v + 0;
			v++;
			t2 += 3;

			triangleIndices[t2 + 0] = v + 1;
			triangleIndices[t2 + 1] = v + 2;
			triangleIndices[t2 + 2] = v + 0;
			v++;
			t2 += 3;
		}
		
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uvs;
		mesh.triangles = triangleIndices;
		// Bounds are recalculated once all the arrays are assigned.
		mesh.RecalculateBounds();

		mesh.Optimize();
	}
}
