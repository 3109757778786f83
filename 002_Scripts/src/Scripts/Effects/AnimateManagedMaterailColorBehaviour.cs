/*
 * Sweeps a color property on the material owned by an AbstractMaterialManagerBehaviour through a
 * Gradient over _animationDuration seconds, optionally on Start and optionally looping. The
 * material copy is fetched in Start, which relies on the manager's Awake having created it.
 * Animate, ResetColor and OnDestroy all use that copy.
 */
using System.Collections;
using Effects;
using UnityEngine;

namespace Scripts.Effects
{
    public class AnimateManagedMaterailColorBehaviour : MonoBehaviour
    {
        [SerializeField]
        AbstractMaterialManagerBehaviour _materialManager;

        [SerializeField]
        string _colorName;

        [SerializeField]
        float _animationDuration;

        [SerializeField]
        Gradient _grad;

        [SerializeField]
        float _endValue;

        [SerializeField]
        bool _playOnStart;

        [SerializeField]
        bool _loop;

        int _propertyId;

        Material _material;
        Coroutine _animationCoroutine;

        void Awake()
        {
            // The property ID is cached once from the serialized name, so changing _colorName
            // later has no effect.
            _propertyId = Shader.PropertyToID(_colorName);
        }

        void Start()
        {
            _material = _materialManager.MaterialInstance;

            if (_playOnStart)
            {
                Animate();
            }
        }

        public void Animate()
        {
            if (_animationCoroutine != null)
            {
                StopCoroutine(_animationCoroutine);
            }

            _animationCoroutine = StartCoroutine(AnimateCoroutine());
        }

        public void ResetColor()
        {
            if (_animationCoroutine != null)
            {
                StopCoroutine(_animationCoroutine);
            }

            // Stops any running animation and sets the property to Color.clear, with every channel
            // zero.
            _material.SetColor(_propertyId, Color.clear);
        }

        IEnumerator AnimateCoroutine()
        {
            var _timeElapsed = 0f;

            while (_timeElapsed < _animationDuration)
            {
                yield return null;

                // A time fraction from 0 up to just under 1 picks the gradient color.
                var percentComplete = _timeElapsed / _animationDuration;

                SetPropertyValue(percentComplete);

                _timeElapsed += Time.deltaTime;
            }

            // _endValue is a position on the gradient, not a color. For example, 1 shows the
            // gradient's last color and 0 snaps back to its first.
            SetPropertyValue(_endValue);

            // With zero or negative duration the loop body never runs. This extra frame wait keeps
            // looping from restarting endlessly within a single frame.
            if (_animationDuration <= 0)
            {
                yield return null;
            }

            Loop();
        }

        void SetPropertyValue(float percentComplete)
        {
            Color newColor = _grad.Evaluate(percentComplete);
            _material.SetColor(_propertyId, newColor);
        }

        void Loop()
        {
            if (_loop)
            {
                Animate();
            }
        }

        void OnDestroy()
        {
            _material.SetFloat(_propertyId, 0);
        }
    }
}
