/*
 * Classifies each finished touch from DragTouchBehaviour as a tap or a horizontal swipe. It uses
 * how long the touch was held and its final horizontal offset in normalized units. The timer
 * restarts on touch start and grows every frame. The end handler checks the tap rule first.
 */
using System;
using UnityEngine;

namespace InputUtilities {
    public class TapSwipeDetectorBehaviour : MonoBehaviour {

        [SerializeField]
        private DragTouchBehaviour _dragTouchBehaviour;

        private float _elapsedTime;

        [SerializeField]
        private float _minSwipeDuration = 1;

        [SerializeField]
        private float _minTapDuration = 0.5f;

        [SerializeField]
        private float _maxTapPositionDelta = 0.1f;

        [SerializeField]
        private float _minSwipePositionDelta = 0.2f;

        public event EventHandler<RightLeftSwipeArgs> SwipeOccurred;
        public event EventHandler<EventArgs> TapOccurred;

        /// <summary>
        /// Subscribes in Awake, so _dragTouchBehaviour must be assigned before this object wakes.
        /// </summary>
        private void Awake() {
            _dragTouchBehaviour.TouchStarted += _dragTouchBehaviour_TouchStarted;
            _dragTouchBehaviour.TouchEnded += _dragTouchBehaviour_TouchEnded;
        }

        private void OnDestroy() {
            if (_dragTouchBehaviour != null) {
                _dragTouchBehaviour.TouchStarted -= _dragTouchBehaviour_TouchStarted;
                _dragTouchBehaviour.TouchEnded -= _dragTouchBehaviour_TouchEnded;
            }
        }

        private void Update() {
            _elapsedTime += Time.deltaTime;
        }

        void _dragTouchBehaviour_TouchStarted(object sender, PositionEventArgs e) {
            _elapsedTime = 0;
        }

        void _dragTouchBehaviour_TouchEnded(object sender, PositionEventArgs e) {
            // With the defaults, 0.3 s held and delta x 0.05 is a tap, and 0.8 s with delta x -0.4
            // is a left swipe. A touch of 0.8 s with delta x 0.05 raises nothing. Vertical
            // movement is never checked.
            if (_elapsedTime < _minTapDuration && Math.Abs(e.Delta.x) < _maxTapPositionDelta) {
                if (TapOccurred != null) {
                    TapOccurred(this, new EventArgs());
                }
            } else if (_elapsedTime < _minSwipeDuration &&
                Math.Abs(e.Delta.x) > _minSwipePositionDelta) {
                if (SwipeOccurred != null) {
                    SwipeOccurred(this, new RightLeftSwipeArgs()
                    {
                        SwipedRight = e.Delta.x > 0
                    });
                }
            }
        }
    }

    /// <summary>
    /// SwipedRight is true when the final horizontal delta is positive.
    /// </summary>
    public class RightLeftSwipeArgs : EventArgs {

        public RightLeftSwipeArgs() {
            
        }
        public bool SwipedRight { get; set; }
    }
}
