/*
 * Builds the geometry of a multi-lamp head or LED bar at runtime. Init picks a spot size and moves
 * the object to the origin with identity rotation. It then lays out copies of spot in a grid (or
 * in a single row for bars) and places the frame and arm pieces around them. Next it merges those
 * pieces into single meshes on gaoTete and gaobras through fusionner, which destroys the source
 * objects. Finally it restores the pose, pushes the output diameter to Projecteur and has
 * GizmoSelect reload its default materials. The matrix and bar layouts set Fussionner, so later
 * Init calls return at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultibeamLyre : MonoBehaviour
{
    /// <summary>
    /// The values match the integer taille passed to Init. _Defaut matches no case in Init's
    /// switch, which leaves the pitch and scales unchanged.
    /// </summary>
    public enum SizeSpot
    {
        _Petit = 0,
        _Moyen = 1,
        _Grand = 2,
        _Defaut = 3,
    }

    public enum TypeProj
    {
        _Barre = 0,
        _Matrix = 1,
        _Other = 2
    }

    public SizeSpot size = SizeSpot._Grand;
    public TypeProj type = TypeProj._Matrix;
    /// <summary>
    /// Grid dimensions set by Init. Bars use only nbColonne for their lamp count, but nbLigne still
    /// feeds the Quad and collider sizing.
    /// </summary>
    public int nbColonne;
    public int nbLigne;
    public GameObject centreBras;
    public GameObject coudeBrasGauche;
    public GameObject coudeBrasDroit;
    public GameObject AvantBrasGauche;
    public GameObject AvantBrasDroit;
    public GameObject boutBrasGauche;
    public GameObject boutBrasDroit;
    public GameObject basTete;
    public GameObject hautTete;
    public GameObject gaucheTete;
    public GameObject droiteTete;
    public GameObject basGaucheTete;
    public GameObject basDroiteTete;
    public GameObject hautGaucheTete;
    public GameObject hautDroiteTete;
    public GameObject spot;
    public GameObject lentille;
    public GameObject pivotTete;
    /// <summary>
    /// Distance between adjacent spot centres in local units, set by Init from size. For example,
    /// _Grand gives 0.1 by 0.09.
    /// </summary>
    public float sizeSpotX;
    public float sizeSpotY;
    public GameObject gaoTete;
    public GameObject gaoLentille;
    /// <summary>
    /// Holds the original spot at index 0, then its clones in row-major order. Merging destroys
    /// these objects, so the entries only make sense before fusion.
    /// </summary>
    public List<GameObject> listeSpot;
    public List<GameObject> listeLentille;
    public GameObject gaobras;
    public Material mat;
    public Texture2D texForLight;
    public GameObject Quad;
    public Material matQuad;
    private Vector3 posDepart;
    /// <summary>
    /// Set by InitMatrixLyre and InitBarreLed. Once it is true, Init returns immediately, since the
    /// pieces it would rearrange have been merged away.
    /// </summary>
    public bool Fussionner = false;
    public Projecteur proj;
    public BoxCollider coll;

    public GizmoSelect selectGizmo;

    public void Awake()
    {
        if(proj == null)
        {
            proj = GetComponent<Projecteur>();
        }

        if (coll == null)
        {
            coll = GetComponent<BoxCollider>();
        }

        if (selectGizmo == null)
        {
            selectGizmo = GetComponent<GizmoSelect>();
        }
    }

    void calculerDiametre()
    {
        // The diameter is the larger side of the lamp grid. For example, 4 columns × 0.1 = 0.4
        // against 3 rows × 0.09 = 0.27 gives 0.4; then proj.DeplacerSource is called.
        proj.diametreSortie = Mathf.Max(nbColonne * sizeSpotX,nbLigne*sizeSpotY);
        proj.DeplacerSource();
    }
    
    //Initialise les Materials car le ShareMaterial est utilisé pour les Proj Multibeams
    public void InitMaterial()
    {
        // Empties GizmoSelect's stored default colours and materials before initmaterial runs,
        // after merging has replaced the renderers.
        selectGizmo.couleurParDefaut.Clear();
        selectGizmo.matParDefaut.Clear();
        selectGizmo.initmaterial();
    }


    /// <summary>
    /// Returns the horizontal pitch for a size index, matching sizeSpotX in Init. Any index other
    /// than 0 or 1 gives 0.1.
    /// </summary>
    public float getSpotSize(int dim)
    {
        switch(dim)
        {
            case 0:
                return 0.06f;
                
            case 1:
                return 0.08f;
               
            case 2:
                return 0.1f;
                
            default:
                return 0.1f;
                
        }
    }


    public void Init(int nbx, int nby,int taille)
    {
        if (Fussionner)
        {
            return;
        }
        // Layout happens at the origin with identity rotation because fusionner bakes each piece's
        // localToWorldMatrix into the merged mesh. Building in place would also bake the object's
        // own position and rotation into the vertices.
        posDepart = gameObject.transform.position;
        Quaternion quatDepart = gameObject.transform.rotation;
        gameObject.transform.position = Vector3.zero;
        gameObject.transform.rotation = Quaternion.identity;



        // The int is cast straight to SizeSpot. A value of 3, or any out-of-range value, hits no
        // case below.
        size = (SizeSpot)taille;
        nbColonne = nbx;
        nbLigne = nby;
        
        switch(size)
        {
            // Each size sets the pitch, with Y at 90% of X, and scales spot and lentille in X and
            // Y before the clones are made from spot.
            case SizeSpot._Petit:
                sizeSpotX = 0.06f;
                sizeSpotY = 0.054f;
                if (spot != null)
                {
                    spot.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                }
                if (lentille)
                {
                    lentille.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                }
                break;
            case SizeSpot._Moyen:
                sizeSpotX = 0.08f;
                sizeSpotY = 0.072f;
                if (spot != null)
                {
                    spot.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                }
                if (lentille)
                {
                    lentille.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                }
                break;
            case SizeSpot._Grand:
                sizeSpotX = 0.1f;
                sizeSpotY = 0.09f;
                if (spot != null)
                {
                    spot.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                if (lentille)
                {
                    lentille.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                break;
        }

        
        if(type == TypeProj._Matrix)
        {
            InitMatrixLyre();
        }
        else if(type == TypeProj._Barre)
        {
            InitBarreLed();
        }
        else if(type == TypeProj._Other)
        {
            InitOther();
        }

        // Runs after the layout so that the diameter uses the new grid. The saved pose is restored
        // only afterwards.
        calculerDiametre();
        gameObject.transform.position = posDepart;
        gameObject.transform.rotation = quatDepart;

        InitMaterial();
    }

    public void InitOther()
    {
        // Other types only move the single spot forward along local Z by 0.038 per column. For
        // example, nbColonne 5 puts it at z 0.19.
        spot.transform.localPosition = new Vector3(0, 0, nbColonne * 0.038f);
    }

    // Pour les multibeams en matrice
    public void InitMatrixLyre()
    {
        // The existing spot fills index 0, and nbSpot-1 clones named spot_1 onward are parented to
        // gaoTete.
        int nbSpot = nbColonne * nbLigne;
        Fussionner = true;
        listeSpot = new List<GameObject>(nbSpot);
        listeSpot.Add(spot);

        for (int i = 1; i < nbSpot; i++)
        {
            GameObject newSpot = GameObject.Instantiate(spot);
            newSpot.name = "spot_" + i;
            newSpot.transform.SetParent(gaoTete.transform);
            listeSpot.Add(newSpot);
        }


        // Starts at the top-left lamp centre so that the grid is centred on the origin. For
        // example, 3 columns × 2 rows at 0.1/0.09 gives gauche -0.1 and haut 0.045, so x runs
        // -0.1, 0, 0.1 and y runs 0.045, then -0.045.
        float gauche = -1f * ((nbColonne - 1) / 2.0f) * sizeSpotX;
        float haut = ((nbLigne - 1) / 2.0f) * sizeSpotY;
        Vector3 position = new Vector3(gauche, haut, 0);
        Vector3 ajout = Vector3.zero;

        for (int i = 0; i < nbLigne; i++)
        {
            for (int j = 0; j < nbColonne; j++)
            {
                listeSpot[i * nbColonne + j].transform.localPosition = position + ajout;
                ajout.x += sizeSpotX;

            }
            ajout.y -= sizeSpotY;
            ajout.x = 0f;
        }

        // Recomputed without the -1 to reach the outer edges of the grid; for 3 columns at 0.1,
        // gauche is -0.15. Because gauche is negative, gaucheTete lands at +x and droiteTete at
        // -x.
        gauche = -1f * ((nbColonne) / 2.0f) * sizeSpotX;
        haut = ((nbLigne) / 2.0f) * sizeSpotY;

        basTete.transform.localPosition = new Vector3(0, -haut, 0);
        hautTete.transform.localPosition = new Vector3(0, haut, 0);
        gaucheTete.transform.localPosition = new Vector3(-gauche, 0, 0);
        droiteTete.transform.localPosition = new Vector3(gauche, 0, 0);
        // The frame bars stretch by the lamp count times the spot's scale, so the edge lengths
        // follow both the grid size and the spot size.
        basTete.transform.localScale = new Vector3(nbColonne * spot.transform.localScale.x, 1, 1);
        hautTete.transform.localScale = new Vector3(nbColonne * spot.transform.localScale.x, 1, 1);
        gaucheTete.transform.localScale = new Vector3(1, nbLigne * spot.transform.localScale.y, 1);
        droiteTete.transform.localScale = new Vector3(1, nbLigne * spot.transform.localScale.y, 1);
        basGaucheTete.transform.localPosition = new Vector3(-gauche, -haut, 0);
        basDroiteTete.transform.localPosition = new Vector3(gauche, -haut, 0);
        hautGaucheTete.transform.localPosition = new Vector3(-gauche, haut, 0);
        hautDroiteTete.transform.localPosition = new Vector3(gauche, haut, 0);

        centreBras.transform.localScale = new Vector3(nbColonne * spot.transform.localScale.x, 1, 1);
        centreBras.transform.localPosition = new Vector3(0f, 0.16f, 0f);
        // The fore-arm scale grows at 92% of the row height. For example, 3 rows at scale 0.8
        // gives 1 + (2.4 - 1) × 0.92 = 2.288.
        float localScale = 1.0f + ((nbLigne * spot.transform.localScale.y) - 1.0f) * 0.92f;
        AvantBrasGauche.transform.localScale = new Vector3(1f, localScale, 1f);
        AvantBrasDroit.transform.localScale = new Vector3(1f, localScale, 1f);


        // For example, 3 rows at scale 1 gives 0.5 × 0.10054 × 2 / 2 + 0.17 = 0.22027. Two-column
        // grids drop the 0.017 delta below, and two-row grids add 0.03 to the height.
        float posy = 0.5f * 0.10054f * (nbLigne - 1) * spot.transform.localScale.y / 2.0f + 0.17f;
        float delta = 0.017f;// 34mm / 2
        if (nbColonne == 2)
        {
            delta = 0.0f;
        }

        if (nbLigne == 2)
        {
            posy += 0.03f;
        }
        
        // The arms sit half a pitch beyond the outer lamp centres, plus delta. For example, 3
        // columns at 0.1 gives 2 × 0.1 + 0.017 = 0.217.
        float posx = (nbColonne + 1f) / 2f * sizeSpotX + delta; //1 barrette plus demi lampe 
        AvantBrasGauche.transform.localPosition = new Vector3(-posx, posy, 0f);
        AvantBrasDroit.transform.localPosition = new Vector3(posx, posy, 0f);
        // The boutBras pieces take the opposite x sign from the AvantBras on the same side. Their
        // height matches the forward offset given to gaoTete after the head merge.
        boutBrasGauche.transform.localPosition = new Vector3((posx), (nbLigne + 1f) / 2f * sizeSpotY + 0.16f, 0f);
        boutBrasDroit.transform.localPosition = new Vector3((-posx), (nbLigne + 1f) / 2f * sizeSpotY + 0.16f, 0f);
        coudeBrasGauche.transform.localPosition = new Vector3(posx, 0.16f, 0);
        coudeBrasDroit.transform.localPosition = new Vector3(-posx, 0.16f, 0);

        // Fusion
        fusionTete();
        // Once the head is merged, the whole merged head is pushed forward by half the grid height
        // plus half a pitch and 0.16. If pivotTete exists, it is set to a world rotation of -90°
        // about X.
        gaoTete.transform.localPosition = new Vector3(0, 0, ((nbLigne + 1f) / 2f) * sizeSpotY + 0.16f);
        if(pivotTete)
            pivotTete.transform.rotation = Quaternion.Euler(-90f, 0, 0);
        fusionBras();

        if (Quad)
        {
            Quad.transform.localScale = new Vector3(sizeSpotX * nbColonne, sizeSpotY * nbLigne, 1f);
        }

        // Adds one pitch per extra column and per extra row to the collider's existing size. For
        // example, 3×2 at 0.1/0.09 adds (0.2, 0.09, 0).
        coll.size += new Vector3(sizeSpotX * (nbColonne-1), sizeSpotY *(nbLigne-1), 0);
    }

    // Pour les barres leds
    public void InitBarreLed()
    {
        // Bars place nbColonne lamps in one row. The source spot's second material receives
        // texForLight before the clones are made, so the renderer needs at least two materials.
        Fussionner = true;
        listeSpot = new List<GameObject>(nbColonne);
        listeSpot.Add(spot);

        if (spot != null)
        {
            spot.GetComponent<Renderer>().materials[1].SetTexture("_MainTex", texForLight);
            for (int i = 1; i < nbColonne; i++)
            {
                GameObject newSpot = GameObject.Instantiate(spot);
                newSpot.name = "spot_" + i;
                newSpot.transform.SetParent(gaoTete.transform);
                listeSpot.Add(newSpot);
            }
        }

        // The lamp spacing is 1.23 times the pitch. For example, _Grand gives 0.123, and 4 lamps
        // start at -1.5 × 0.123 = -0.1845.
        float marge = this.sizeSpotX * 1.23f;

        float gauche = -1f * ((nbColonne - 1) / 2.0f) * marge;
        Vector3 position = new Vector3(gauche, 0, 0);
        Vector3 ajout = Vector3.zero;

        for (int i = 0; i < nbColonne; i++)
        {
            if (listeSpot.Count > i && listeSpot[i] != null)
            {
                listeSpot[i].transform.localPosition = position + ajout;
                ajout.x += marge;
            }
        }


        if (centreBras == null)
        {
            Debug.Log(" centre bras est null dans initbarreled");
        }

        // centreBras widens by 0.8 per extra lamp, so 4 lamps give a scale of 3.4. The elbows
        // below sit at the outer lamp centres.
        centreBras.transform.localScale = new Vector3(1f + ((nbColonne - 1) * 0.8f), 1, 1);

        coudeBrasGauche.transform.localPosition = new Vector3((nbColonne - 1f) / 2f * marge, 0, 0);
        coudeBrasDroit.transform.localPosition = new Vector3(-((nbColonne - 1f) / 2f) * marge, 0, 0);
        gaucheTete.transform.localPosition = new Vector3(-gauche, 0, 0);
        droiteTete.transform.localPosition = new Vector3(gauche, 0, 0);

        float x = 0f;
        // Splits texForLight across the lamps: each lamp's second material shows a 1/n horizontal
        // slice, offset by its index. With 4 lamps, the slices start at u 0, 0.25, 0.5 and 0.75.
        float dim = 1.0f / listeSpot.Count;

        for (int i = 0; i < listeSpot.Count; i++)
        {
            Material matLampe = listeSpot[i].GetComponent<Renderer>().materials[1];
            matLampe.mainTextureOffset = new Vector2(x, 0.0f);
            matLampe.mainTextureScale = new Vector2(dim, 1.0f);
            x += dim;
        }

        // Fusion
        MeshFilter[] meshFiltersBras = new MeshFilter[3];

        meshFiltersBras[0] = centreBras.GetComponent<MeshFilter>();
        meshFiltersBras[1] = coudeBrasGauche.GetComponent<MeshFilter>();
        meshFiltersBras[2] = coudeBrasDroit.GetComponent<MeshFilter>();

        // fusionner destroys the three arm source objects here.
        fusionner(gaobras, meshFiltersBras);

        MeshRenderer render = gaobras.AddComponent<MeshRenderer>();
        // The arm renderer gets its own copy of mat, while the head renderer below uses mat
        // itself.
        render.materials = new Material[] { new Material(mat) };
        render.materials[0].shader = mat.shader;
        render.materials[0].CopyPropertiesFromMaterial(mat);

        render.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        render.receiveShadows = false;

        // The bar head merges only the two side pieces plus the lamps, not the eight frame pieces
        // of the matrix head.
        MeshFilter[] meshFilters = new MeshFilter[2 + listeSpot.Count];
        meshFilters[0] = gaucheTete.GetComponent<MeshFilter>();
        meshFilters[1] = droiteTete.GetComponent<MeshFilter>();

        for (int i = 0; i < listeSpot.Count; i++)
        {
            meshFilters[2 + i] = listeSpot[i].GetComponent<MeshFilter>();
        }
        fusionner(gaoTete, meshFilters);

        render = gaoTete.AddComponent<MeshRenderer>();
        render.material = mat;
        render.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        render.receiveShadows = false;
        
        if (Quad)
        {
            // The width uses the lamp spacing marge rather than the pitch.
            Quad.transform.localScale = new Vector3(marge * nbColonne, sizeSpotY * nbLigne, 1f);
        }

        coll.size += new Vector3(marge * (nbColonne-1), sizeSpotY * (nbLigne-1), 0);
    }

    /// <summary>
    /// Combines each filter's shared mesh, transformed by its localToWorldMatrix, into one new mesh
    /// on objet, so the vertices carry world placement while objet keeps its own transform.
    /// CombineMeshes merges everything into one submesh by default, so a single material covers all
    /// the pieces. Each source object is deactivated at once and then destroyed. A null entry in
    /// filters throws.
    /// </summary>
    public void fusionner(GameObject objet, MeshFilter[] filters)
    {

        CombineInstance[] combine = new CombineInstance[filters.Length];
        for (int i = 0; i < filters.Length; i++)
        {
            combine[i].mesh = filters[i].sharedMesh;
            combine[i].transform = filters[i].transform.localToWorldMatrix;
            filters[i].gameObject.SetActive(false);
            Destroy(filters[i].gameObject);
        }

        MeshFilter filtre = objet.AddComponent<MeshFilter>();
        filtre.mesh = new Mesh();
        filtre.mesh.CombineMeshes(combine);
        filtre.mesh.Optimize();
        filtre.mesh.RecalculateNormals();
        objet.SetActive(true);
    }

    public void fusionBras()
    {
        // The seven arm pieces must all still exist here; they are destroyed by fusionner and
        // replaced by a renderer with a copy of mat and shadows off.
        MeshFilter[] meshfilters = new MeshFilter[7];
        meshfilters[0] = centreBras.GetComponent<MeshFilter>();
        meshfilters[1] = coudeBrasGauche.GetComponent<MeshFilter>();
        meshfilters[2] = coudeBrasDroit.GetComponent<MeshFilter>();
        meshfilters[3] = AvantBrasGauche.GetComponent<MeshFilter>();
        meshfilters[4] = AvantBrasDroit.GetComponent<MeshFilter>();
        meshfilters[5] = boutBrasGauche.GetComponent<MeshFilter>();
        meshfilters[6] = boutBrasDroit.GetComponent<MeshFilter>();
        fusionner(gaobras, meshfilters);

        MeshRenderer render = gaobras.AddComponent<MeshRenderer>();

        render.materials = new Material[] { new Material(mat) };
        render.materials[0].shader = mat.shader;
        render.materials[0].CopyPropertiesFromMaterial(mat);

        render.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        render.receiveShadows = false;
    }

    public void fusionTete()
    {
        // Takes the eight frame pieces and then every lamp, so listeSpot must already be fully
        // built.
        MeshFilter[] meshFilters = new MeshFilter[8 + listeSpot.Count];
        meshFilters[0] = basTete.GetComponent<MeshFilter>();
        meshFilters[1] = hautTete.GetComponent<MeshFilter>();
        meshFilters[2] = gaucheTete.GetComponent<MeshFilter>();
        meshFilters[3] = droiteTete.GetComponent<MeshFilter>();
        meshFilters[4] = basGaucheTete.GetComponent<MeshFilter>();
        meshFilters[5] = basDroiteTete.GetComponent<MeshFilter>();
        meshFilters[6] = hautGaucheTete.GetComponent<MeshFilter>();
        meshFilters[7] = hautDroiteTete.GetComponent<MeshFilter>();

        for (int i = 0; i < listeSpot.Count; i++)
        {
            meshFilters[8 + i] = listeSpot[i].GetComponent<MeshFilter>();
        }
        fusionner(gaoTete, meshFilters);


        MeshRenderer render = gaoTete.AddComponent<MeshRenderer>();

        render.materials = new Material[] { new Material(mat) };
        
        render.materials[0].shader = mat.shader;
        render.materials[0].CopyPropertiesFromMaterial(mat);

        render.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        render.receiveShadows = false;

    }

    public void fusionLentille()
    {
        // Merges listeLentille into gaoLentille with a copy of mat. Unlike the other merges, it
        // does not reassign the shader or change the shadow settings.
        MeshFilter[] meshFilters = new MeshFilter[listeLentille.Count];
        for (int i = 0; i < listeLentille.Count; i++)
        {
            meshFilters[i] = listeLentille[i].GetComponent<MeshFilter>();
        }
        fusionner(gaoLentille, meshFilters);

        MeshRenderer render = gaoLentille.AddComponent<MeshRenderer>();
        render.materials = new Material[] { new Material(mat) };
        render.materials[0].CopyPropertiesFromMaterial(mat);
    }
}
