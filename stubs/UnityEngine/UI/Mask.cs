// Stand-in of Unity's UnityEngine.UI.Mask and RectMask2D: clipping settings only (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic = true;
    }

    public class RectMask2D : UIBehaviour { }
}
