// Stand-in for the engine's ScrollRect (UnityEngine.UI): moves its content inside the viewport when
// dragged, keeps it in bounds (clamped or elastic), lets it glide with inertia after a drag, and
// reports the scroll position, as the engine does each frame in LateUpdate.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Positions are worked out in the viewport's local space from the corners of the content. The
    /// normalized position is 0 at the left or bottom edge of the content and 1 at the right or top;
    /// content smaller than the viewport counts as the viewport's size, grown around its pivot.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType
        {
            Unrestricted = 0,
            Elastic = 1,
            Clamped = 2
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private bool m_Horizontal = true;

        [SerializeField]
        private bool m_Vertical = true;

        [SerializeField]
        private MovementType m_MovementType = MovementType.Elastic;

        [SerializeField]
        private float m_Elasticity = 0.1f;

        [SerializeField]
        private bool m_Inertia = true;

        [SerializeField]
        private float m_DecelerationRate = 0.135f;

        /// <summary>
        /// Nothing in this stub reads this value, because it has no scroll-wheel handler, so wheel
        /// input never moves the content. Unity's ScrollRect implements IScrollHandler and scales
        /// wheel deltas by this sensitivity.
        /// </summary>
        [SerializeField]
        private float m_ScrollSensitivity = 1f;

        [SerializeField]
        private RectTransform m_Viewport;

        /// <summary>
        /// Unity's ScrollRect has visibility modes that can hide a scrollbar when the content fits
        /// and resize the viewport around it. This stub has no such setting: a scrollbar here is
        /// only given a size and a value.
        /// </summary>
        [SerializeField]
        private Scrollbar m_HorizontalScrollbar;

        [SerializeField]
        private Scrollbar m_VerticalScrollbar;

        [SerializeField]
        private UnityEvent<Vector2> m_OnValueChanged = new ScrollRectEvent();

        [NonSerialized]
        private Vector2 _velocity;

        [NonSerialized]
        private bool _dragging;

        [NonSerialized]
        private Vector2 _pointerStartLocalCursor;

        [NonSerialized]
        private Vector2 _contentStartPosition;

        [NonSerialized]
        private Vector2 _viewMin;

        [NonSerialized]
        private Vector2 _viewMax;

        [NonSerialized]
        private Vector2 _contentMin;

        [NonSerialized]
        private Vector2 _contentMax;

        [NonSerialized]
        private bool _hasPreviousData;

        [NonSerialized]
        private Vector2 _previousPosition;

        [NonSerialized]
        private Vector2 _previousViewMin;

        [NonSerialized]
        private Vector2 _previousViewMax;

        [NonSerialized]
        private Vector2 _previousContentMin;

        [NonSerialized]
        private Vector2 _previousContentMax;

        private readonly UnityAction<float> _horizontalScrollbarChanged;
        private readonly UnityAction<float> _verticalScrollbarChanged;

        protected ScrollRect()
        {
            _horizontalScrollbarChanged = SetHorizontalNormalizedPosition;
            _verticalScrollbarChanged = SetVerticalNormalizedPosition;
        }

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public MovementType movementType
        {
            get { return m_MovementType; }
            set { m_MovementType = value; }
        }

        /// <summary>About how many seconds an elastic bounce back takes.</summary>
        public float elasticity
        {
            get { return m_Elasticity; }
            set { m_Elasticity = value; }
        }

        public bool inertia
        {
            get { return m_Inertia; }
            set { m_Inertia = value; }
        }

        /// <summary>The share of the speed left after one second of gliding.</summary>
        public float decelerationRate
        {
            get { return m_DecelerationRate; }
            set { m_DecelerationRate = value; }
        }

        public float scrollSensitivity
        {
            get { return m_ScrollSensitivity; }
            set { m_ScrollSensitivity = value; }
        }

        /// <summary>The visible area; this object's own rectangle when none is set.</summary>
        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public Scrollbar horizontalScrollbar
        {
            get { return m_HorizontalScrollbar; }
            set
            {
                if (m_HorizontalScrollbar != null)
                {
                    m_HorizontalScrollbar.onValueChanged.RemoveListener(_horizontalScrollbarChanged);
                }

                m_HorizontalScrollbar = value;
                if (m_HorizontalScrollbar != null && IsActive())
                {
                    m_HorizontalScrollbar.onValueChanged.AddListener(_horizontalScrollbarChanged);
                }
            }
        }

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
            set
            {
                if (m_VerticalScrollbar != null)
                {
                    m_VerticalScrollbar.onValueChanged.RemoveListener(_verticalScrollbarChanged);
                }

                m_VerticalScrollbar = value;
                if (m_VerticalScrollbar != null && IsActive())
                {
                    m_VerticalScrollbar.onValueChanged.AddListener(_verticalScrollbarChanged);
                }
            }
        }

        /// <summary>Raised in LateUpdate with the normalized position when the content or view moved.</summary>
        public ScrollRectEvent onValueChanged
        {
            get { return (ScrollRectEvent)m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>The content's speed in units per second.</summary>
        public Vector2 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private RectTransform ViewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        public virtual void StopMovement()
        {
            _velocity = Vector2.zero;
        }

        /// <summary>
        /// Unity's ScrollRect also implements IInitializePotentialDragHandler and zeroes the
        /// velocity as soon as a press might start a drag, so a touch stops a glide. This stub
        /// lacks that step. A glide keeps running through a press that never becomes a drag, and a
        /// new drag's measured speed is blended from the old glide speed rather than from zero.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive())
            {
                return;
            }

            UpdateBounds();
            _pointerStartLocalCursor = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out _pointerStartLocalCursor);
            _contentStartPosition = m_Content.anchoredPosition;
            _dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive())
            {
                return;
            }

            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out localCursor))
            {
                return;
            }

            UpdateBounds();
            var position = _contentStartPosition + (localCursor - _pointerStartLocalCursor);
            var current = m_Content.anchoredPosition;
            var offset = CalculateOffset(position - current);
            position += offset;
            if (m_MovementType == MovementType.Elastic)
            {
                if (offset.x != 0f)
                {
                    position.x = position.x - RubberDelta(offset.x, _viewMax.x - _viewMin.x);
                }

                if (offset.y != 0f)
                {
                    position.y = position.y - RubberDelta(offset.y, _viewMax.y - _viewMin.y);
                }
            }

            SetContentAnchoredPosition(position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            _dragging = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_HorizontalScrollbar != null)
            {
                m_HorizontalScrollbar.onValueChanged.AddListener(_horizontalScrollbarChanged);
            }

            if (m_VerticalScrollbar != null)
            {
                m_VerticalScrollbar.onValueChanged.AddListener(_verticalScrollbarChanged);
            }
        }

        protected override void OnDisable()
        {
            if (m_HorizontalScrollbar != null)
            {
                m_HorizontalScrollbar.onValueChanged.RemoveListener(_horizontalScrollbarChanged);
            }

            if (m_VerticalScrollbar != null)
            {
                m_VerticalScrollbar.onValueChanged.RemoveListener(_verticalScrollbarChanged);
            }

            _hasPreviousData = false;
            _dragging = false;
            _velocity = Vector2.zero;
            base.OnDisable();
        }

        /// <summary>
        /// Bounces back or glides (when not dragged), measures the speed (while dragged), then
        /// reports the position if anything moved.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }

            UpdateBounds();
            var deltaTime = Time.unscaledDeltaTime;
            var offset = CalculateOffset(Vector2.zero);
            if (!_dragging && (offset != Vector2.zero || _velocity != Vector2.zero) && deltaTime > 0f)
            {
                var position = m_Content.anchoredPosition;
                position.x = Glide(position.x, offset.x, ref _velocity.x, deltaTime);
                position.y = Glide(position.y, offset.y, ref _velocity.y, deltaTime);
                if (m_MovementType == MovementType.Clamped)
                {
                    position += CalculateOffset(position - m_Content.anchoredPosition);
                }

                SetContentAnchoredPosition(position);
            }

            if (_dragging && m_Inertia && _hasPreviousData && deltaTime > 0f)
            {
                var measured = (m_Content.anchoredPosition - _previousPosition) / deltaTime;
                var blend = Mathf.Clamp01(deltaTime * 10f);
                _velocity = new Vector2(Mathf.Lerp(_velocity.x, measured.x, blend), Mathf.Lerp(_velocity.y, measured.y, blend));
            }

            if (!_hasPreviousData || _viewMin != _previousViewMin || _viewMax != _previousViewMax || _contentMin != _previousContentMin || _contentMax != _previousContentMax || m_Content.anchoredPosition != _previousPosition)
            {
                UpdateScrollbars();
                m_OnValueChanged.Invoke(normalizedPosition);
                UpdatePreviousData();
            }
        }

        private float Glide(float position, float offset, ref float speed, float deltaTime)
        {
            if (m_MovementType == MovementType.Elastic && offset != 0f)
            {
                speed = SmoothTowards(position, position + offset, speed, m_Elasticity, deltaTime, out position);
                if (Mathf.Abs(speed) < 1f)
                {
                    speed = 0f;
                }

                return position;
            }

            if (m_Inertia)
            {
                speed *= (float)Math.Pow(m_DecelerationRate, deltaTime);
                if (Mathf.Abs(speed) < 1f)
                {
                    speed = 0f;
                }

                return position + speed * deltaTime;
            }

            speed = 0f;
            return position;
        }

        /// <summary>
        /// A critically damped spring from current to target that settles in about smoothTime;
        /// gives the new speed and the new position.
        /// </summary>
        private static float SmoothTowards(float current, float target, float speed, float smoothTime, float deltaTime, out float position)
        {
            smoothTime = Mathf.Max(0.0001f, smoothTime);
            var omega = 2f / smoothTime;
            var x = omega * deltaTime;
            var decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            var change = current - target;
            var temp = (speed + omega * change) * deltaTime;
            var newSpeed = (speed - omega * temp) * decay;
            position = target + (change + temp) * decay;
            if ((target - current > 0f) == (position > target))
            {
                position = target;
                newSpeed = (position - target) / deltaTime;
            }

            return newSpeed;
        }

        /// <summary>How far past the edge the content shows when pulled overStretching beyond it.</summary>
        private static float RubberDelta(float overStretching, float viewSize)
        {
            return (1f - 1f / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * Mathf.Sign(overStretching);
        }

        private void SetContentAnchoredPosition(Vector2 position)
        {
            var current = m_Content.anchoredPosition;
            if (!m_Horizontal)
            {
                position.x = current.x;
            }

            if (!m_Vertical)
            {
                position.y = current.y;
            }

            if (position != current)
            {
                m_Content.anchoredPosition = position;
                UpdateBounds();
            }
        }

        private void SetHorizontalNormalizedPosition(float value)
        {
            SetNormalizedPosition(value, 0);
        }

        private void SetVerticalNormalizedPosition(float value)
        {
            SetNormalizedPosition(value, 1);
        }

        private float GetNormalizedPosition(int axis)
        {
            UpdateBounds();
            var viewMin = axis == 0 ? _viewMin.x : _viewMin.y;
            var viewSize = axis == 0 ? _viewMax.x - _viewMin.x : _viewMax.y - _viewMin.y;
            var contentMin = axis == 0 ? _contentMin.x : _contentMin.y;
            var contentSize = axis == 0 ? _contentMax.x - _contentMin.x : _contentMax.y - _contentMin.y;
            if (contentSize <= viewSize + 0.0001f)
            {
                return viewMin > contentMin + 0.0001f ? 1f : 0f;
            }

            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        /// <summary>Moves the content so that the given share of its hidden part lies before the view.</summary>
        private void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }

            UpdateBounds();
            var viewMin = axis == 0 ? _viewMin.x : _viewMin.y;
            var hidden = axis == 0 ? (_contentMax.x - _contentMin.x) - (_viewMax.x - _viewMin.x) : (_contentMax.y - _contentMin.y) - (_viewMax.y - _viewMin.y);
            var contentMin = axis == 0 ? _contentMin.x : _contentMin.y;
            var shift = viewMin - value * hidden - contentMin;
            var local = m_Content.localPosition;
            if (Mathf.Abs(shift) > 0.01f)
            {
                if (axis == 0)
                {
                    local.x += shift;
                    _velocity.x = 0f;
                }
                else
                {
                    local.y += shift;
                    _velocity.y = 0f;
                }

                m_Content.localPosition = local;
                UpdateBounds();
            }
        }

        /// <summary>The move that would bring the content, shifted by delta, back inside the view.</summary>
        private Vector2 CalculateOffset(Vector2 delta)
        {
            var offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted || m_Content == null)
            {
                return offset;
            }

            if (m_Horizontal)
            {
                offset.x = AxisOffset(_contentMin.x + delta.x, _contentMax.x + delta.x, _viewMin.x, _viewMax.x);
            }

            if (m_Vertical)
            {
                offset.y = AxisOffset(_contentMin.y + delta.y, _contentMax.y + delta.y, _viewMin.y, _viewMax.y);
            }

            return offset;
        }

        private static float AxisOffset(float min, float max, float viewMin, float viewMax)
        {
            if (min > viewMin)
            {
                return viewMin - min;
            }

            if (max < viewMax)
            {
                return viewMax - max;
            }

            return 0f;
        }

        /// <summary>
        /// Reads the view's rectangle and the content's corners in view space; content smaller than
        /// the view is grown to the view's size around the content's pivot.
        /// </summary>
        private void UpdateBounds()
        {
            var view = ViewRect;
            var viewRect = view.rect;
            _viewMin = new Vector2(viewRect.x, viewRect.y);
            _viewMax = new Vector2(viewRect.x + viewRect.width, viewRect.y + viewRect.height);
            if (m_Content == null)
            {
                _contentMin = _contentMax = Vector2.zero;
                return;
            }

            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            var min = new Vector2(float.MaxValue, float.MaxValue);
            var max = new Vector2(float.MinValue, float.MinValue);
            foreach (var corner in corners)
            {
                var local = view.InverseTransformPoint(corner);
                min = new Vector2(Mathf.Min(min.x, local.x), Mathf.Min(min.y, local.y));
                max = new Vector2(Mathf.Max(max.x, local.x), Mathf.Max(max.y, local.y));
            }

            var pivot = m_Content.pivot;
            var excessX = (_viewMax.x - _viewMin.x) - (max.x - min.x);
            if (excessX > 0f)
            {
                min.x -= excessX * pivot.x;
                max.x += excessX * (1f - pivot.x);
            }

            var excessY = (_viewMax.y - _viewMin.y) - (max.y - min.y);
            if (excessY > 0f)
            {
                min.y -= excessY * pivot.y;
                max.y += excessY * (1f - pivot.y);
            }

            _contentMin = min;
            _contentMax = max;
        }

        /// <summary>Gives the scrollbars the position and the visible share of the content.</summary>
        private void UpdateScrollbars()
        {
            if (m_HorizontalScrollbar != null)
            {
                var contentWidth = _contentMax.x - _contentMin.x;
                // The handle's size here is the plain ratio of view to content. Unity first
                // subtracts the absolute out-of-bounds offset from the view size, so its handle
                // shrinks while the content is stretched past an edge; this stub's does not.
                m_HorizontalScrollbar.size = contentWidth > 0f ? Mathf.Clamp01((_viewMax.x - _viewMin.x) / contentWidth) : 1f;
                m_HorizontalScrollbar.value = horizontalNormalizedPosition;
            }

            if (m_VerticalScrollbar != null)
            {
                var contentHeight = _contentMax.y - _contentMin.y;
                m_VerticalScrollbar.size = contentHeight > 0f ? Mathf.Clamp01((_viewMax.y - _viewMin.y) / contentHeight) : 1f;
                m_VerticalScrollbar.value = verticalNormalizedPosition;
            }
        }

        private void UpdatePreviousData()
        {
            _previousPosition = m_Content.anchoredPosition;
            _previousViewMin = _viewMin;
            _previousViewMax = _viewMax;
            _previousContentMin = _contentMin;
            _previousContentMax = _contentMax;
            _hasPreviousData = true;
        }
    }
}
