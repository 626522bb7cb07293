/*
 * Blends the colours of a list of dimmer entries into one result colour, and declares a plain data
 * class holding a fixture's patch settings and matrix position.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class DimmerColorMelange : MonoBehaviour 
{
	public List<ColorDimmer> listeDimmerColor;

	public Color colorRes;

	void Awake()
	{
		listeDimmerColor = new List<ColorDimmer>();
	}

	public void melangerAll()
	{
		// With two or more entries, the first two are blended and each later entry is folded into
		// the running result, so the order of the list affects the result.
		if(listeDimmerColor.Count>1)
		{
			colorRes = melangeCouleur(listeDimmerColor[0].coul,listeDimmerColor[1].coul);
			for(int i = 2 ; i<listeDimmerColor.Count ; i++)
			{
				colorRes = melangeCouleur(listeDimmerColor[i].coul,colorRes);
			}
		}else if(listeDimmerColor.Count==1)
		{
			colorRes= listeDimmerColor[0].coul;
		}

		// Alpha is set to zero in every case. With an empty list, the previous colorRes is kept
		// apart from this.
		colorRes.a=0;

	}

    /// <summary>
    /// Per channel, on a 0–255 scale, the value is 0.75 × (max + mean), truncated. Example: r 1.0
    /// and 0.0 gives 0.75 × (255 + 127.5) = 286. Since 286 &gt; 255, every channel is scaled by
    /// 255/286 using integer division, which keeps the ratios between channels.
    /// </summary>
    public Color melangeCouleur(Color src1 , Color src2)
    {
        float f = 255;
        int r = (int)(0.75f*(Mathf.Max(src1.r*f,src2.r*f)+ (src1.r*f+src2.r*f)/2f));
        int g = (int)(0.75f*(Mathf.Max(src1.g*f,src2.g*f)+ (src1.g*f+src2.g*f)/2f));
        int b = (int)(0.75f*(Mathf.Max(src1.b*f,src2.b*f)+ (src1.b*f+src2.b*f)/2f));

        int max = Mathf.Max(r,g);
        max = Mathf.Max(max,b);

        if(max>255)
        {
            r= r*255/max;
            g= g*255/max;
            b= b*255/max;
        }

        return new Color(r/255f,g/255f,b/255f);
        
    }

    
}


public class Fixture 
{

	public string name ;
	public int adresse ;
	public int id ;
	public int univers ;
	public bool invTilt ;
	public bool invPan ;
	public string nomProfile ;
	public int idMatrice;
	public int updated;


	// indice de la position de la fixture dans la matrice ;
	public int indiceXmat =-1;
	public int indiceYmat=-1;


}
