// Stand-in of Unity's AudioSource: only named by [RequireComponent]; no sound is played here.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
    }
}
