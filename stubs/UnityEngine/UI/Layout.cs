// Stand-in of Unity's UnityEngine.UI layout components (LayoutElement, VerticalLayoutGroup): nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour { }

    public class VerticalLayoutGroup : UIBehaviour { }
}
