// Stand-in of Unity's UnityEngine.UI.ScrollRect: the content's scroll position, onValueChanged on a change.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(false); }
            set { SetNormalized(false, value); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(true), GetNormalized(false)); }
        }

        /// <summary>Min and size of the view and of the content along one axis, in the view's local space.</summary>
        private bool Bounds(bool x, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            viewMin = viewSize = contentMin = contentSize = 0f;
            if (content == null)
            {
                return false;
            }
            var view = (RectTransform)transform;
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
                var view = (RectTransform)transform;
                Vector3 local = x ? new Vector3(delta, 0f, 0f) : new Vector3(0f, delta, 0f);
                content.position = content.position + (view.TransformPoint(local) - view.TransformPoint(Vector3.zero));
                // Invoked at once here, unlike Unity, whose ScrollRect raises onValueChanged
                // later, in LateUpdate, when the bounds have moved.
                onValueChanged.Invoke(normalizedPosition);
            }
        }
    }
}
