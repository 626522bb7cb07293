/*
 * Plain data holder that pairs a texture string and a name with a diffuse colour.
 */
using UnityEngine; 

public class stockageMat
{
    public string texture;
    public string name;
    public Color diffuse;
}
