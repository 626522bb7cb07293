// Stand-in of Unity's UnityEngine.RectTransform: a Transform with anchors, pivot and size; localPosition is the anchored position plus the anchors' reference point in the parent's rect.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Vector2 p = anchoredPosition; m_AnchorMin = value; anchoredPosition = p; DimensionsChanged(); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Vector2 p = anchoredPosition; m_AnchorMax = value; anchoredPosition = p; DimensionsChanged(); }
        }

        /// <summary>Keeps anchoredPosition: the rect moves around its new pivot.</summary>
        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { Vector2 p = anchoredPosition; m_Pivot = value; anchoredPosition = p; }
        }

        /// <summary>A root screen-space canvas has the screen's size.</summary>
        public Vector2 sizeDelta
        {
            get
            {
                Canvas c = DrivingCanvas();
                if (c == null)
                {
                    return m_SizeDelta;
                }
                c.Drive();
                return new Vector2(Screen.width, Screen.height);
            }
            set
            {
                if (m_SizeDelta != value)
                {
                    m_SizeDelta = value;
                    DimensionsChanged();
                }
            }
        }

        public Vector2 anchoredPosition
        {
            get { Vector3 lp = localPosition; Vector2 o = AnchorReference(); return new Vector2(lp.x - o.x, lp.y - o.y); }
            set { Vector2 o = AnchorReference(); localPosition = new Vector3(value.x + o.x, value.y + o.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set { Vector2 o = AnchorReference(); localPosition = new Vector3(value.x + o.x, value.y + o.y, value.z); }
        }

        /// <summary>The rect in local space: size = sizeDelta + parent size × (anchorMax − anchorMin), origin at −pivot × size.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                var p = parent as RectTransform;
                if (p != null)
                {
                    Rect pr = p.rect;
                    size += Vector2.Scale(new Vector2(pr.width, pr.height), m_AnchorMax - m_AnchorMin);
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // The array is not checked: a null array, or one shorter than four, throws here, while
            // Unity logs an error and returns without writing any corners.
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var p = parent as RectTransform;
            Rect pr = p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
            Vector2 sd = m_SizeDelta;
            if (axis == Axis.Horizontal)
            {
                sd.x = size - pr.width * (m_AnchorMax.x - m_AnchorMin.x);
            }
            else
            {
                sd.y = size - pr.height * (m_AnchorMax.y - m_AnchorMin.y);
            }
            sizeDelta = sd;
        }

        /// <summary>Where anchoredPosition (0,0) lies in the parent's local space: the anchors' point interpolated by the pivot.</summary>
        private Vector2 AnchorReference()
        {
            var p = parent as RectTransform;
            if (p == null)
            {
                return Vector2.zero;
            }
            Rect pr = p.rect;
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(pr.xMin + pr.width * ax, pr.yMin + pr.height * ay);
        }

        private Canvas DrivingCanvas()
        {
            Canvas c = GetComponent<Canvas>();
            return c != null && c.isRootCanvas && c.renderMode != RenderMode.WorldSpace ? c : null;
        }

        internal void DimensionsChanged()
        {
            foreach (var b in GetComponents<UIBehaviour>())
            {
                b.NotifyDimensionsChanged();
            }
        }
    }
}
