/*
 * Draws a laser light's cookie. A material built from mShader combines two textures and two
 * colours, and Graphics.Blit renders it into a 128x128 render texture that is set as the light's
 * cookie. Zoom and the X/Y transformations change _Param and re-blit. The texture and colour
 * setters change the material without a blit, so the cookie keeps its old pixels until the next
 * blit. A paused, endlessly looping DOTween sequence, started from the context menu, feeds a
 * tweened value into transformationY.
 */
using UnityEngine;
using DG.Tweening;

public class LaserRendererHD : MonoBehaviour
{
    public Light mLight;
    Material mat;
	RenderTexture textureDyn;
    public Shader mShader;
    [SerializeField] Texture2D image1;
    [SerializeField] Texture2D image2;
    [SerializeField] Color color1;
    [SerializeField] Color color2;
    [SerializeField] Vector4 RotationXY;
    bool necessiteRefresh;

    public Tween tween1;
    public Tween tween2;

    #region debug
    Sequence mySequence;
    public float val = 1;
    #endregion

    void Start()
    {
        // Create a render texture
        textureDyn = new RenderTexture(128, 128, 0);

        mat = new Material(mShader);

        mat.SetTexture("_MainTex", image1);
        mat.SetTexture("_MainTex2", image2);

        mat.SetColor("_Color", color1);
        mat.SetColor("_Color2", color2);

        textureDyn.anisoLevel = 0;
        textureDyn.name = "RT_" + gameObject.name;

        textureDyn.Create();
        RenderTexture.active = textureDyn;
        Graphics.Blit(image1, textureDyn, mat);

        mLight.cookie = textureDyn;

		#region debug
		float myFloatValue = 1f;
		mySequence = DOTween.Sequence();
		mySequence.Append(tween1 = DOTween.To(()=> myFloatValue, x=> myFloatValue = x, 10, 5).SetEase(Ease.InExpo).OnComplete(()=>myFloatValue = -10)).Append(tween2 = DOTween.To(()=> myFloatValue, x=> myFloatValue = x, -1, 5).SetEase(Ease.OutExpo).OnComplete(()=>myFloatValue = 1));
		mySequence.SetLoops(-1,LoopType.Yoyo);
		mySequence.Pause();

		mySequence.OnUpdate(()=> {transformationContinuY(myFloatValue);});
		#endregion
	}
    /// <summary>
    /// Re-renders the cookie from the current material. A material change only becomes visible
    /// after this blit.
    /// </summary>
    void Refresh()
    {
        Graphics.Blit(image1, textureDyn, mat);
    }

    void OnDestroy()
    {
        // The render texture and the material are this object's own.
        Destroy(textureDyn);
        Destroy(mat);
    }

    public void ChargerLogo(Texture2D tex)
    {
        mat.SetTexture("_MainTex", tex);
        mat.SetTexture("_MainTex2", tex);
    }

    public void ChangeColor(Color c)
    {
        mat.SetColor("_Color", c);
        mat.SetColor("_Color2", c);
    }

    public void ChangeColor1(Color c)
    {
        mat.SetColor("_Color", c);
    }

    public void ChangeColor2(Color c)
    {
        mat.SetColor("_Color2", c);
    }

    /// <summary>
    /// Builds a temporary _Param from the stored X/Y scales plus zoom, with each offset at (1 -
    /// scale)/2. For example, x = 1 and zoom 0.5 give scale 1.5 and offset -0.25. RotationXY itself
    /// is not changed, so the next transformationX or transformationY call drops the zoom.
    /// </summary>
    public void Zoom(float zoom)
    {
        var param = new Vector4();
        param.x = RotationXY.x + zoom;
        param.y = (param.x - 1) / -2f;
        param.z = RotationXY.z + zoom;
        param.w = (param.z - 1) / -2f;
        mat.SetVector("_Param", param);
        Refresh();
    }
    public void ZoomX() { }
    public void ZoomY() { }

    public void transformationZ(float z)
    {
        gameObject.transform.Rotate(0, 0, z, Space.Self);
    }
    /// <summary>
    /// X and Y share RotationXY. Its x and y hold the X scale and offset, z and w hold the Y ones,
    /// and the whole vector is sent each time.
    /// </summary>
    public void transformationX(float x)
    {
        RotationXY.x = x;
        RotationXY.y = (x - 1) / -2f;
        mat.SetVector("_Param", RotationXY);
        Refresh();
    }
    public void transformationY(float y)
    {
        RotationXY.z = y;
        RotationXY.w = (y - 1) / -2f;
        mat.SetVector("_Param", RotationXY);
        Refresh();
    }

    #region debug
    [ContextMenu("test")]
    public void speed()
    {
		// Each call adds 2 to the time scale, for example 1, then 3, then 5, and resumes the
		// sequence.
		mySequence.timeScale += 2f;
		mySequence.Play();
    }

    [ContextMenu("pause")]
    public void pause()
    {
        mySequence.Pause();
    }

    [ContextMenu("reinit")]
    public void reinit()
    {
		mySequence.Rewind();
    }
	public void transformationContinuY(float y)
	{
		transformationY(y);
	}
	#endregion
}
