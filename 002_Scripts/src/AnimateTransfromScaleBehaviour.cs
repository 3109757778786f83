/*
 * Maps a curve sample to a uniform local scale on the assigned transform, and can halt a running
 * animation coroutine.
 */
using UnityEngine;

public class AnimateTransfromScaleBehaviour : AbstractAnimationEvaluatiorBehaviour
{
    [SerializeField]
    Transform _transform;

    [SerializeField]
    AnimationCurve _curve;

    public AnimationCurve Curve
    {
        get
        {
            return _curve;
        }
        set
        {
            _curve = value;
        }
    }

    public override void Evauluate(float percentComplete)
    {
        var value = Curve.Evaluate(percentComplete);

        // A curve value of 1.2 gives a scale of (1.2, 1.2, 1.2).
        _transform.localScale = Vector3.one * value;
    }

    public void StopAnimation()
    {
        if (_animationCoroutine != null)
        {
            StopCoroutine(_animationCoroutine);
            // Cleared so that a second stop call does nothing.
            _animationCoroutine = null;
        }
    }
}
