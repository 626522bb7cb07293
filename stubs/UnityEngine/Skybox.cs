// Stand-in of Unity's Skybox component: the sky material a camera uses.
namespace UnityEngine
{
    public class Skybox : Behaviour
    {
    }
}
