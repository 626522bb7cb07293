// Stand-in of Unity's MeshCollider: a collision shape made of a mesh.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
    }
}
