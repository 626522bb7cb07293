// Stand-in of Unity's UnityEngine.UI.Button: onClick, which a click invokes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
