/*
 * Drives an Animator from an animation evaluator in a one-shot sequence. The first Ended sets the
 * start trigger unless only the out transition should trigger, and the handler then moves to
 * Started, whose first occurrence sets the end trigger and unsubscribes.
 */
using System;
using UnityEngine;

public class SetTransitionTriggerInAnimatorControlerOnAbstractAniamtionEvaluationEventsBehaviour : MonoBehaviour
{
  [SerializeField] private Animator _animator;
  [SerializeField] private AbstractAnimationEvaluatiorBehaviour _animation;
  [SerializeField] private bool _onlyTriggerOnTransitionOut;

  private void Awake()
  {
    _animation.Ended += Animation_Ended;
  }

  private void Animation_Ended(object sender, EventArgs e)
  {
    if (!_onlyTriggerOnTransitionOut)
    {
      _animator.SetTrigger("start");
    }
    if (_animation != null)
    {
      _animation.Ended -= Animation_Ended;
    }
    RegisterForStartedEvent();
  }

  

  private void RegisterForStartedEvent()
  {
    _animation.Started += Animation_Started;
  }

  private void Animation_Started(object sender, EventArgs e)
  {
    _animator.SetTrigger("end");
    if (_animation != null)
    {
      _animation.Started -= Animation_Started;
    }    
  }
}
