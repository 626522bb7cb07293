// Stand-in of Unity's CombineInstance: one mesh with its matrix, for Mesh.CombineMeshes.
namespace UnityEngine
{
    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }
}
