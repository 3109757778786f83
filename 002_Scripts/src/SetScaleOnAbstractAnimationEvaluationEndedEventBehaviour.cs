/*
 * When the watched animation evaluator raises Ended, lerps a transform's local scale from its
 * current value to a target over a set time. With _doOnce set, only the first Ended event
 * animates.
 */
using System;
using System.Collections;
using UnityEngine;

public class SetScaleOnAbstractAnimationEvaluationEndedEventBehaviour : MonoBehaviour
{
  [SerializeField] private AbstractAnimationEvaluatiorBehaviour _animation;
  [SerializeField] private Transform _transfromToScale;

  [SerializeField] private Vector3 _SetScale;
  [SerializeField] private float _lerpTime;

  [SerializeField] private bool _doOnce;

  public Coroutine _animationCoroutine;
  Vector3 _startScale;
  private int _count = 0;

  void Awake()
  {
    _animation.Ended += Animation_Ended;
  }

  private void Animation_Ended(object sender, EventArgs e)
  {
    if (_doOnce)
    {
      if (_count < 1)
      {
        Animate();
      }
      _count++;
    }
    else
    {
      Animate();
    }
  }

  void Animate()
  {
    _startScale = _transfromToScale.localScale;
    _animationCoroutine = StartCoroutine(AnimateCoroutine());
  }

  /// <summary>
  /// Yields before each step, so the first frame applies 0%. With _lerpTime 0.5 and 0.1 s frames it
  /// applies 0, 20, 40, 60 and 80%, then snaps to the target. A zero or negative _lerpTime snaps at
  /// once.
  /// </summary>
  IEnumerator AnimateCoroutine()
  {
    float _timeElapsed = 0;
    while (_timeElapsed < _lerpTime)
    {
      yield return null;
      float percentComplete = _timeElapsed / _lerpTime;
      _transfromToScale.localScale = Vector3.Lerp(_startScale, _SetScale, percentComplete);
      _timeElapsed += Time.deltaTime;
    }
    _transfromToScale.localScale = _SetScale;
  }
}
