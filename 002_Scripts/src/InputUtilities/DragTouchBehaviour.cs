/*
 * Tracks one pointer on a UI rectangle. It reports the pointer position normalized across the
 * rectangle, the offset from where the touch started, and a smoothed speed. Pointer-down starts
 * tracking only when no touch is held. Later drag and up events count only for that pointer ID.
 * Drag events add up distance moved. Update turns each frame's distance into a speed, blends it
 * into the running average, and raises PositionChanged, so at most one change event fires per
 * frame. TouchStarted and TouchEnded mark the start and end of each touch.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace InputUtilities {
    /// <summary>
    /// Awake throws this when the object has no RectTransform, because normalizing needs the
    /// rectangle's size.
    /// </summary>
    [Serializable]
    class NotARectTransformException : Exception {
        public NotARectTransformException() : base("Can only be placed on a game object with a RectTransform, such as a UI component.") {

        }
    }

    public class DragTouchBehaviour : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IPositionChangedReporter {
        
        [SerializeField]
        private Canvas _canvas;
        
        /// <summary>
        /// Stays null for overlay canvases or when no canvas is set, which is the camera that
        /// screen-to-rectangle conversion expects for screen-space overlay.
        /// </summary>
        private Camera _camera;

        #region Velocity Averaging Fields

        /// <summary>
        /// This value adjusts the velocity average of drag movements.
        /// A higher value weighs the value toward the average, and a lower value weighs it toward the latest sample.
        /// </summary>
        [Tooltip("This value adjusts the velocity average of drag movements. A higher value weighs the value toward the average, and a lower value weighs it toward the latest sample.")]
        [SerializeField, Range(0f, 1f)]
        private float _velocityAlpha = 0.7f;

        #endregion

        private RectTransform _rectTransform;

        /// <summary>
        /// _pressed marks whether a touch is held. _trackedTouch resets to 0 between touches, and 0
        /// is also a real pointer ID.
        /// </summary>
        private bool _pressed;
        private int _trackedTouch;

        /// <summary>
        /// The event data stored at pointer-down. Drag reads position from this object, not from
        /// the event passed to OnDrag.
        /// </summary>
        private PointerEventData _touch;

        private Vector2 _initialPosition;
        private Vector2 _touchDelta;

        private Vector2 _screenPosition;
        private Vector2 _normalizedPosition;

        /// <summary>
        /// _velocityDistance holds normalized distance moved since the last Update.
        /// _velocityAverage is the smoothed speed in normalized units per second.
        /// </summary>
        private float _velocityAverage;
        private float _velocityDistance;
        private Vector2 _lastPosition;

        [SerializeField]
        private bool _shouldClamp = true;

        #region Events

        public event EventHandler<PositionEventArgs> PositionChanged;
        public event EventHandler<PositionEventArgs> TouchStarted;
        public event EventHandler<PositionEventArgs> TouchEnded;
        #endregion

        #region Properties

        /// <summary>
        /// A non-overlay canvas supplies its world camera. An overlay canvas or null leaves the
        /// previous camera in place, whereas Awake clears it.
        /// </summary>
        public Canvas Canvas {
            set {
                _canvas = value;

                if (_canvas != null && _canvas.renderMode != RenderMode.ScreenSpaceOverlay) {
                    _camera = _canvas.worldCamera;
                }
            }
        }

        public Camera Camera {
            get { return _camera; }
        }

        /// <summary>
        /// While true, pointer-down and pointer-up are ignored. Drags of a touch already held and
        /// the per-frame updates still run.
        /// </summary>
        public bool IsPaused {
            get; set;
        }
        #endregion

        private void Awake() {
            RectTransform rTransform = transform as RectTransform;
            if (rTransform == null) {
                throw new NotARectTransformException();
            }
            _rectTransform = rTransform;

            if (_canvas == null || _canvas.renderMode == RenderMode.ScreenSpaceOverlay) {
                _camera = null;
            } else {
                _camera = _canvas.worldCamera;
            }
        }

        private void Update() {

            // Frames with no new movement raise nothing, and the average keeps its last value
            // rather than decaying.
            if (_velocityDistance != 0 && _pressed) {
                AverageVelocity(Time.deltaTime);
                _velocityDistance = 0;
                SendPositionChangedEvent();
            }
        }

        public void OnDrag(PointerEventData eventData) {
            if (ShouldHandleTouch(eventData.pointerId)) {
                Drag();
            }
        }

        private bool ShouldHandleTouch(int currentTouchID) {
            return _trackedTouch == currentTouchID;
        }

        private bool ShouldStartTouch() {
            return !_pressed;
        }

        private void Drag() {
            
            _screenPosition = _touch.position;

            _normalizedPosition = GetNormalizedTouchPosition(_touch.position);

            // Delta is measured from the start point, not from the previous event. A touch
            // starting at (0, 0) and dragged to (0.5, -0.2) gives that delta.
            Vector2 currentDelta = new Vector2(_normalizedPosition.x - _initialPosition.x,
                _normalizedPosition.y - _initialPosition.y);

            // Only a delta that NearlyEqual judges as changed adds distance. _lastPosition still
            // moves on every call.
            if (IsNewDelta(currentDelta)) {
                _touchDelta = currentDelta;

                _velocityDistance += (_normalizedPosition - _lastPosition).magnitude;
            }

            _lastPosition = _normalizedPosition;
        }

        private void AverageVelocity(float time) {

            float averageVelocity = GetVelocityAverage(time);

            // A zero result keeps the previous average.
            _velocityAverage = averageVelocity != 0 ? averageVelocity : _velocityAverage;
        }

        /// <summary>
        /// When the previous average is 0, as after a reset, the raw speed is used as is. Example:
        /// alpha 0.7, average 2, and 0.05 moved in 0.02 s gives a raw speed of 2.5, so the new
        /// value is 0.7 * 2 + 0.3 * 2.5 = 2.15.
        /// </summary>
        private float GetVelocityAverage(float time) {
            float averageVelocity = _velocityDistance / time;

            if (_velocityAverage != 0) {
                averageVelocity = _velocityAlpha * _velocityAverage + (1 - _velocityAlpha) * averageVelocity;
            }
            return averageVelocity;
        }

        private bool IsNewDelta(Vector2 oldDelta) {
            return !_touchDelta.x.NearlyEqual(oldDelta.x) || !_touchDelta.y.NearlyEqual(oldDelta.y);
        }

        private void SendPositionChangedEvent() {
            if (PositionChanged != null) {
                PositionChanged(this, new PositionEventArgs()
                {
                    Touch = _touch,
                    Delta = _touchDelta,
                    ScreenTouchPosition = _screenPosition,
                    NormalizedTouchPosition = _normalizedPosition,
                    Velocity = _velocityAverage
                });
            }
        }

        public void OnPointerDown(PointerEventData eventData) {

            if (IsPaused || !ShouldStartTouch()) {
                return;
            }

            StartTouch(eventData);
        }

        public void OnPointerUp(PointerEventData eventData) {

            if (IsPaused || !ShouldResetTouch(eventData.pointerId)) {
                return;
            }

            ResetTouch();
        }

        /// <summary>
        /// Values are cleared first, so TouchStarted carries a zero delta. The initial and last
        /// positions both begin at the touch point.
        /// </summary>
        private void StartTouch(PointerEventData eventData) {

            ResetCommonValues();

            _pressed = true;
            _trackedTouch = eventData.pointerId;
            _touch = eventData;

            _screenPosition = eventData.position;

            _normalizedPosition = GetNormalizedTouchPosition(_screenPosition);
            _initialPosition = _normalizedPosition;
            _lastPosition = _normalizedPosition;

            if (TouchStarted != null) {
                TouchStarted(this, new PositionEventArgs()
                {
                    Touch = _touch,
                    Delta = _touchDelta,
                    ScreenTouchPosition = _screenPosition,
                    NormalizedTouchPosition = _normalizedPosition
                });
            }
        }

        private bool ShouldResetTouch(int currentTouchID) {
            return _pressed && _trackedTouch == currentTouchID;
        }

        /// <summary>
        /// Ends the touch from code whatever the pointer is, even while paused. TouchEnded fires
        /// only if a touch was held.
        /// </summary>
        public void EndTouches() {
            ResetTouch();
        }

        private void ResetTouch() {

            // The delta is copied before the reset clears it, so TouchEnded reports the final
            // offset from the start.
            Vector2 delta = _touchDelta;
            ResetCommonValues();

            if (_pressed && TouchEnded != null) {
                TouchEnded(this, new PositionEventArgs()
                {
                    Touch = _touch,
                    Delta = delta
                });
            }

            _pressed = false;
        }

        private void ResetCommonValues() {
            _trackedTouch = default(int);
            _initialPosition.Set(0, 0);
            _touchDelta.Set(0, 0);
            _screenPosition.Set(0, 0);
            _normalizedPosition.Set(0, 0);
            // Zeroing the average makes each touch's speed start fresh.
            _velocityAverage = 0;
        }

        /// <summary>
        /// Maps the point into the rectangle's local space and divides by half its size. With a
        /// centered pivot, the edges give -1 and 1; a 200-wide rectangle at local x 50 gives 0.5.
        /// Clamping caps values when the pointer leaves the rectangle.
        /// </summary>
        private Vector2 GetNormalizedTouchPosition(Vector2 dragPoint) {

            Vector2 localTouchPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, dragPoint, _camera, out localTouchPoint);
            Vector2 rectSize = _rectTransform.rect.size * 0.5f;
            float x = localTouchPoint.x / rectSize.x;
            float y = localTouchPoint.y / rectSize.y;

            if (_shouldClamp) {
                x = Mathf.Clamp(x, -1f, 1f);
                y = Mathf.Clamp(y, -1f, 1f);
            }

            return new Vector2(x, y);
        }
    }
}
