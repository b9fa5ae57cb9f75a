// Part of the headless stand-in for the Unity engine: UnityEngine.UI.ScrollRect (drag moves the content, bounds, inertia, normalized positions, scrollbars, onValueChanged each frame the content moved).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Scroll Rect", 37)]
    [SelectionBase]
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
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
        [SerializeField] private float m_ScrollSensitivity = 1.0f;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private Scrollbar m_HorizontalScrollbar;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private ScrollbarVisibility m_HorizontalScrollbarVisibility;
        [SerializeField] private ScrollbarVisibility m_VerticalScrollbarVisibility;
        [SerializeField] private float m_HorizontalScrollbarSpacing, m_VerticalScrollbarSpacing;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [NonSerialized] private Vector2 m_PointerStartCursor, m_ContentStartPosition, m_Velocity, m_PrevPosition;
        [NonSerialized] private bool m_Dragging, m_HasPrev;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public MovementType movementType { get => m_MovementType; set => m_MovementType = value; }
        public float elasticity { get => m_Elasticity; set => m_Elasticity = value; }
        public bool inertia { get => m_Inertia; set => m_Inertia = value; }
        public float decelerationRate { get => m_DecelerationRate; set => m_DecelerationRate = value; }
        public float scrollSensitivity { get => m_ScrollSensitivity; set => m_ScrollSensitivity = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public ScrollbarVisibility horizontalScrollbarVisibility { get => m_HorizontalScrollbarVisibility; set => m_HorizontalScrollbarVisibility = value; }
        public ScrollbarVisibility verticalScrollbarVisibility { get => m_VerticalScrollbarVisibility; set => m_VerticalScrollbarVisibility = value; }
        public float horizontalScrollbarSpacing { get => m_HorizontalScrollbarSpacing; set => m_HorizontalScrollbarSpacing = value; }
        public float verticalScrollbarSpacing { get => m_VerticalScrollbarSpacing; set => m_VerticalScrollbarSpacing = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }

        public Scrollbar horizontalScrollbar
        {
            get => m_HorizontalScrollbar;
            set
            {
                if (m_HorizontalScrollbar) m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition);
                m_HorizontalScrollbar = value;
                if (m_HorizontalScrollbar && isActiveAndEnabled) m_HorizontalScrollbar.onValueChanged.AddListener(SetHorizontalNormalizedPosition);
            }
        }

        public Scrollbar verticalScrollbar
        {
            get => m_VerticalScrollbar;
            set
            {
                if (m_VerticalScrollbar) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
                m_VerticalScrollbar = value;
                if (m_VerticalScrollbar && isActiveAndEnabled) m_VerticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
            }
        }

        protected RectTransform viewRect => m_Viewport != null ? m_Viewport : transform as RectTransform;

        // ---- bounds, in the view's local space ----
        void ViewBounds(out Vector2 min, out Vector2 max)
        {
            var r = viewRect != null ? viewRect.rect : default;
            min = r.min; max = r.max;
        }

        // Content corners brought into view space; a content smaller than the view is grown around its pivot, as Unity does.
        void ContentBounds(Vector2 delta, out Vector2 min, out Vector2 max)
        {
            ViewBounds(out var vmin, out var vmax);
            if (m_Content == null || viewRect == null) { min = vmin; max = vmax; return; }
            var r = m_Content.rect;
            var a = (Vector2)viewRect.InverseTransformPoint(m_Content.TransformPoint(new Vector3(r.xMin, r.yMin)));
            var b = (Vector2)viewRect.InverseTransformPoint(m_Content.TransformPoint(new Vector3(r.xMax, r.yMax)));
            min = Vector2.Min(a, b) + delta; max = Vector2.Max(a, b) + delta;
            var excess = (vmax - vmin) - (max - min);
            var pivot = m_Content.pivot;
            if (excess.x > 0) { min.x -= excess.x * pivot.x; max.x += excess.x * (1 - pivot.x); }
            if (excess.y > 0) { min.y -= excess.y * pivot.y; max.y += excess.y * (1 - pivot.y); }
        }

        Vector2 CalculateOffset(Vector2 delta)
        {
            var offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            ViewBounds(out var vmin, out var vmax);
            ContentBounds(delta, out var min, out var max);
            if (m_Horizontal)
            {
                if (min.x > vmin.x) offset.x = vmin.x - min.x;
                else if (max.x < vmax.x) offset.x = vmax.x - max.x;
            }
            if (m_Vertical)
            {
                if (max.y < vmax.y) offset.y = vmax.y - max.y;
                else if (min.y > vmin.y) offset.y = vmin.y - min.y;
            }
            return offset;
        }

        static float RubberDelta(float overStretching, float viewSize) =>
            viewSize == 0 ? 0 : (1 - 1 / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1)) * viewSize * Mathf.Sign(overStretching);

        // ---- normalized positions ----
        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get => GetNormalizedPosition(0); set => SetNormalizedPosition(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalizedPosition(1); set => SetNormalizedPosition(value, 1); }

        void SetHorizontalNormalizedPosition(float value) => SetNormalizedPosition(value, 0);
        void SetVerticalNormalizedPosition(float value) => SetNormalizedPosition(value, 1);

        float GetNormalizedPosition(int axis)
        {
            ViewBounds(out var vmin, out var vmax);
            ContentBounds(Vector2.zero, out var min, out var max);
            float hidden = (max[axis] - min[axis]) - (vmax[axis] - vmin[axis]);
            if (hidden <= 0) return vmin[axis] > min[axis] ? 1 : 0;
            return (vmin[axis] - min[axis]) / hidden;
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            ViewBounds(out var vmin, out var vmax);
            ContentBounds(Vector2.zero, out var min, out var max);
            float hidden = (max[axis] - min[axis]) - (vmax[axis] - vmin[axis]);
            float targetMin = vmin[axis] - value * hidden;
            float move = targetMin - min[axis];
            if (Mathf.Abs(move) <= 0.01f) return;
            var pos = m_Content.anchoredPosition;
            pos[axis] += move;
            m_Content.anchoredPosition = pos;
            m_Velocity[axis] = 0;
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (m_Content == null) return;
            if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition) m_Content.anchoredPosition = position;
        }

        public virtual void StopMovement() => m_Velocity = Vector2.zero;

        // ---- pointer handlers ----
        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            m_PointerStartCursor = eventData.position;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        /// <summary>Moves the content by the pointer travel since the drag began (screen units = canvas units headless), stretched or clamped at the bounds.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            var position = m_ContentStartPosition + (eventData.position - m_PointerStartCursor);
            var offset = CalculateOffset(position - m_Content.anchoredPosition);
            position += offset;
            if (m_MovementType == MovementType.Elastic)
            {
                ViewBounds(out var vmin, out var vmax);
                if (offset.x != 0) position.x -= RubberDelta(offset.x, vmax.x - vmin.x);
                if (offset.y != 0) position.y -= RubberDelta(offset.y, vmax.y - vmin.y);
            }
            SetContentAnchoredPosition(position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            var delta = data.scrollDelta;
            delta.y *= -1;
            if (m_Vertical && !m_Horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0; }
            if (m_Horizontal && !m_Vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0; }
            var position = m_Content.anchoredPosition + delta * m_ScrollSensitivity;
            if (m_MovementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        // ---- per frame: inertia, spring back, scrollbars, onValueChanged ----
        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            var offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                var position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (m_MovementType == MovementType.Elastic && offset[axis] != 0)
                    {
                        float speed = m_Velocity[axis];
                        position[axis] = Mathf.SmoothDamp(position[axis], position[axis] + offset[axis], ref speed, m_Elasticity, Mathf.Infinity, dt);
                        if (Mathf.Abs(speed) < 1) speed = 0;
                        m_Velocity[axis] = speed;
                    }
                    else if (m_Inertia)
                    {
                        m_Velocity[axis] *= Mathf.Pow(m_DecelerationRate, dt);
                        if (Mathf.Abs(m_Velocity[axis]) < 1) m_Velocity[axis] = 0;
                        position[axis] += m_Velocity[axis] * dt;
                    }
                    else m_Velocity[axis] = 0;
                }
                if (m_MovementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
                SetContentAnchoredPosition(position);
            }
            if (m_Dragging && m_Inertia && dt > 0)
            {
                var newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / dt;
                m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, dt * 10);
            }
            if (!m_HasPrev || m_Content.anchoredPosition != m_PrevPosition)
            {
                UpdateScrollbars();
                if (m_HasPrev) m_OnValueChanged.Invoke(normalizedPosition);
            }
            m_PrevPosition = m_Content.anchoredPosition;
            m_HasPrev = true;
        }

        void UpdateScrollbars()
        {
            ViewBounds(out var vmin, out var vmax);
            ContentBounds(Vector2.zero, out var min, out var max);
            var offset = CalculateOffset(Vector2.zero);
            if (m_HorizontalScrollbar)
            {
                float c = max.x - min.x;
                m_HorizontalScrollbar.size = c > 0 ? Mathf.Clamp01((vmax.x - vmin.x - Mathf.Abs(offset.x)) / c) : 1;
                m_HorizontalScrollbar.Set(horizontalNormalizedPosition, false);
            }
            if (m_VerticalScrollbar)
            {
                float c = max.y - min.y;
                m_VerticalScrollbar.size = c > 0 ? Mathf.Clamp01((vmax.y - vmin.y - Mathf.Abs(offset.y)) / c) : 1;
                m_VerticalScrollbar.Set(verticalNormalizedPosition, false);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_HorizontalScrollbar) m_HorizontalScrollbar.onValueChanged.AddListener(SetHorizontalNormalizedPosition);
            if (m_VerticalScrollbar) m_VerticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
        }

        protected override void OnDisable()
        {
            if (m_HorizontalScrollbar) m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition);
            if (m_VerticalScrollbar) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        public override bool IsActive() => base.IsActive() && m_Content != null;
    }
}
