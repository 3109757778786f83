/*
 * Each frame, colors a target with a blend that moves from _startColor toward _flickerColor along
 * a curve over elapsed time, plus an additive tint. Optional pointer down and up reporters only
 * swap which tint is added; Update does all the coloring.
 */
using System;
using Effects;
using UnityEngine;
using Utilities;

namespace UI
{
    public class AnimateColorizableOnBehaviourReport : MonoBehaviour
    {
        [SerializeField]
        private float _flickerTime;
        [SerializeField]
        float _pointerInteractionTime;

        [SerializeField]
        private AnimationCurve _flickerAnimationCurve;
        [SerializeField]
        private AbstractThingWithColorBehaviour _colorizableThing;
        [SerializeField]
        private Color _startColor;
        [SerializeField]
        private Color _flickerColor;

        [SerializeField]
        Color _additiveColorOnTouch;
        [SerializeField]
        Color _additiveColorOnNoTouch;
        /// <summary>
        /// Starts as the default Color with all channels zero, so no tint is added until the first
        /// pointer event.
        /// </summary>
        Color _currentAdditiveColor;
        [SerializeField]
        private ReportOnPointerUpBehaviour _pointerUpMonitor;
        [SerializeField]
        private ReportOnPointerDownBehaviour _pointerDownMonitor;

        Color _lerpedColor;
        /// <summary>
        /// Keeps growing and is never reset, so the curve input passes 1 after _flickerTime
        /// seconds. From then on, the curve's wrap mode decides the result.
        /// </summary>
        float _timeElapsed;

        void Awake()
        {
            RegisterOptionalMonitors();
        }

        void RegisterOptionalMonitors()
        {
            if (_pointerUpMonitor != null)
            {
                _pointerUpMonitor.Reported += PointerUpMonitor_Reported;
            }

            if (_pointerDownMonitor != null)
            {
                _pointerDownMonitor.Reported += PointerDownMonitor_Reported;
            }
        }

        void UnregisterOptionalMonitors()
        {
            if (_pointerUpMonitor != null)
            {
                _pointerUpMonitor.Reported -= PointerUpMonitor_Reported;
            }

            if (_pointerDownMonitor != null)
            {
                _pointerDownMonitor.Reported -= PointerDownMonitor_Reported;
            }
        }

        void PointerDownMonitor_Reported(object sender, EventArgs e)
        {
            _currentAdditiveColor = _additiveColorOnTouch;
        }

        void PointerUpMonitor_Reported(object sender, EventArgs e)
        {
            _currentAdditiveColor = _additiveColorOnNoTouch;
        }

        void Update()
        {
            _timeElapsed += Time.deltaTime;

            // For example, with _flickerTime 2 at 1 second, the curve is sampled at 0.5.
            // Color.Lerp clamps the curve value to the range 0 to 1.
            _lerpedColor = Color.Lerp(_startColor, _flickerColor, _flickerAnimationCurve.Evaluate(_timeElapsed / _flickerTime));
            // Color addition sums every channel, alpha included, and the result can exceed 1.
            _lerpedColor += _currentAdditiveColor;
            _colorizableThing.SetColor(_lerpedColor);
        }

        void OnDestroy()
        {
            // Uses the same null checks as registration, so only assigned reporters are
            // unsubscribed.
            UnregisterOptionalMonitors();
        }
    }
}
