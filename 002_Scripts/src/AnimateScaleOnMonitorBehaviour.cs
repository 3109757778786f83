/*
 * Scales this RectTransform uniformly along a curve whenever the assigned monitor reports. Awake
 * subscribes and caches the RectTransform, and OnDestroy unsubscribes. Each report starts a fresh
 * coroutine that writes the curve value as the scale every frame for the set time and finishes on
 * the curve at 1.
 */
using System;
using System.Collections;
using ModulePresentationV2;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class AnimateScaleOnMonitorBehaviour : MonoBehaviour
{
    [SerializeField]
    AnimationCurve _scaleAnimationCurve;

    [SerializeField]
    AbstractMonitorBehaviour _monitor;

    RectTransform _rectTransformToScale;

    [SerializeField]
    float _scaleTime;

    void Awake()
    {
        _monitor.Reported += monitor_Reported;
        _rectTransformToScale = transform as RectTransform;
    }

    private void monitor_Reported(object sender, EventArgs e)
    {
        Animate();
    }

    public void Animate()
    {
        StartCoroutine(AnimateCoroutine());
    }
    
    IEnumerator AnimateCoroutine()
    {
        var _timeElapsed = 0.0f;

        while (_timeElapsed < _scaleTime)
        {
            yield return null;

            // Time is added after sampling, so the first frame uses the curve at 0 and every loop
            // sample stays below 1. The final call after the loop covers 1.
            var percentComplete = _timeElapsed / _scaleTime;

            SetPropertyValue(percentComplete);


            _timeElapsed += Time.deltaTime;
        }

        SetPropertyValue(1);
    }

    private void SetPropertyValue(float percentComplete)
    {   
        var value = _scaleAnimationCurve.Evaluate(percentComplete);

        var factor = Vector3.one * value;
        _rectTransformToScale.localScale = factor;
    }

    void OnDestroy()
    {
        if (_monitor != null)
        {
            _monitor.Reported -= monitor_Reported;
        }
    }
}
