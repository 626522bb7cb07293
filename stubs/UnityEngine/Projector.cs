// Stand-in of Unity's Projector: projects its material through a frustum (settings only: the host draws).
namespace UnityEngine
{
    public class Projector : Behaviour
    {
        public Material material;
    }
}
