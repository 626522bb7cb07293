// Stand-in of Unity's UnityEngine.Canvas, CanvasGroup, RenderMode and ICanvasRaycastFilter: nothing is drawn; a root overlay canvas covers the screen (world x,y = screen pixels).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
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
        [SerializeField] private float m_ScaleFactor = 1f;
        public Camera worldCamera;
        public int sortingOrder;
        public bool overrideSorting;
        public float planeDistance = 100f;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; Drive(); }
        }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; Drive(); }
        }

        public bool isRootCanvas
        {
            get { return FindInParents(transform.parent) == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                    {
                        root = c;
                    }
                }
                return root;
            }
        }

        /// <summary>The nearest Canvas on t or above it.</summary>
        internal static Canvas FindInParents(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>A root overlay canvas sits at the screen's centre, scaled by scaleFactor, as Unity places it.</summary>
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
            var scale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
            if (transform.localScale != scale)
            {
                transform.localScale = scale;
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

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return blocksRaycasts;
        }
    }
}
