/*
 * Fades an Image's alpha along an AnimationCurve, starting in Start and looping if _loop is set.
 * Each run lasts _animationTime plus a random offset drawn from _timeOffset. Only alpha is
 * written; red, green and blue are kept.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Effects
{
    [RequireComponent(typeof(Image))]
    public class AnimateImageAlphaBehaviour : MonoBehaviour
    {
        [SerializeField]
        AnimationCurve _animationInterpolationCurve;

        [SerializeField]
        float _animationTime;

        [SerializeField]
        bool _loop;

        /// <summary>
        /// x and y are the minimum and maximum of a random extra duration added to each run;
        /// negative values shorten the run.
        /// </summary>
        [SerializeField]
        private Vector2 _timeOffset;

        Coroutine _animationCoroutine;

        Image _image;

        void Awake()
        {
            _image = GetComponent<Image>();
        }

        void Start()
        {
            Animate();
        }

        public void Animate()
        {
            if (_animationCoroutine != null)
            {
                StopCoroutine(_animationCoroutine);
            }

            _animationCoroutine = StartCoroutine(AnimateCoroutine());
        }

        IEnumerator AnimateCoroutine()
        {
            var _timeElapsed = 0f;

            var offsetAnimationTime = GetOffestTime();

            // If the offset makes the total duration zero or negative, the coroutine ends at once
            // without touching alpha or looping.
            if (offsetAnimationTime > 0)
            {
                while (_timeElapsed < offsetAnimationTime)
                {
                    // Because it yields first, the first value is set one frame after starting, at
                    // 0 elapsed.
                    yield return null;

                    // Progress is divided by _animationTime, not by the total, so it goes past 1
                    // when the offset is positive. For example, time 1 with offset 0.5 samples the
                    // curve up to about 1.5.
                    var percentComplete = _timeElapsed / _animationTime;

                    SetPropertyValue(percentComplete);

                    _timeElapsed += Time.deltaTime;
                }

                // Snaps to the curve value at 1, so the end state does not depend on frame timing.
                SetPropertyValue(1f);
                // With _animationCoroutine already null, a looping Animate skips stopping the
                // coroutine that is calling it, and the new run draws a fresh offset.
                _animationCoroutine = null;

                if (_loop)
                {
                    Animate();
                }
            }
        }

        void SetPropertyValue(float percentComplete)
        {
            var newAlpha = _animationInterpolationCurve.Evaluate(percentComplete);

            var newColor = new Vector4(_image.color.r, _image.color.g, _image.color.b, newAlpha);

            _image.color = newColor;
        }

        float GetOffestTime()
        {
            var offsetAnimationTime = UnityEngine.Random.Range(_timeOffset.x, _timeOffset.y);   

            return _animationTime + offsetAnimationTime;
        }
    }
}
