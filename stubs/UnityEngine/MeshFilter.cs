// Stand-in of Unity's MeshFilter: holds the mesh; `mesh` gives this filter's own copy on first access.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        /// <summary>This filter's own mesh: the shared one is copied on first access (a new empty mesh when none); setting makes it its own.</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = new Mesh { m_Owner = this };
                else if (!ReferenceEquals(sharedMesh.m_Owner, this))
                {
                    Mesh copy = Mesh.Duplicate(sharedMesh);
                    copy.name = sharedMesh.name + " Instance";
                    copy.m_Owner = this;
                    sharedMesh = copy;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                if (value != null) value.m_Owner = this;
            }
        }
    }
}
