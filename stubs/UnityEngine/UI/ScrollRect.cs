// Stand-in of Unity's UnityEngine.UI.ScrollRect: the content's scroll position relative to the viewport, linked to its scrollbars.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [System.Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public float scrollSensitivity = 1f;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        private Scrollbar m_HorizontalScrollbar;
        private Scrollbar m_VerticalScrollbar;

        public Vector2 velocity { get; set; }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }

        /// <summary>Dragging the scrollbar scrolls the content.</summary>
        public Scrollbar horizontalScrollbar
        {
            get { return m_HorizontalScrollbar; }
            set
            {
                if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontal);
                m_HorizontalScrollbar = value;
                if (value != null) value.onValueChanged.AddListener(SetHorizontal);
            }
        }

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
            set
            {
                if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVertical);
                m_VerticalScrollbar = value;
                if (value != null) value.onValueChanged.AddListener(SetVertical);
            }
        }

        private RectTransform viewRect
        {
            get { return viewport != null ? viewport : (RectTransform)transform; }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(true); }
            set { SetNormalized(true, value); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(false); }
            set { SetNormalized(false, value); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalized(true, value.x); SetNormalized(false, value.y); }
        }

        private void SetHorizontal(float v) { SetNormalized(true, v); }
        private void SetVertical(float v) { SetNormalized(false, v); }

        /// <summary>Min and size of the view and of the content along one axis, in the view's local space.</summary>
        private bool Bounds(bool x, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            viewMin = viewSize = contentMin = contentSize = 0f;
            if (content == null)
            {
                return false;
            }
            var view = viewRect;
            Rect vr = view.rect;
            viewMin = x ? vr.xMin : vr.yMin;
            viewSize = x ? vr.width : vr.height;
            var corners = new Vector3[4];
            content.GetWorldCorners(corners);
            Vector3 lo = view.InverseTransformPoint(corners[0]);
            Vector3 hi = view.InverseTransformPoint(corners[2]);
            contentMin = x ? Mathf.Min(lo.x, hi.x) : Mathf.Min(lo.y, hi.y);
            contentSize = x ? Mathf.Abs(hi.x - lo.x) : Mathf.Abs(hi.y - lo.y);
            return true;
        }

        private float GetNormalized(bool x)
        {
            if (!Bounds(x, out float viewMin, out float viewSize, out float contentMin, out float contentSize))
            {
                return 0f;
            }
            if (contentSize <= viewSize + 0.001f)
            {
                return viewMin > contentMin + 0.001f ? 1f : 0f;
            }
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        private void SetNormalized(bool x, float value)
        {
            if (!Bounds(x, out float viewMin, out float viewSize, out float contentMin, out float contentSize))
            {
                return;
            }
            float delta = viewMin - value * (contentSize - viewSize) - contentMin;
            if (Mathf.Abs(delta) > 0.001f)
            {
                var view = viewRect;
                Vector3 local = x ? new Vector3(delta, 0f, 0f) : new Vector3(0f, delta, 0f);
                content.position = content.position + (view.TransformPoint(local) - view.TransformPoint(Vector3.zero));
            }
            Vector2 pos = normalizedPosition;
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.SetValueWithoutNotify(pos.x);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(pos.y);
            if (Mathf.Abs(delta) > 0.001f)
            {
                onValueChanged.Invoke(pos);
            }
        }
    }
}
