/*
 * Builds and edits the environment that the scene sits in. It switches between an interior cube
 * and an exterior plane, keeps their size in step with three text fields, and handles colour,
 * texture and UV tiling for six surfaces: sol, plafond, murGauche, murDroit, fond and face. Each
 * surface has its own material, overlay material, slider and info panel. Sizes move one way as
 * dimension, the object's local scale times coef, and back as a scale set from dimension divided
 * by coef; the grid, the overlay cube and the camera height are updated from the same values. Size
 * edits through changeDimensions, texture changes and UV changes first record the previous value
 * through an AjouterAction overload before applying it. reinitEnv has to run whenever the
 * environment type changes, because it swaps gaoEnv, sets coef and resets all six materials before
 * refreshing the panels through UpdateInfos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// Holds public references assigned outside this code: the two environment objects, the six surface
/// materials with their overlays, sliders and panels, and the grid, camera and importer helpers it
/// drives.
/// </summary>
public class ReglageScene : MonoBehaviour
{

    /// <summary>
    /// Last slider value that each slider handler applied to its surface; a handler does nothing
    /// while its slider still equals this value. The handler for face is modifierUVDevant.
    /// UpdateInfos and reinitEnv do not change these fields.
    /// </summary>
    public float lastUVSol = 1;
    public float lastUVPlafond = 1;
    public float lastUVGauche = 1;
    public float lastUVDroit = 1;
    public float lastUVFond = 1;
    public float lastUVFace = 1;

    

    /// <summary>
    /// Surface materials, edited in place by every method here. The switches in getMaterial,
    /// changeTexture and afficherColorPicker index them as 0 plafond, 1 sol, 2 murGauche, 3
    /// murDroit, 4 fond and 5 face.
    /// </summary>
    public Material sol, plafond, murDroit, murGauche, fond, face;
    /// <summary>
    /// Size in the units the text fields show, equal to gaoEnv's local scale multiplied by coef.
    /// Example: an exterior plane with scale (5, 1, 5) and coef 10 gives (50, 10, 50).
    /// </summary>
    public Vector3 dimension;

    public GameObject cube;
    public GameObject plan;
    /// <summary>
    /// The object currently being sized and positioned. reinitEnv points it at cube for an interior
    /// and at plan for an exterior, and every AjouterAction overload records it as the acted-on
    /// object.
    /// </summary>
    public GameObject gaoEnv;
    public InputField inputX,inputY,inputZ;

    /// <summary>
    /// Per-surface flags that let cacherChiffre run its reset only once for each surface; reinitEnv
    /// sets all six back to true.
    /// </summary>
    public bool firstSol = true;
    public bool firstPlafond = true;
    public bool firstGauche = true;
    public bool firstDroite = true;
    public bool firstFond = true;
    public bool firstFace = true;

    public Slider UVSol,UVPlafond,UVGauche,UVDroit,UVFond,UVFace;
    public materialInfos infosSol, infosPlafond, infosGauche, infosDroit, infosFond, infosFace;

    /// <summary>
    /// colorTmp, indiceTmp and bEnvironement are saved by afficherColorPicker and read by
    /// annulerColor to put back the colour the surface had when the picker opened.
    /// </summary>
    public Color colorTmp;
    public int indiceTmp;
    public bool bEnvironement;

    /// <summary>
    /// Ratio between the displayed size and the local scale. reinitEnv sets it to 1 for the
    /// interior cube and to 10 for the exterior plane.
    /// </summary>
    public float coef = 1;

    public GameObject cubeChiffre;

    public ImportGeneric importer;

    /// <summary>
    /// Surface index taken by afficherImporter from the last character of the clicked object's
    /// name, then read by changeTexture.
    /// </summary>
    private int indicePlan;

	public Toggle toggleInterieur;
	public Toggle toggleExterieur;
	public GameObject colorPicker;

	/// <summary>
	/// True while the interior cube is active. It decides the positioning, whether the camera
	/// height is set, and which grid sizing call is used.
	/// </summary>
	public bool interieurEnv;

    //skybox
    public Skybox skybox;

    public Texture2D soltex, plafondtex, gauchetex, droitetex, fondtex, facetex;

    /// <summary>
    /// Overlay materials on cubeChiffre, one per surface. They are set to white on reset and made
    /// clear by cacherChiffre, and their texture is emptied whenever the matching surface gets a
    /// new texture.
    /// </summary>
    public Material solchiffre, plafondchiffre, murDroitchiffre, murGauchechiffre, fondchiffre, facechiffre;

    /// <summary>
    /// Filled by Awake through Shader.Find when nothing is assigned; ModifierCouleur switches
    /// surfaces between the two shaders according to alpha.
    /// </summary>
    public Shader shaderTransparent;
    public Shader shaderDiffuse;
    
    public GrilleManager grille;

    public GameObject imFondBoutonGrille;

    public movePositionCam moveCam;

    public int axe = 1;



    // Use this for initialization
    void Awake()
    {
        if (shaderTransparent == null)
        {
            shaderTransparent = Shader.Find("Transparent/Diffuse");
        }
        if (shaderDiffuse == null)
        {
            shaderDiffuse = Shader.Find("Diffuse");
        }
        
        // Tiling starts at 1 on all six surfaces, which matches the default value of every lastUV*
        // field.
        Vector2 v = Vector2.one;
        sol.mainTextureScale = v;
        plafond.mainTextureScale = v;
        murGauche.mainTextureScale = v;
        murDroit.mainTextureScale = v;
        fond.mainTextureScale = v;
        face.mainTextureScale = v;
        

        
    }
    void Start()
    {
        // Awake has already run by this point. The scale of whatever object gaoEnv holds is turned
        // into dimension using the field default coef of 1, and the grid is sized from the result.
        dimension = gaoEnv.transform.localScale * coef;
        ModifierSizeGrille();
    }
	public void nouveauExt(Vector3 d)
	{
        
        // changeDim2 fills the fields, sets dimension and positions gaoEnv using the scale as it
        // stands before the next line changes it.
        changeDim2(d);
		// The factor 0.1 is 1/coef for the exterior coef of 10. So d = (200, 5, 200) gives a scale
		// of (20, 0.5, 20).
		gaoEnv.transform.localScale = new Vector3 (d.x * 0.1f, d.y * 0.1f, d.z * 0.1f);
	}


    /// <summary>
    /// Rebuilds the environment from scratch for the chosen type. gaoEnv and coef must be set
    /// before dimension is recomputed, and the materials must be reset before UpdateInfos copies
    /// their tiling and textures into the panels. The lastUV* values are left as they are.
    /// </summary>
    public void reinitEnv(bool interieur)
    {
		interieurEnv = interieur;
		if (interieur) {
			cube.SetActive (true);
			plan.SetActive (false);
			gaoEnv = cube;
            // Ceiling and wall panels are shown only for the cube; outside, only the floor panel
            // stays visible.
            infosPlafond.gameObject.SetActive(true);
            infosGauche.gameObject.SetActive(true);
            infosDroit.gameObject.SetActive(true);
            infosFond.gameObject.SetActive(true);
            infosFace.gameObject.SetActive(true);

			toggleExterieur.isOn = false;
			toggleInterieur.isOn = true;
            coef = 1;

            // The camera is placed at half the cube's height; for example, a cube scaled 3 high
            // gives 1.5.
            moveCam.SetHauteurCam (gaoEnv.transform.localScale.y * 0.5f);


		} 
		else{
			cube.SetActive (false);
			plan.SetActive (true);
            // The overlay cube is hidden when switching to the plane. The interior branch does not
            // show it again; afficheCubeChiffre does that.
            cacherCubeChiffre();
			gaoEnv = plan;
            infosPlafond.gameObject.SetActive(false);
            infosGauche.gameObject.SetActive(false);
            infosDroit.gameObject.SetActive(false);
            infosFond.gameObject.SetActive(false);
            infosFace.gameObject.SetActive(false);

			toggleExterieur.isOn = true;
			toggleInterieur.isOn = false;
            coef = 10;
		}

        // When a skybox is assigned, it is enabled only for the exterior.
        if (skybox != null)
        {
            if (interieur)
            {
                skybox.enabled = false;
            }
            else
            {
                skybox.enabled = true;
            }
        }


        dimension = gaoEnv.transform.localScale * coef;

        
        // Textures on all six surfaces are cleared here without recording any undo entry.
        sol.SetTexture("_MainTex", null);
        plafond.SetTexture("_MainTex", null);
        murDroit.SetTexture("_MainTex", null);
        murGauche.SetTexture("_MainTex", null);
        face.SetTexture("_MainTex", null);
        fond.SetTexture("_MainTex", null);

        
        




        
        
        
        //ici on set la transparence du materiel à 0 pour l'alpha pour que le materiel ne soit pas colore par defaut
        Color c = new Color(0.33f, 0.33f, 0.33f, 0);
        // Each surface gets its own grey: 0.33, 0.38, 0.42, 0.45, 0.48 and 0.51 from sol to face.
        // Only r, g and b of c are changed below, so alpha stays 0 on every material, while each
        // panel swatch shows the same grey with alpha 1.
        sol.SetColor("_Color", c);
        infosSol.couleur.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1);

        
        
        
        
        c.r = c.g = c.b = 0.38f;
        plafond.SetColor("_Color", c);
        infosPlafond.couleur.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1);

        
        
        
        
        c.r = c.g = c.b = 0.42f;
        murGauche.SetColor("_Color", c);
        infosGauche.couleur.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1);

        
        
        
        
        c.r = c.g = c.b = 0.45f;
        murDroit.SetColor("_Color", c);
        infosDroit.couleur.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1);

        
        
        
        
        c.r = c.g = c.b = 0.48f;
        fond.SetColor("_Color", c);
        infosFond.couleur.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1);

        
        
        
        
        c.r = c.g = c.b = 0.51f;
        face.SetColor("_Color", c);
        infosFace.couleur.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1);



        // Re-arms cacherChiffre for every surface.
        firstSol = true;
        firstPlafond = true;
        firstGauche = true;
        firstDroite = true;
        firstFond = true;
        firstFace = true;

        


        Color blanc = Color.white;


        // Overlay materials go back to opaque white.
        solchiffre.SetColor("_Color", blanc);
        plafondchiffre.SetColor("_Color", blanc);
        murGauchechiffre.SetColor("_Color", blanc);
        murDroitchiffre.SetColor("_Color", blanc);
        fondchiffre.SetColor("_Color", blanc);
        facechiffre.SetColor("_Color", blanc);

        Vector2 echelleUV = Vector2.one;

        sol.mainTextureScale = echelleUV;
        plafond.mainTextureScale = echelleUV;
        murGauche.mainTextureScale = echelleUV;
        murDroit.mainTextureScale = echelleUV;
        fond.mainTextureScale = echelleUV;
        face.mainTextureScale = echelleUV;
        

        // All surfaces return to shaderDiffuse, dropping any transparent shader chosen by
        // ModifierCouleur.
        sol.shader = shaderDiffuse;
        plafond.shader = shaderDiffuse;
        murGauche.shader = shaderDiffuse;
        murDroit.shader = shaderDiffuse;
        fond.shader = shaderDiffuse;
        face.shader = shaderDiffuse;

        // The grid is redrawn only if it was already visible, so that it follows the new
        // environment type.
        if (grille.grilleVisible)
        {
            grille.afficherGrilleForcing(interieurEnv);
        }

        // Refreshes the size fields, UV sliders and fields, and texture previews from the reset
        // materials.
        UpdateInfos();
    }

        /// <summary>
        /// Applies a picked colour and chooses the shader from its alpha. Alpha strictly between
        /// 0.05 and 0.95 selects shaderTransparent and keeps the colour unchanged, so a = 0.5 stays
        /// 0.5. Any other alpha selects shaderDiffuse and forces alpha to 0, so a = 1 and a = 0.02
        /// both store a = 0. The transparent branch only replaces a shader named "Diffuse", while
        /// the opaque branch replaces any shader with another name.
        /// </summary>
        public void ModifierCouleur(Material m,Color col)
        {
            if (col.a > 0.05f && col.a <0.95f)
            {
                if (m.shader.name == "Diffuse")
                {
                    m.shader = shaderTransparent;
                }
                m.color = col;
            }
            else
            {
                if (m.shader.name != "Diffuse")
                {
                    m.shader = shaderDiffuse;
                }
                m.color = new Color(col.r, col.g, col.b, 0);
            }
        }
        
        /// <summary>
        /// Shows the overlay cube at 99% of gaoEnv's scale and at its position, so it sits just
        /// inside the surfaces. changeDim and changeDimensions keep it in step after a resize.
        /// </summary>
        public void afficheCubeChiffre()
        {
            cubeChiffre.transform.localScale = gaoEnv.transform.localScale * 0.99f;
            cubeChiffre.transform.localPosition = gaoEnv.transform.localPosition;
            cubeChiffre.SetActive(true);
        }

        public void cacherCubeChiffre()
        {
            cubeChiffre.SetActive(false);
        }


        /// <summary>
        /// Pushes the current state into the UI and marks the scene as modified. For each surface
        /// it fills the U and V fields and the texture preview. It moves a surface's uniform slider
        /// only when U and V tiling are equal, since the slider sets both at once: tiling (2, 2)
        /// moves the slider to 2, while (2, 3) leaves it where it was.
        /// </summary>
        public void UpdateInfos()
        {
            ConfigManager.modifierScene();

            // Example: an interior cube with scale 4 and coef 1 shows ConvertisseurManager.Get(4,
            // 2); an exterior plane with scale 4 and coef 10 shows Get(40, 2).
            inputX.text = ConvertisseurManager.Get(coef * gaoEnv.transform.localScale.x, 2);
            inputY.text = ConvertisseurManager.Get(coef * gaoEnv.transform.localScale.y, 2);
            inputZ.text = ConvertisseurManager.Get(coef * gaoEnv.transform.localScale.z, 2);

            Vector2 uvsol = new Vector2(sol.mainTextureScale.x,sol.mainTextureScale.y);
            Vector2 uvplafond = new Vector2(plafond.mainTextureScale.x, plafond.mainTextureScale.y);
            Vector2 uvgauche = new Vector2(murGauche.mainTextureScale.x, murGauche.mainTextureScale.y);
            Vector2 uvdroit = new Vector2(murDroit.mainTextureScale.x, murDroit.mainTextureScale.y);
            Vector2 uvfond = new Vector2(fond.mainTextureScale.x, fond.mainTextureScale.y);
            Vector2 uvface = new Vector2(face.mainTextureScale.x, face.mainTextureScale.y);
            //check si u et v sont egaux et changer la valeur du Slider correspondant a u et v si c'est le cas
            if (uvsol.x == uvsol.y)
            {
                UVSol.value = uvsol.x;
            }
            if (uvplafond.x == uvplafond.y)
            {
                UVPlafond.value = uvplafond.x;
            }
            if (uvgauche.x == uvgauche.y)
            {
                UVGauche.value = uvgauche.x;
            }
            if (uvdroit.x == uvdroit.y)
            {
                UVDroit.value = uvdroit.x;
            }
            if (uvface.x == uvface.y)
            {
                UVFace.value = uvface.x;
            }
            if (uvfond.x == uvfond.y)
            {
                UVFond.value = uvfond.x;
            }

            

            infosSol.inputU.text = uvsol.x.ToString();
            infosSol.inputV.text = uvsol.y.ToString();

            infosPlafond.inputU.text = uvplafond.x.ToString();
            infosPlafond.inputV.text = uvplafond.y.ToString();

            infosGauche.inputU.text = uvgauche.x.ToString();
            infosGauche.inputV.text = uvgauche.y.ToString();

            infosDroit.inputU.text = uvdroit.x.ToString();
            infosDroit.inputV.text = uvdroit.y.ToString();

            infosFond.inputU.text = uvfond.x.ToString();
            infosFond.inputV.text = uvfond.y.ToString();

            infosFace.inputU.text = uvface.x.ToString();
            infosFace.inputV.text = uvface.y.ToString();


            // changer la texture sur chaque image de chaque slider    
            infosSol.textur.texture = sol.mainTexture;
            infosPlafond.textur.texture = plafond.mainTexture;
            infosGauche.textur.texture = murGauche.mainTexture;
            infosDroit.textur.texture = murDroit.mainTexture;
            infosFond.textur.texture = fond.mainTexture; 
            infosFace.textur.texture = face.mainTexture; 

        }
        /// <summary>
        /// Performs the same refresh as UpdateInfos, written as an iterator. C# runs none of its
        /// body until the iterator is first advanced, so it has to be started with StartCoroutine.
        /// That call runs the whole update at once, then the coroutine pauses at its single yield
        /// and ends on the next frame.
        /// </summary>
        public IEnumerator maj()
        {
            ConfigManager.modifierScene();

            inputX.text = ConvertisseurManager.Get(coef * gaoEnv.transform.localScale.x, 2);
            inputY.text = ConvertisseurManager.Get(coef * gaoEnv.transform.localScale.y, 2);
            inputZ.text = ConvertisseurManager.Get(coef * gaoEnv.transform.localScale.z, 2);

            Vector2 uvsol = new Vector2(sol.mainTextureScale.x, sol.mainTextureScale.y);
            Vector2 uvplafond = new Vector2(plafond.mainTextureScale.x, plafond.mainTextureScale.y);
            Vector2 uvgauche = new Vector2(murGauche.mainTextureScale.x, murGauche.mainTextureScale.y);
            Vector2 uvdroit = new Vector2(murDroit.mainTextureScale.x, murDroit.mainTextureScale.y);
            Vector2 uvfond = new Vector2(fond.mainTextureScale.x, fond.mainTextureScale.y);
            Vector2 uvface = new Vector2(face.mainTextureScale.x, face.mainTextureScale.y);
            //check si u et v sont egaux et changer la valeur du Slider correspondant a u et v si c'est le cas
            if (uvsol.x == uvsol.y)
            {
                UVSol.value = uvsol.x;
            }
            if (uvplafond.x == uvplafond.y)
            {
                UVPlafond.value = uvplafond.x;
            }
            if (uvgauche.x == uvgauche.y)
            {
                UVGauche.value = uvgauche.x;
            }
            if (uvdroit.x == uvdroit.y)
            {
                UVDroit.value = uvdroit.x;
            }
            if (uvface.x == uvface.y)
            {
                UVFace.value = uvface.x;
            }
            if (uvfond.x == uvfond.y)
            {
                UVFond.value = uvfond.x;
            }



            infosSol.inputU.text = uvsol.x.ToString();
            infosSol.inputV.text = uvsol.y.ToString();

            infosPlafond.inputU.text = uvplafond.x.ToString();
            infosPlafond.inputV.text = uvplafond.y.ToString();

            infosGauche.inputU.text = uvgauche.x.ToString();
            infosGauche.inputV.text = uvgauche.y.ToString();

            infosDroit.inputU.text = uvdroit.x.ToString();
            infosDroit.inputV.text = uvdroit.y.ToString();

            infosFond.inputU.text = uvfond.x.ToString();
            infosFond.inputV.text = uvfond.y.ToString();

            infosFace.inputU.text = uvface.x.ToString();
            infosFace.inputV.text = uvface.y.ToString();


            // changer la texture sur chaque image de chaque slider    
            infosSol.textur.texture = sol.mainTexture;
            infosPlafond.textur.texture = plafond.mainTexture;
            infosGauche.textur.texture = murGauche.mainTexture;
            infosDroit.textur.texture = murDroit.mainTexture;
            infosFond.textur.texture = fond.mainTexture;
            infosFace.textur.texture = face.mainTexture;

            yield return null;
        }


    /// <summary>
    /// Displays dim multiplied by coef; the position and camera height follow the new height. The
    /// overlay cube is then resized to 99% of the new scale so it stays just inside the room
    /// surfaces.
    /// </summary>
    public void changeDim(Vector3 dim)
    {
		// dimension is not updated here. changeTaille updates it afterwards, but a caller that
		// goes straight to changeDim leaves it at its old value.
		inputX.text = ConvertisseurManager.Get(coef * dim.x ,2);
		inputY.text = ConvertisseurManager.Get(coef * dim.y,2);
		inputZ.text = ConvertisseurManager.Get(coef * dim.z,2);

		if (interieurEnv) {
			// Example: dim.y = 3 puts the centre at y = 1.5.
			gaoEnv.transform.position = new Vector3 (0, dim.y * 0.5f, 0);
			moveCam.SetHauteurCam(dim.y * 0.5f);
		}
		else{
			gaoEnv.transform.position = new Vector3 (0,0,0);
		}

        
			gaoEnv.transform.localScale = dim;
        cubeChiffre.transform.localScale = gaoEnv.transform.localScale * 0.99f;
        cubeChiffre.transform.localPosition = gaoEnv.transform.localPosition;

    }

    /// <summary>
    /// Puts the room at the scale taille, as a scene file or an undo step gives it: changeDim, then
    /// dimension and the grid follow.
    /// </summary>
    public void changeTaille(Vector3 taille)
    {
        changeDim(taille);
        // Sets dimension to coef times the new scale, the same relation used elsewhere, before the
        // grid reads it.
        dimension = coef * taille;
        ModifierSizeGrille();
    }

    /// <summary>
    /// Sets the fields and dimension from a size given in field units, without changing the scale.
    /// dim is shown unchanged and passed through ConvertisseurManager.Convert into dimension, while
    /// the positioning below uses gaoEnv's current scale rather than dim.
    /// </summary>
    public void changeDim2(Vector3 dim)
    {
        inputX.text = ConvertisseurManager.Get(dim.x, 2);
        inputY.text = ConvertisseurManager.Get(dim.y, 2);
        inputZ.text = ConvertisseurManager.Get(dim.z, 2);

        dimension = ConvertisseurManager.Convert(dim);

        if (interieurEnv)
        {
            gaoEnv.transform.position = new Vector3(0, gaoEnv.transform.localScale.y * 0.5f, 0);
            moveCam.SetHauteurCam(gaoEnv.transform.localScale.y * 0.5f);
        }
        else
        {
            gaoEnv.transform.position = Vector3.zero;
        }


    }

    /// <summary>
    /// Applies dimension to the object in a fixed order. The grid is sized from dimension first,
    /// then the scale becomes dimension / coef. The interior cube is re-centred at half its new
    /// height along with the camera, the change is recorded, and the overlay cube follows. Example:
    /// an exterior plane with coef 10 and dimension (30, 2, 30) gets scale (3, 0.2, 3).
    /// </summary>
    public void changeDimensions()
    {
        ModifierSizeGrille();
        Vector3 ancienneTaille = gaoEnv.transform.localScale;
        gaoEnv.transform.localScale = dimension / coef;
        if (interieurEnv)
        {
            // With height 2.4, the centre and the camera both go to 1.2.
            gaoEnv.transform.position = new Vector3(0, gaoEnv.transform.localScale.y * 0.5f, 0);
            moveCam.SetHauteurCam(gaoEnv.transform.localScale.y * 0.5f);
        }
        // The recorded value is the previous scale, which undo puts back.
        AjouterAction(Actions.TypeAction._Scale, ancienneTaille);
        cubeChiffre.transform.localScale = gaoEnv.transform.localScale * 0.99f;
        cubeChiffre.transform.localPosition = gaoEnv.transform.localPosition;
        ConfigManager.modifierScene();
    }

    /// <summary>
    /// Handler for the X field. It returns on an empty field, replaces commas with dots in both the
    /// string and the field, and waits while the text ends with a dot, so a half-typed "2." is not
    /// applied. float.TryParse uses the current culture. On success the value goes through
    /// ConvertisseurManager.Convert into dimension.x and changeDimensions applies and records it;
    /// on failure nothing changes.
    /// </summary>
    public void changeDimX()
    {
        string x = inputX.text;
        if (x.Length == 0)
        {
            return;
        }
        if (x.Contains(","))
        {
            x = x.Replace(",", ".");
            // Writing the text back shows the dot in the field; the rest of the method works on
            // the rewritten string.
            inputX.text = x;
        }
        if (x.EndsWith("."))
        {
            return;
        }
        float xa;
        if (float.TryParse(x, out xa))
        {
            dimension.x = ConvertisseurManager.Convert(xa);
            changeDimensions();
        }
    }

    /// <summary>
    /// Same steps as changeDimX, for the Y field and dimension.y.
    /// </summary>
    public void changeDimY()
    {
        string y = inputY.text;
        if (y.Length == 0)
        {
            return;
        }
        if (y.Contains(","))
        {
            y = y.Replace(",", ".");
            inputY.text = y;
        }
        if (y.EndsWith("."))
        {
            return;
        }
        float ya;
        if (float.TryParse(y, out ya))
        {
            dimension.y = ConvertisseurManager.Convert(ya);
            changeDimensions();
        }
    }
    /// <summary>
    /// Same steps as changeDimX, for the Z field and dimension.z.
    /// </summary>
    public void changeDimZ()
    {
        string z = inputZ.text;
        if (z.Length == 0)
        {
            return;
        }
        if (z.Contains(","))
        {
            z = z.Replace(",", ".");
            inputZ.text = z;
        }
        if (z.EndsWith("."))
        {
            return;
        }
        float za;
        if (float.TryParse(z, out za))
        {
            dimension.z = ConvertisseurManager.Convert(za);
            changeDimensions();
        }
    }
	/// <summary>
	/// Applies all three fields at once, and only when every one of them parses. Unlike the
	/// per-axis handlers, it does not rewrite commas or wait on a trailing dot, and it logs each
	/// field that fails. On success the whole vector goes through ConvertisseurManager.Convert into
	/// dimension before changeDimensions runs.
	/// </summary>
	public void changeDimensions2()
	{
        string x = inputX.text;
        string y = inputY.text;
        string z = inputZ.text;
        if (x.Length == 0 || y.Length == 0 || z.Length == 0)
        {
            return;
        }
        // Starts at zero; each out argument overwrites one component, and a failed parse leaves 0
        // there. That value is never applied, because the final check needs all three fields to
        // parse.
        Vector3 v = new Vector3();
        bool xValide = float.TryParse(inputX.text, out v.x);
        if (!xValide)
        {
            Debug.Log("inputX n'est pas un float : " + inputX.text);
        }
        bool yValide = float.TryParse(inputY.text, out v.y);
        if (!yValide)
        {
            Debug.Log("inputY n'est pas un float : " + inputY.text);
        }
        bool zValide = float.TryParse(inputZ.text, out v.z);
        if (!zValide)
        {
            Debug.Log("inputZ n'est pas un float : " + inputZ.text);
        }
        if (xValide && yValide && zValide)
        {
            
            dimension = ConvertisseurManager.Convert(v);

            changeDimensions();
        }

    }

    public void afficherRegle(bool b)
    {
        
    }


	public void changeDimRegle()    {

    }




    /// <summary>
    /// Applies importer.thetexture to the surface chosen earlier by afficherImporter, using the
    /// same 0 to 5 order as getMaterial. An index outside that range applies nothing but still
    /// marks the scene as modified.
    /// </summary>
    public void changeTexture()
    {
        
        switch (indicePlan)
        {
            case 0:
                changeTexturePlafond(importer.thetexture);
                break;
            case 1:
                changeTextureSol(importer.thetexture);
                break;
            case 2:
                changeTextureGauche(importer.thetexture);
                break;
            case 3:
                changeTextureDroit(importer.thetexture);
                break;
            case 4:
                changeTextureFond(importer.thetexture);
                break;
            case 5:
                changeTextureFace(importer.thetexture);
                break;
            default:
                break;
        }
        ConfigManager.modifierScene();
    }
    /// <summary>
    /// Resets only the named surface's overlay material to white; the surface material and its
    /// texture stay as they are. Names are matched exactly (Sol, Plafond, Gauche, Droit, Fond,
    /// Face), and any other name does nothing.
    /// </summary>
    public void retirerTexture(string name)
    {
        Color blanc = Color.white;
        switch (name)
        {
            case "Sol":
                solchiffre.SetColor("_Color", blanc);
                break;
            case "Plafond":
                plafondchiffre.SetColor("_Color", blanc);
                break;
            case "Gauche":
                murGauchechiffre.SetColor("_Color", blanc);
                break;
            case "Droit":
                murDroitchiffre.SetColor("_Color", blanc);
                break;
            case "Fond":
                fondchiffre.SetColor("_Color", blanc);
                break;
            case "Face":
                facechiffre.SetColor("_Color", blanc);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// On the first call for a surface since the last reinitEnv, this makes its overlay fully
    /// clear, sets the surface material to white with alpha 0, and sets the panel swatch to opaque
    /// white. It then clears that surface's flag, so later calls do nothing until the next reset.
    /// It takes the same names as retirerTexture.
    /// </summary>
    public void cacherChiffre(string name)
    {
        Color invisible = Color.clear;
        Color blancTransparent = new Color(1, 1, 1, 0);
        Color blanc = Color.white;

        switch (name)
        {
            case "Sol":
                if (firstSol)
                {
                    solchiffre.SetColor("_Color", invisible);
                    sol.SetColor("_Color", blancTransparent);
                    infosSol.couleur.GetComponent<Image>().color = blanc;

                    firstSol = false;
                }
                break;
            case "Plafond":
                if (firstPlafond)
                {
                    plafondchiffre.SetColor("_Color", invisible);
                    plafond.SetColor("_Color", blancTransparent);
                    infosPlafond.couleur.GetComponent<Image>().color = blanc;

                    firstPlafond = false;

                }
                break;
            case "Gauche":
                if (firstGauche)
                { 
                    murGauchechiffre.SetColor("_Color", invisible); 
                    murGauche.SetColor("_Color", blancTransparent);
                    infosGauche.couleur.GetComponent<Image>().color = blanc;

                    firstGauche = false;
                }
                break;
            case "Droit":
                if (firstDroite)
                {
                    murDroitchiffre.SetColor("_Color", invisible); 
                    murDroit.SetColor("_Color", blancTransparent);
                    infosDroit.couleur.GetComponent<Image>().color = blanc;

                    firstDroite = false;
                }
                break;
            case "Fond":
                if (firstFond)
                { 
                    fondchiffre.SetColor("_Color", invisible);
                    fond.SetColor("_Color", blancTransparent);
                    infosFond.couleur.GetComponent<Image>().color = blanc;

                    firstFond = false;
                }
                break;
            case "Face":
                if (firstFace)
                {
                    facechiffre.SetColor("_Color", invisible);
                    face.SetColor("_Color", blancTransparent);
                    infosFace.couleur.GetComponent<Image>().color = blanc;

                    firstFace = false;
                }
                break;
            default:
                break;
        }
    }


    
    /// <summary>
    /// Records the current texture and material for undo before replacing the texture, then empties
    /// the overlay's texture. It does not mark the scene modified itself; changeTexture does that
    /// after dispatching here.
    /// </summary>
    public void changeTextureSol(Texture2D t)
    {
        AjouterAction(Actions.TypeAction._Texturer, sol.mainTexture, sol);
        sol.SetTexture("_MainTex", t);
        solchiffre.SetTexture("_MainTex", null);
    }

    /// <summary>
    /// Same steps as changeTextureSol, for plafond and its overlay.
    /// </summary>
    public void changeTexturePlafond(Texture2D t)
    {
        AjouterAction(Actions.TypeAction._Texturer,plafond.mainTexture, plafond);
        plafond.SetTexture("_MainTex", t);
        plafondchiffre.SetTexture("_MainTex", null);
        plafondchiffre.mainTexture = null;

    }

    /// <summary>
    /// Same steps as changeTextureSol, for murDroit and its overlay.
    /// </summary>
    public void changeTextureDroit(Texture2D t)
    {
        AjouterAction(Actions.TypeAction._Texturer, murDroit.mainTexture, murDroit);
        murDroit.SetTexture("_MainTex", t); 
        murDroitchiffre.SetTexture("_MainTex", null);
    }
    /// <summary>
    /// Same steps as changeTextureSol, for murGauche and its overlay.
    /// </summary>
    public void changeTextureGauche(Texture2D t)
    {
        AjouterAction(Actions.TypeAction._Texturer,  murGauche.mainTexture, murGauche);
        murGauche.SetTexture("_MainTex", t);
        murGauchechiffre.SetTexture("_MainTex", null);
    }


    /// <summary>
    /// Same steps as changeTextureSol, for face and its overlay.
    /// </summary>
    public void changeTextureFace(Texture2D t)
    {
        AjouterAction(Actions.TypeAction._Texturer,  face.mainTexture, face);
        face.SetTexture("_MainTex", t);
        facechiffre.SetTexture("_MainTex", null);
    }
    /// <summary>
    /// Same steps as changeTextureSol, for fond and its overlay.
    /// </summary>
    public void changeTextureFond(Texture2D t)
    {
        AjouterAction(Actions.TypeAction._Texturer,  fond.mainTexture, fond);
        fond.SetTexture("_MainTex", t); 
        fondchiffre.SetTexture("_MainTex", null);
    }






    /// <summary>
    /// Slider handler for sol. When the slider differs from lastUVSol, it records the old tiling,
    /// sets both U and V to the slider value, stores that value in lastUVSol, copies it into the U
    /// and V fields and marks the scene modified. Example: moving the slider from 1 to 2.5 gives
    /// tiling (2.5, 2.5). A call with an unchanged value does nothing and records no undo entry.
    /// </summary>
    public void modifierUVSol()
    {

        
        if (UVSol.value != lastUVSol)
        {
            AjouterAction(Actions.TypeAction._Mapper, sol.mainTextureScale, sol);
            Vector2 v = new Vector2(UVSol.value, UVSol.value);
            sol.mainTextureScale = v;
            lastUVSol = UVSol.value;
            infosSol.inputU.text = v.x.ToString();
            infosSol.inputV.text = v.y.ToString();
            ConfigManager.modifierScene();
        }
    }
    /// <summary>
    /// Field handler for sol's U tiling. Text that does not parse is ignored; otherwise the old
    /// tiling is recorded and only x changes, while V is kept. Neither the slider nor lastUVSol is
    /// updated here; the slider moves only when UpdateInfos next finds U and V equal.
    /// </summary>
    public void modifierUVSolX(string value)
    {
        float v =0;
        if (!float.TryParse(value,out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, sol.mainTextureScale, sol);

        sol.mainTextureScale = new Vector2(v, sol.mainTextureScale.y);
        ConfigManager.modifierScene();
    }
    /// <summary>
    /// Same as modifierUVSolX, but changes only V.
    /// </summary>
    public void modifierUVSolY(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, sol.mainTextureScale, sol);

        sol.mainTextureScale = new Vector2(sol.mainTextureScale.x, v);

        ConfigManager.modifierScene();
    }
    /// <summary>
    /// Same steps as modifierUVSolX, for plafond's U.
    /// </summary>
    public void modifierUVPlafondX(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, plafond.mainTextureScale, plafond);

        plafond.mainTextureScale = new Vector2(v, plafond.mainTextureScale.y);

        ConfigManager.modifierScene();
    }
    /// <summary>
    /// Same steps as modifierUVSolY, for plafond's V.
    /// </summary>
    public void modifierUVPlafondY(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, plafond.mainTextureScale, plafond);

        plafond.mainTextureScale = new Vector2(plafond.mainTextureScale.x, v);

        ConfigManager.modifierScene();
    }
    /// <summary>
    /// Same steps as modifierUVSolX, for fond's U.
    /// </summary>
    public void modifierUVFondX(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, fond.mainTextureScale, fond);

        fond.mainTextureScale = new Vector2(v, fond.mainTextureScale.y);

        ConfigManager.modifierScene();
    }
    /// <summary>
    /// Same steps as modifierUVSolY, for fond's V.
    /// </summary>
    public void modifierUVFondY(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, fond.mainTextureScale, fond);

        fond.mainTextureScale = new Vector2(fond.mainTextureScale.x, v);

        ConfigManager.modifierScene();
    }
    /// <summary>
    /// Same steps as modifierUVSolX, for face's U.
    /// </summary>
    public void modifierUVFaceX(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, face.mainTextureScale, face);

        face.mainTextureScale = new Vector2(v, face.mainTextureScale.y);

        ConfigManager.modifierScene();
    }
    /// <summary>
    /// Same steps as modifierUVSolY, for face's V.
    /// </summary>
    public void modifierUVFaceY(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, face.mainTextureScale, face);

        face.mainTextureScale = new Vector2(face.mainTextureScale.x, v);

        ConfigManager.modifierScene();
    }

    /// <summary>
    /// Same steps as modifierUVSolX, for murDroit's U.
    /// </summary>
    public void modifierUVMurDroitX(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, murDroit.mainTextureScale, murDroit);

        murDroit.mainTextureScale = new Vector2(v, murDroit.mainTextureScale.y);

        ConfigManager.modifierScene();
    }

    /// <summary>
    /// Same steps as modifierUVSolY, for murDroit's V.
    /// </summary>
    public void modifierUVMurDroitY(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, murDroit.mainTextureScale, murDroit);

        murDroit.mainTextureScale = new Vector2(murDroit.mainTextureScale.x, v);

        ConfigManager.modifierScene();
    }

    /// <summary>
    /// Same steps as modifierUVSolX, for murGauche's U.
    /// </summary>
    public void modifierUVMurGaucheX(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, murGauche.mainTextureScale, murGauche);

        murGauche.mainTextureScale = new Vector2(v, murGauche.mainTextureScale.y);

        ConfigManager.modifierScene();
    }

    /// <summary>
    /// Same steps as modifierUVSolY, for murGauche's V.
    /// </summary>
    public void modifierUVMurGaucheY(string value)
    {
        float v = 0;
        if (!float.TryParse(value, out v))
        {
            return;
        }
        AjouterAction(Actions.TypeAction._Mapper, murGauche.mainTextureScale, murGauche);

        murGauche.mainTextureScale = new Vector2(murGauche.mainTextureScale.x, v);

        ConfigManager.modifierScene();
    }



    /// <summary>
    /// Same steps as modifierUVSol, for plafond, compared against lastUVPlafond.
    /// </summary>
    public void modifierUVPlafond()
    {
        if (lastUVPlafond != UVPlafond.value)
        {
            AjouterAction(Actions.TypeAction._Mapper, plafond.mainTextureScale, plafond);
            Vector2 v = new Vector2(UVPlafond.value, UVPlafond.value);
            plafond.mainTextureScale = v;
            lastUVPlafond = UVPlafond.value;
            infosPlafond.inputU.text = v.x.ToString();
            infosPlafond.inputV.text = v.y.ToString();
            ConfigManager.modifierScene();
        }
    }

    /// <summary>
    /// Same steps as modifierUVSol, for fond, compared against lastUVFond.
    /// </summary>
    public void modifierUVFond()
    {
        if (lastUVFond != UVFond.value)
        {
            AjouterAction(Actions.TypeAction._Mapper, fond.mainTextureScale, fond);
            Vector2 v = new Vector2(UVFond.value, UVFond.value);
            fond.mainTextureScale = v;
            lastUVFond = UVFond.value;
            infosFond.inputU.text = v.x.ToString();
            infosFond.inputV.text = v.y.ToString();
            ConfigManager.modifierScene();
        }
    }

    /// <summary>
    /// Slider handler for face, following the same steps as modifierUVSol and compared against
    /// lastUVFace.
    /// </summary>
    public void modifierUVDevant()
    {
        if (lastUVFace != UVFace.value)
        {
            AjouterAction(Actions.TypeAction._Mapper, face.mainTextureScale, face);
            Vector2 v = new Vector2(UVFace.value, UVFace.value);
            face.mainTextureScale = v;
            lastUVFace = UVFace.value;
            infosFace.inputU.text = v.x.ToString();
            infosFace.inputV.text = v.y.ToString();
            ConfigManager.modifierScene();
        }
    }

    /// <summary>
    /// Same steps as modifierUVSol, for murDroit, compared against lastUVDroit.
    /// </summary>
    public void modifierUVDroit()
    {
        if (lastUVDroit != UVDroit.value)
        {
            AjouterAction(Actions.TypeAction._Mapper, murDroit.mainTextureScale, murDroit);
            Vector2 v = new Vector2(UVDroit.value, UVDroit.value);
            murDroit.mainTextureScale = v;
            lastUVDroit = UVDroit.value;
            infosDroit.inputU.text = v.x.ToString();
            infosDroit.inputV.text = v.y.ToString();
            ConfigManager.modifierScene();
        }
    }

    /// <summary>
    /// Same steps as modifierUVSol, for murGauche, compared against lastUVGauche.
    /// </summary>
    public void modifierUVGauche()
    {
        if (lastUVGauche != UVGauche.value)
        {
            AjouterAction(Actions.TypeAction._Mapper, murGauche.mainTextureScale, murGauche);
            Vector2 v = new Vector2(UVGauche.value, UVGauche.value);
            murGauche.mainTextureScale = v;
            lastUVGauche = UVGauche.value;
            infosGauche.inputU.text = v.x.ToString();
            infosGauche.inputV.text = v.y.ToString();
            ConfigManager.modifierScene();
        }
    }


    
    /// <summary>
    /// Reads the surface index from the last character of g's name; a name ending in 3 selects
    /// murDroit in changeTexture. When that character is not a digit, int.TryParse sets indicePlan
    /// to 0, which is plafond. The name must not be empty, since Substring starts at Length - 1.
    /// The importer is then opened in texture mode.
    /// </summary>
    public void afficherImporter(GameObject g)
    {
        int.TryParse(g.name.Substring(g.name.Length - 1, 1), out indicePlan);
        Debug.Log(g.name);
        importer.typeImport = ImportGeneric.TypeImport._Texture;
        importer.gameObject.SetActive(true);
        importer.afficherImporter();
    }



	/// <summary>
	/// Opens the colour picker for surface indice, from 0 (plafond) to 5 (face). The matching panel
	/// is initialised with its material, and the material's current colour and the index are saved
	/// with bEnvironement set, so annulerColor can restore them. indice must be between 0 and 5:
	/// otherwise getMaterial returns null and reading its colour throws.
	/// </summary>
	public void afficherColorPicker(int indice)
    {
        HSVPicker hsvColorPicker = colorPicker.GetComponent<HSVPicker>();
		// Clears every listener left from an earlier use of the picker before the panel's init
		// runs.
		hsvColorPicker.onValueChanged.RemoveAllListeners();
        switch (indice)
        {
            case 0:
                infosPlafond.init(getMaterial(indice));
                break;
            case 1:
                infosSol.init(getMaterial(indice));
                break;
            case 2:
                infosGauche.init(getMaterial(indice));
                break;
            case 3:
                infosDroit.init(getMaterial(indice));
                break;
            case 4:
                infosFond.init(getMaterial(indice));
                break;
            case 5:
                infosFace.init(getMaterial(indice));
                break;
            default:
                break;
        }
        
        colorTmp = getMaterial(indice).color;
		indiceTmp = indice;
		bEnvironement = true;
		colorPicker.SetActive (true);
		hsvColorPicker.bEnvironement = true;
	}
    /// <summary>
    /// Maps the shared surface index to its material; any other index gives null.
    /// </summary>
    private Material getMaterial(int indice)
    {
        switch (indice)
        {
            case 0:
                return plafond;
            case 1:
                return sol;
            case 2:
                return murGauche;
            case 3:
                return murDroit;
            case 4:
                return fond;
            case 5:
                return face;
            default:
                return null;
        }
    }
    public void modifierMaterial()
    {
    }

    /// <summary>
    /// Builds an undo entry for a size change with gaoEnv as its object, the old scale in position
    /// and this component in comp, then passes it to ActionManager.Actionner. The other overloads
    /// follow the same shape for colour, tiling and texture, each putting the affected material in
    /// matTmp.
    /// </summary>
    public void AjouterAction(Actions.TypeAction typ, Vector3 valeur)
    {
        Actions a = new Actions();
        a.listeObjet.Add(gaoEnv);
        a.typeAction = typ;
        a.position = valeur;
        a.comp = this;

        ActionManager.Actionner(a);
    }
    public void AjouterAction(Actions.TypeAction typ, Color c, Material m)
    {
        Actions a = new Actions();
        a.listeObjet.Add(gaoEnv);
        a.typeAction = typ;
        a.couleur = c;
        a.matTmp = m;

        ActionManager.Actionner(a);
    }
    public void AjouterAction(Actions.TypeAction typ, Vector2 uv, Material m)
    {
        Actions a = new Actions();
        a.listeObjet.Add(gaoEnv);
        a.typeAction = typ;
        a.matTmp = m;
        a.uvTmp = uv;

        ActionManager.Actionner(a);
    }
    /// <summary>
    /// The as cast gives null when t is not a Texture2D, so such a texture is recorded as null,
    /// just like a surface that had no texture.
    /// </summary>
    public void AjouterAction(Actions.TypeAction typ, Texture t,Material m)
    {
        Actions a = new Actions();
        a.listeObjet.Add(gaoEnv);
        a.typeAction = typ;
        a.texture = t as Texture2D;
        a.matTmp = m;
        ActionManager.Actionner(a);
    }
    /// <summary>
    /// Restores the colour saved by afficherColorPicker, with its shader and swatch as a pick sets
    /// them, only while bEnvironement is set, then clears the flag so a second cancel, or a cancel
    /// after another object's picker, leaves the surfaces alone.
    /// </summary>
    public void annulerColor()
    {
        if (bEnvironement)
        {
            ModifierCouleur(getMaterial(indiceTmp), colorTmp);
            // The array follows the same order as getMaterial, so indiceTmp picks the matching
            // panel. Its swatch gets colorTmp with that colour's own alpha, rather than an alpha
            // forced to 1 as in reinitEnv.
            new[] { infosPlafond, infosSol, infosGauche, infosDroit, infosFond, infosFace }[indiceTmp].couleur.GetComponent<Image>().color = colorTmp;
        }
        bEnvironement = false;
    }

    /// <summary>
    /// The grid reports whether it is now shown, and the button background follows that result.
    /// </summary>
    public void AfficherGrille()
    {
        bool afficher = grille.afficherGrille(interieurEnv);
        imFondBoutonGrille.SetActive(afficher);
    }
    /// <summary>
    /// Hides the grid for the current environment type and always clears the button background.
    /// </summary>
    public void CacherGrille()
    {
        grille.cacherGrille(interieurEnv);
        imFondBoutonGrille.SetActive(false);
    }

    /// <summary>
    /// Sizes the grid from dimension, in its interior or exterior form, so callers must set
    /// dimension first.
    /// </summary>
    public void ModifierSizeGrille()
    {
        if (interieurEnv)
        {
            grille.ModifierSizeGrille(dimension);
        }
        else
        {
            grille.ModifierSizeGrilleExt(dimension);
        }
    }
    public void RotationGrille(int ax)
    {
    }

    /// <summary>
    /// Precision is applied before the UV size is recomputed from dimension.
    /// </summary>
    public void ModifierPrecisionGrille(float precision)
    {
        grille.modifierPrecision(precision);
        grille.modifierSizeUV(dimension);
    }

    /// <summary>
    /// Passes ConvertisseurManager.Convert(10) to the grid as its new unit.
    /// </summary>
    public void ModifierUnitee()
    {
        grille.changeUnite(ConvertisseurManager.Convert(10));
    }
}
