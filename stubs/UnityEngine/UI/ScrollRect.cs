// Stand-in for the Unity engine: UI ScrollRect.
// Content moved inside the viewport, normalized positions, drag, scroll wheel, inertia and clamping on the frame
// loop's time, scrollbars kept in step.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [SelectionBase]
    [ExecuteAlways]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler, ICanvasElement
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }

        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private float m_ScrollSensitivity = 1f;
        // Typed Object/UIBehaviour so that the scene builder does not make children for them (Unity leaves them
        // null: the view is then the scroll rect's own rect). They hold a RectTransform and Scrollbars.
        [SerializeField] private Object m_Viewport;
        [SerializeField] private UIBehaviour m_HorizontalScrollbar;
        [SerializeField] private UIBehaviour m_VerticalScrollbar;
        [SerializeField] private ScrollbarVisibility m_HorizontalScrollbarVisibility;
        [SerializeField] private ScrollbarVisibility m_VerticalScrollbarVisibility;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [NonSerialized] private Vector2 m_Velocity;
        [NonSerialized] private bool m_Dragging;
        [NonSerialized] private Vector2 m_PointerStartLocalCursor;
        [NonSerialized] private Vector2 m_ContentStartPosition;
        [NonSerialized] private Vector2 m_PrevPosition;
        [NonSerialized] private Rect m_PrevContentBounds;
        [NonSerialized] private Rect m_PrevViewBounds;
        [NonSerialized] private bool m_HasPrev;
        [NonSerialized] private Scrollbar m_HListening, m_VListening;

        protected ScrollRect() { }

        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public RectTransform viewport
        {
            get => m_Viewport as RectTransform ?? (m_Viewport is Component c && c != null ? c.transform as RectTransform : null);
            set => m_Viewport = value;
        }

        public Scrollbar horizontalScrollbar
        {
            get => m_HorizontalScrollbar == null ? null : m_HorizontalScrollbar as Scrollbar ?? m_HorizontalScrollbar.GetComponent<Scrollbar>();
            set { m_HorizontalScrollbar = value; WireScrollbars(); }
        }

        public Scrollbar verticalScrollbar
        {
            get => m_VerticalScrollbar == null ? null : m_VerticalScrollbar as Scrollbar ?? m_VerticalScrollbar.GetComponent<Scrollbar>();
            set { m_VerticalScrollbar = value; WireScrollbars(); }
        }

        public RectTransform viewRect => viewport != null ? viewport : transform as RectTransform;

        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            WireScrollbars();
        }

        protected override void OnDisable()
        {
            if (m_HListening != null) m_HListening.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition);
            if (m_VListening != null) m_VListening.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
            m_HListening = m_VListening = null;
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        private void WireScrollbars()
        {
            if (!isActiveAndEnabled) return;
            var h = horizontalScrollbar;
            var v = verticalScrollbar;
            if (!ReferenceEquals(h, m_HListening))
            {
                if (m_HListening != null) m_HListening.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition);
                if (h != null) h.onValueChanged.AddListener(SetHorizontalNormalizedPosition);
                m_HListening = h;
            }
            if (!ReferenceEquals(v, m_VListening))
            {
                if (m_VListening != null) m_VListening.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
                if (v != null) v.onValueChanged.AddListener(SetVerticalNormalizedPosition);
                m_VListening = v;
            }
        }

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

        private void SetHorizontalNormalizedPosition(float value) => SetNormalizedPosition(value, 0);
        private void SetVerticalNormalizedPosition(float value) => SetNormalizedPosition(value, 1);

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
            m_Velocity[axis] = 0;
        }

        // Moves the content by a vector given in the view's local space.
        private void MoveContent(Vector3 viewDelta)
        {
            var world = viewRect.TransformVector(viewDelta);
            var local = m_Content.parent != null ? m_Content.parent.InverseTransformVector(world) : world;
            m_Content.anchoredPosition += new Vector2(local.x, local.y);
        }

        // How far the content must move (in view space) to stop leaving a gap inside the view.
        private Vector2 CalculateOffset(Vector2 delta)
        {
            var offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            Rect c = ContentBounds, v = ViewBounds;
            Vector2 min = c.min + delta, max = c.max + delta;
            for (int axis = 0; axis < 2; axis++)
            {
                if (axis == 0 && !m_Horizontal) continue;
                if (axis == 1 && !m_Vertical) continue;
                if (c.size[axis] <= v.size[axis])
                {
                    // Content smaller than the view keeps its start (left) or top edge in place.
                    if (axis == 0) offset.x = v.xMin - min.x;
                    else offset.y = v.yMax - max.y;
                }
                else if (min[axis] > v.min[axis]) offset[axis] = v.min[axis] - min[axis];
                else if (max[axis] < v.max[axis]) offset[axis] = v.max[axis] - max[axis];
            }
            return offset;
        }

        // ---- input ------------------------------------------------------------------------------

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out var local)) return;
            var delta = local - m_PointerStartLocalCursor;
            if (!m_Horizontal) delta.x = 0;
            if (!m_Vertical) delta.y = 0;
            m_Content.anchoredPosition = m_ContentStartPosition + delta;
            if (m_MovementType == MovementType.Clamped) MoveContent(CalculateOffset(Vector2.zero));
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            var delta = data.scrollDelta;
            delta.y *= -1;
            if (m_Vertical && !m_Horizontal)
            {
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x;
                delta.x = 0;
            }
            if (m_Horizontal && !m_Vertical)
            {
                if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y;
                delta.y = 0;
            }
            MoveContent(-delta * m_ScrollSensitivity);
            if (m_MovementType == MovementType.Clamped) MoveContent(CalculateOffset(Vector2.zero));
        }

        // ---- the frame ------------------------------------------------------------------------

        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            var offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                var move = Vector2.zero;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (m_MovementType == MovementType.Elastic && offset[axis] != 0)
                    {
                        // Springs back to the edge over about the elasticity time.
                        float step = dt > 0 && m_Elasticity > 0 ? Mathf.Min(1f, dt / m_Elasticity) : 1f;
                        move[axis] = offset[axis] * step;
                        if (Mathf.Abs(offset[axis] - move[axis]) < 0.5f) move[axis] = offset[axis];
                        m_Velocity[axis] = 0;
                    }
                    else if (m_Inertia)
                    {
                        m_Velocity[axis] *= Mathf.Pow(m_DecelerationRate, dt);
                        if (Mathf.Abs(m_Velocity[axis]) < 1) m_Velocity[axis] = 0;
                        move[axis] = m_Velocity[axis] * dt;
                    }
                    else m_Velocity[axis] = 0;
                }
                if (!m_Horizontal) move.x = 0;
                if (!m_Vertical) move.y = 0;
                if (move != Vector2.zero) MoveContent(move);
                if (m_MovementType == MovementType.Clamped) MoveContent(CalculateOffset(Vector2.zero));
            }
            if (m_Dragging && m_Inertia && dt > 0 && m_HasPrev)
            {
                var v = (m_Content.anchoredPosition - m_PrevPosition) / dt;
                m_Velocity = Vector2.Lerp(m_Velocity, v, dt * 10);
            }

            Rect cb = ContentBounds, vb = ViewBounds;
            if (!m_HasPrev || cb != m_PrevContentBounds || vb != m_PrevViewBounds || m_Content.anchoredPosition != m_PrevPosition)
            {
                UpdateScrollbars(CalculateOffset(Vector2.zero), cb, vb);
                if (m_HasPrev) m_OnValueChanged.Invoke(normalizedPosition);
                m_PrevPosition = m_Content.anchoredPosition;
                m_PrevContentBounds = cb;
                m_PrevViewBounds = vb;
                m_HasPrev = true;
            }
            UpdateScrollbarVisibility(cb, vb);
        }

        private void UpdateScrollbars(Vector2 offset, Rect cb, Rect vb)
        {
            var h = horizontalScrollbar;
            if (h != null)
            {
                h.size = cb.width > 0 ? Mathf.Clamp01((vb.width - Mathf.Abs(offset.x)) / cb.width) : 1;
                h.SetValueWithoutNotify(horizontalNormalizedPosition);
            }
            var v = verticalScrollbar;
            if (v != null)
            {
                v.size = cb.height > 0 ? Mathf.Clamp01((vb.height - Mathf.Abs(offset.y)) / cb.height) : 1;
                v.SetValueWithoutNotify(verticalNormalizedPosition);
            }
        }

        private void UpdateScrollbarVisibility(Rect cb, Rect vb)
        {
            var h = horizontalScrollbar;
            if (h != null && m_HorizontalScrollbarVisibility != ScrollbarVisibility.Permanent)
            {
                bool show = cb.width > vb.width + 0.01f;
                if (h.gameObject.activeSelf != show) h.gameObject.SetActive(show);
            }
            var v = verticalScrollbar;
            if (v != null && m_VerticalScrollbarVisibility != ScrollbarVisibility.Permanent)
            {
                bool show = cb.height > vb.height + 0.01f;
                if (v.gameObject.activeSelf != show) v.gameObject.SetActive(show);
            }
        }
    }
}
