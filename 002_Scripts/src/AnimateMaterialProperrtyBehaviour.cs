/*
 * Drives a float material property along an animation curve over a set duration, optionally from
 * Start and optionally repeating. Awake caches the property id and the material's starting value,
 * and OnDestroy writes that value back. Each coroutine frame samples the curve at elapsed time
 * over duration, and the run ends on the curve sampled at the end value.
 */
using UnityEngine;
using System.Collections;

public class AnimateMaterialProperrtyBehaviour : MonoBehaviour
{
    [SerializeField]
    Material _material;
    [SerializeField]
    string _propertyName;
    [SerializeField]
    float _animationDuration;
    [SerializeField]
    AnimationCurve _animationInterpolationCurve;
    [SerializeField]
    float _endValue;
    [SerializeField]
    bool _animateOnStart;
    [SerializeField]
    bool _loop;

    int _propertyId;

    Coroutine _animationCoroutine;

    float _startValue;

    void Awake()
    {
        _propertyId = Shader.PropertyToID(_propertyName);
        _startValue = _material.GetFloat(_propertyId);
    }

    private void Start()
    {
        // Zeroes the property before any optional animation, so a run starts from 0 rather than
        // from the value saved in Awake.
        ResetColor();
        if (_animateOnStart)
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

        _material.SetFloat(_propertyId, 0);
    }

    IEnumerator AnimateCoroutine()
    {
        var _timeElapsed = 0.0f;

        while (_timeElapsed < _animationDuration)
        {
            yield return null;

            var percentComplete = _timeElapsed / _animationDuration;

            SetPropertyValue(percentComplete);


            _timeElapsed += Time.deltaTime;
        }

        SetPropertyValue(_endValue);

        if (_animationDuration <= 0)
        {
            // Without this wait, a zero-duration loop would restart without ever yielding and
            // recurse within one frame.
            yield return null;
        }

        if (_loop)
        {
            // Cleared so Animate does not try to stop the coroutine that is running this code.
            _animationCoroutine = null;
            Animate();
        }
    }

    private void SetPropertyValue(float percentComplete)
    {   
        var value = _animationInterpolationCurve.Evaluate(percentComplete);

        _material.SetFloat(_propertyId, value);
    }

    void OnDestroy()
    {
        _material.SetFloat(_propertyId, _startValue);
    }

}
