// Stand-in for the Unity engine: UI ScrollRect.
// Content moved inside the viewport by normalized positions; a move is announced on the frame loop.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        // Typed Object so that the scene builder does not make a child for it (Unity leaves it null: the view is then
        // the scroll rect's own rect). It holds a RectTransform.
        [SerializeField] private Object m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [NonSerialized] private Vector2 m_PrevPosition;
        [NonSerialized] private Rect m_PrevContentBounds;
        [NonSerialized] private Rect m_PrevViewBounds;
        [NonSerialized] private bool m_HasPrev;

        protected ScrollRect() { }

        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public RectTransform viewport
        {
            get => m_Viewport as RectTransform ?? (m_Viewport is Component c && c != null ? c.transform as RectTransform : null);
            set => m_Viewport = value;
        }

        public RectTransform viewRect => viewport != null ? viewport : transform as RectTransform;

        // ---- bounds and positions (in the view's local space) ---------------------------------

        private Rect ViewBounds => viewRect != null ? viewRect.rect : Rect.zero;

        private Rect ContentBounds
        {
            get
            {
                if (m_Content == null || viewRect == null) return Rect.zero;
                var corners = new Vector3[4];
                m_Content.GetWorldCorners(corners);
                Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
                foreach (var c in corners)
                {
                    var p = viewRect.InverseTransformPoint(c);
                    min = Vector2.Min(min, p);
                    max = Vector2.Max(max, p);
                }
                return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
            }
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        public float horizontalNormalizedPosition { get => GetNormalizedPosition(0); set => SetNormalizedPosition(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalizedPosition(1); set => SetNormalizedPosition(value, 1); }

        // 0 when the content's start edge (left, bottom) lines up with the view's, 1 at the other end.
        private float GetNormalizedPosition(int axis)
        {
            Rect c = ContentBounds, v = ViewBounds;
            float hidden = c.size[axis] - v.size[axis];
            if (hidden <= 0 || Mathf.Approximately(hidden, 0)) return v.min[axis] > c.min[axis] ? 1 : 0;
            return (v.min[axis] - c.min[axis]) / hidden;
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            Rect c = ContentBounds, v = ViewBounds;
            float hidden = c.size[axis] - v.size[axis];
            float wantedMin = v.min[axis] - value * hidden;
            float delta = wantedMin - c.min[axis];
            if (Mathf.Abs(delta) <= 0.01f) return;
            var d = Vector3.zero;
            d[axis] = delta;
            MoveContent(d);
        }

        // Moves the content by a vector given in the view's local space.
        private void MoveContent(Vector3 viewDelta)
        {
            var world = viewRect.TransformVector(viewDelta);
            var local = m_Content.parent != null ? m_Content.parent.InverseTransformVector(world) : world;
            m_Content.anchoredPosition += new Vector2(local.x, local.y);
        }

        // ---- the frame ------------------------------------------------------------------------

        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            Rect cb = ContentBounds, vb = ViewBounds;
            if (!m_HasPrev || cb != m_PrevContentBounds || vb != m_PrevViewBounds || m_Content.anchoredPosition != m_PrevPosition)
            {
                if (m_HasPrev) m_OnValueChanged.Invoke(normalizedPosition);
                m_PrevPosition = m_Content.anchoredPosition;
                m_PrevContentBounds = cb;
                m_PrevViewBounds = vb;
                m_HasPrev = true;
            }
        }
    }
}
