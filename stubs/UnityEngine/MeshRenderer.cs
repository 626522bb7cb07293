// Stand-in of Unity's MeshRenderer: the Renderer that draws the mesh of the MeshFilter beside it.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
