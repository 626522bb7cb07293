// Stand-in of Unity's UnityEngine.Canvas, RenderMode and ICanvasRaycastFilter: nothing is drawn; a root overlay canvas covers the screen (world x,y = screen pixels).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        WorldSpace
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; Drive(); }
        }

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    if (t.GetComponent<Canvas>() != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>A root overlay canvas sits at the screen's centre, unscaled, as Unity places it.</summary>
        internal void Drive()
        {
            if (m_RenderMode != RenderMode.ScreenSpaceOverlay || !isRootCanvas)
            {
                return;
            }
            var pos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            if (transform.localPosition != pos)
            {
                transform.localPosition = pos;
            }
            if (transform.localScale != Vector3.one)
            {
                transform.localScale = Vector3.one;
            }
        }

        private Vector2 m_Screen;

        private void OnEnable()
        {
            m_Screen = new Vector2(Screen.width, Screen.height);
            Drive();
        }

        /// <summary>The canvas update after the scripts' frame: a root overlay canvas follows a new screen size, which its UIBehaviours hear (OnRectTransformDimensionsChange).</summary>
        private void LateUpdate()
        {
            var size = new Vector2(Screen.width, Screen.height);
            if (size == m_Screen)
            {
                return;
            }
            m_Screen = size;
            if (m_RenderMode == RenderMode.ScreenSpaceOverlay && isRootCanvas && transform is RectTransform rt)
            {
                rt.DimensionsChanged();
            }
        }
    }
}
