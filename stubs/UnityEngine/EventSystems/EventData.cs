// Stand-in of Unity's UnityEngine.EventSystems event data: BaseEventData and PointerEventData.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity, the EventSystem argument is dropped, and InputButton has no Middle value.
    /// </summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public Camera pressEventCamera { get; set; }
    }
}
