/*
 * Drives a light cookie. Init builds a material from a shader chosen by fixture type, renders a
 * source texture through it into a 256×256 render texture, and sets that as the cookie of one or
 * two lights. The setters for gobos, wheel speeds, iris, shake, prism and per-beam colors change
 * material properties or the Gobos2 texture and raise necessiteRefresh. LateUpdate then blits once
 * for that frame. Multibeam fixtures use a generated grid of blurred spots as the source and a
 * small per-beam color texture as the second gobo.
 */
using UnityEngine;

public class effect : MonoBehaviour {

    public enum TypeLight
    {
        _Spot,
        _Wash,
        _Multibeam
    }

    // Use this for initialization
    void Start () {
    }


    public Texture2D texture;
    public Texture2D Gobos2;

     public RenderTexture rt;
    public Light mLight;

    public Material mat;
    /// <summary>
    /// Set by the setters and cleared by Refresh, so any number of changes in one frame cost a
    /// single blit.
    /// </summary>
    bool necessiteRefresh;
    public bool initOk;
    public Texture2D tex;

    public Light mLight2;
    public int posX = 256, posY = 256;
    public float iris = 1.0f;
     public float dimmer = 1.0f;
    public int nbLightX = 6;
    public int nbLightY = 6;
    float lastval = -1f;
    

    /// <summary>
    /// nbX and nbY give the beam grid used by multibeam fixtures; l2, if given, receives the same
    /// cookie.
    /// </summary>
    public void Init(Light l, Projecteur.TypeProjecteur type, int nbX = 1, int nbY = 1, Light l2 = null)
    {
        mLight = l;
        mLight2 = l2;
        nbLightX = nbX;
        nbLightY = nbY;
        
        switch (type)
        {
            case Projecteur.TypeProjecteur._Beam:
                mat = new Material(ConfigManager.shaderForFullRenduSt);
                mat.DisableKeyword("ROUE1_ROTATE");
                mat.DisableKeyword("ROUE2_ROTATE");
                mat.DisableKeyword("PRISME_ON");
                break;
            case Projecteur.TypeProjecteur._Wash:
                mat = new Material(ConfigManager.shaderForFullRenduSt);
                mat.DisableKeyword("ROUE1_ROTATE");
                mat.DisableKeyword("ROUE2_ROTATE");
                mat.DisableKeyword("PRISME_ON");
                break;
            // texture first takes the shared wash texture and is then replaced by the generated
            // grid. Gobos2 holds one texel per beam and uses point filtering, so neighbouring
            // beams' colors do not blend.
            case Projecteur.TypeProjecteur._MultiBeam:
                    texture = TextureManager.washTex;
                    texture.wrapMode = TextureWrapMode.Repeat;
                MultibeamLyre prefabLyre = gameObject.GetComponent<MultibeamLyre>();
                mat = new Material(ConfigManager.shaderForMultiBeamSt);
                Gobos2 = new Texture2D(nbLightX, nbLightY);
                Gobos2.filterMode = FilterMode.Point;
                    genererTexMultiBeam(nbLightX, nbLightY);
                    mat.SetTexture("_MainTex", texture);
                    mat.SetTexture("_MainTex2", Gobos2);
                    if (prefabLyre && prefabLyre.Quad)
                {
                    prefabLyre.Quad.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", Gobos2);
                }
                    break;
            default:
                mat = new Material(ConfigManager.shaderForFullRenduSt);
                break;
        }
        // For other fixture types, texture is whatever was assigned beforehand, and it serves as
        // the blit source.
        rt = new RenderTexture(256, 256, 0);
        rt.anisoLevel = 0;
        rt.name = "RT_" + gameObject.name;
        rt.Create();
        // Puts the prism back to a single beam before the first render, which also turns PRISME_ON
        // off.
        ModifierPrisme(1, 1, Vector4.zero, Vector4.zero, Vector4.zero);
        RenderTexture.active = rt;
        Graphics.Blit(texture, rt, mat);
        mLight.cookie = rt;
        if(mLight2)
        {
            mLight2.cookie = rt;
        }
        initOk = true;
    }

    /// <summary>
    /// Builds a square black texture 64×max(nbX,nbY) pixels wide and stamps the blurred spot into
    /// an nbX×nbY grid, centred on the shorter axis. TextureManager.flouTex's pixels fill each
    /// 64×64 block.
    /// </summary>
    void genererTexMultiBeam(int nbX,int nbY)
    {
        int dim = 64;
        int maxi = Mathf.Max(nbX, nbY);
        int mini = Mathf.Min(nbX, nbY);
        int fullDim = dim * maxi;
        texture = new Texture2D(fullDim, fullDim);
        texture.wrapMode = TextureWrapMode.Clamp;
        for (int i = 0; i < fullDim; i++)
        {
            for (int j = 0; j < fullDim; j++)
            {
                texture.SetPixel(i, j, Color.black);
            }
        }
        int posXInit = 0;
        int posYInit = 0;
        if(nbX<maxi)
        {
            // For nbX 6 and nbY 3 the texture is 384×384, posYInit is 64*(6-3)/2 = 96, and the
            // rows start at y 96, 160 and 224.
            posXInit = dim * (maxi - mini) / 2;
        }
        if(nbY<maxi)
        {
            posYInit = dim * (maxi - mini) / 2;
        }
        int posX = posXInit;
        for (int i = 0; i < nbY; i++)
        {
            for(int j=0;j< nbX;j++)
            {
                texture.SetPixels(posX, posYInit, dim, dim, TextureManager.flouTex.GetPixels());
                posX += dim;
            }
            posYInit += dim;
            posX = posXInit;
        }
        
        // Nothing set above reaches the GPU until Apply uploads it.
        texture.Apply();
    }

    #region GakelGobos

    /// <summary>
    /// Index 0 replaces the first gobo and index 1 the second; other indices do nothing.
    /// </summary>
    public void ModifierGobos(int index, Texture2D tex)
    {
        if (index == 0)
        {
            ModifierGobos1(tex);
        }
        if (index == 1)
        {
            ModifierGobos2(tex);
        }
    }

    public void ModifierGobos1(Texture2D tex)
    {
        mat.SetTexture("_MainTex", tex);
        necessiteRefresh = true;
    }
    public void ModifierGobos2(Texture2D tex)
    {
        mat.SetTexture("_MainTex2", tex);
        necessiteRefresh = true;
    }
    #endregion


    /// <summary>
    /// Index 0 writes the x and index 1 the y of _RotationGoboSpeed; the other component is read
    /// back and kept.
    /// </summary>
    public void RotationRoue(int index, float val)
    {
        if (index == 0)
        {
            RotationRoue1(val);
        }
        if (index == 1)
        {
            RotationRoue2(val);
        }
    }

    public void RotationRoue1(float val)
    {
        Vector4 vitesseRoues = mat.GetVector("_RotationGoboSpeed");
        vitesseRoues.x = val;
        mat.SetVector("_RotationGoboSpeed", vitesseRoues);
        necessiteRefresh = true;
    }

    public void RotationRoue2(float val)
    {
        Vector4 vitesseRoues = mat.GetVector("_RotationGoboSpeed");
        vitesseRoues.y = val;
        mat.SetVector("_RotationGoboSpeed", vitesseRoues);
        necessiteRefresh = true;
    }

    /// <summary>
    /// Takes its value from the public iris field, so iris must be set before the call.
    /// </summary>
    public void ModifierIris()
    {
        mat.SetFloat("_Iris", iris);
        necessiteRefresh = true;
    }

    /// <summary>
    /// Index 0 sets _Shake and index 1 sets _Shake2; other indices do nothing.
    /// </summary>
    public  void Shake(int index,float val)
    {
        if (index == 0)
        {
            Shake1(val);
        }
        if (index == 1)
        {
            Shake2(val);
        }
    }
    public void Shake1(float val)
    {
        mat.SetFloat("_Shake", val);
        necessiteRefresh = true;
    }

    public void Shake2(float val)
    {
        mat.SetFloat("_Shake2", val);
        necessiteRefresh = true;
    }

    /// <summary>
    /// An nbL of 1 means a single beam and turns PRISME_ON off; any other value turns it on. nbL
    /// and coefUV are stored in x and y of _PrismeInfos.
    /// </summary>
    public void ModifierPrisme(int nbL, int coefUV, Vector4 param1, Vector4 param2, Vector4 param3)
    {
        if(mat == null)
        {
            Debug.Log("mat est null");
        }
        if (nbL==1)
        {
            if (mat.IsKeywordEnabled("PRISME_ON"))
            {
                mat.DisableKeyword("PRISME_ON");
            }
        }
        else
        {
            if (!mat.IsKeywordEnabled("PRISME_ON"))
            {
                mat.EnableKeyword("PRISME_ON");
            }
        }
        Vector4 prismeInfos = Vector4.zero;
        prismeInfos.x = nbL;
        prismeInfos.y = coefUV;
        mat.SetVector("_PrismeInfos", prismeInfos);
        mat.SetVector("_Prisme", param1);
        mat.SetVector("_Prisme2", param2);
        mat.SetVector("_Prisme3", param3);
        necessiteRefresh = true;
    }

    /// <summary>
    /// Re-renders the source through the material into rt. The lights keep referring to rt, so they
    /// show the new image without being reassigned.
    /// </summary>
    void Refresh()
    {
        RenderTexture.active = rt;
        Graphics.Blit(texture, rt, mat);
        necessiteRefresh = false;
    }

    void LateUpdate()
    {
        if (necessiteRefresh)
            Refresh();
    }

    void OnDestroy()
    {
        // The render texture and the material are this fixture's own.
        Destroy(rt);
        Destroy(mat);
    }
    void RGBaleatoire()
    {
        // Begins after one second, then repaints one random beam every 0.1 s.
        InvokeRepeating("modifierRGB", 1, 0.1f);
    }

     void modifierRGB()
    {
        // The texel index is row-major: with 6 columns, index 13 gives column 1, row 2.
        int indice = Random.Range(0, nbLightX * nbLightY);
        Color colorAleatoire = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
        int posX = indice % nbLightX;
        int posY = indice / nbLightX;
        
        Gobos2.SetPixel(posX, posY, colorAleatoire);
        Gobos2.Apply();
        necessiteRefresh = true;
    }

    public void modifierCouleur(int index, Color c)
    {
        // Guards the modulo and division below against a zero column count.
        if(nbLightX == 0)
        {
            return;
        }
        // Counts backwards from the last texel. With 6 columns and 3 rows, index 0 gives (5,2) and
        // index 7 gives (4,1).
        int posX = ((nbLightX - 1) - index % nbLightX);
        int posY =   (nbLightY - 1) - index / nbLightX;
        Gobos2.SetPixel(posX, posY, c);
        Gobos2.Apply();
        necessiteRefresh = true;
    }

    /// <summary>
    /// True when the two values differ by less than epsilon; 1.0 and 1.05 count as close with
    /// epsilon 0.1.
    /// </summary>
    bool estProche(float val1, float val2, float epsilon)
    {
        return Mathf.Abs(val1 - val2) < epsilon;
    }
}
