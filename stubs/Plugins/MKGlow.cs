// Stand-in of the MKGlow image-effect package (namespace MKGlowSystem): a camera glow effect switched by enabled; nothing is drawn.
using UnityEngine;

namespace MKGlowSystem
{
    public class MKGlow : MonoBehaviour
    {
    }
}
