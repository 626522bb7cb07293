// Stand-in of Unity's Collider: the base of the collision shapes, kept as data (there is no physics world).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }
}
