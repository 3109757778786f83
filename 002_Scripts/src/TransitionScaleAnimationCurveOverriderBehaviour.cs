/*
 * Swaps the curve of a scale animation each time it starts: the first start gets the in curve and
 * every later start gets the out curve. The counter never resets, so a third or fourth start still
 * uses the out curve.
 */
using UnityEngine;

public class TransitionScaleAnimationCurveOverriderBehaviour : MonoBehaviour
{
    [SerializeField] private AnimateTransfromScaleBehaviour _scaleAnimation;
    [SerializeField] private AnimationCurve _inCurve;
    [SerializeField] private AnimationCurve _outCurve;

    private int _startCount;

    private void Awake()
    {
        _scaleAnimation.Started += ScaleAnimation_Started;
    }

    private void ScaleAnimation_Started(object sender, System.EventArgs e)
    {
        if(_startCount == 0)
        {
            _scaleAnimation.Curve = _inCurve;
        }
        else
        {
            _scaleAnimation.Curve = _outCurve;
        }

        _startCount++;
    }

    private void OnDestroy()
    {
        if(_scaleAnimation != null)
        {
            _scaleAnimation.Started -= ScaleAnimation_Started;
        }
    }
}
