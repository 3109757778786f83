/*
 * Animates a material color by sampling a gradient over a set duration, optionally from Start and
 * optionally repeating. Animate restarts the coroutine, which writes one gradient sample per frame
 * and then writes the gradient sampled at the end value, before looping if asked.
 */
using UnityEngine;
using System.Collections;

public class AnimateMaterialColorBehaviour : MonoBehaviour
{
    [SerializeField]
    Material _material;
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

    Coroutine _animationCoroutine;

    void Awake()
    {
        _propertyId = Shader.PropertyToID(_colorName);
    }

    void Start()
    {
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

        _material.SetColor(_propertyId, Color.clear);
    }

    /// <summary>
    /// With a 2 s duration and 0.5 s frames, samples land at 0, 0.25, 0.5 and 0.75, and then comes
    /// the end value. The first write happens one frame after Animate.
    /// </summary>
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

        // With a zero or negative duration the loop never yields, so this wait stops a looping
        // restart from recursing within a single frame.
        if (_animationDuration <= 0)
        {
            yield return null;
        }

        Loop();
    }

    private void SetPropertyValue(float percentComplete)
    {   
        var value = _grad.Evaluate(percentComplete);

        _material.SetColor(_propertyId, value);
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
