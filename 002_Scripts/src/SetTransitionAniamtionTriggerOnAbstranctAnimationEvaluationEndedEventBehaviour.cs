/*
 * Holds serialized references, set in the editor, to an end trigger name, an Animator, a monitor
 * and an animation evaluator.
 */
using ModulePresentationV2;
using UnityEngine;

public class SetTransitionAniamtionTriggerOnAbstranctAnimationEvaluationEndedEventBehaviour : MonoBehaviour
{
  [SerializeField] private string _endTrigger;
  [SerializeField] private Animator _animator;
  [SerializeField] private AbstractMonitorBehaviour _monitor;
  [SerializeField] private AbstractAnimationEvaluatiorBehaviour _animation;

  private void Awake()
  {
  }
  
}
