/*
 * Singleton holding the shared transition settings that controllers read when they are set to take
 * settings from it. Each controller adapts them to its group: the stagger is divided by its child
 * count, and 0.01 s per child is taken off each duration.
 */
using UnityEngine;

public class TransitionControlerSettingsProviderBehaviour : SingletonBehaviour<TransitionControlerSettingsProviderBehaviour>
{
  /// <summary>
  /// This is the total stagger for a group, not a per-object delay, so 2 s over 8 children gives
  /// 0.25 s between starts.
  /// </summary>
  [SerializeField] private float _delayBetweenAnimationStarts;
  [SerializeField] private Gradient _transitionInGradient;
  [SerializeField] private AnimationCurve _transitionInCurve;
  [SerializeField] private float _transitionInAnimationDuration;
  [SerializeField] private Gradient _transitionOutGradient;
  [SerializeField] private AnimationCurve _transitionOutCurve;
  [SerializeField] private float _transitionOutAnimationDuration;
  [SerializeField] private GameObject _backFlowPrefab;

  public float DelayBetweenAnimationStarts { get { return _delayBetweenAnimationStarts; } }
  public Gradient TransitionInGradient { get { return _transitionInGradient; } }
  public AnimationCurve TransitionInCurve { get { return _transitionInCurve; } }
  public float TransitionInAnimationDuration { get { return _transitionInAnimationDuration; } }
  public Gradient TransitionOutGradient { get { return _transitionOutGradient; } }
  public AnimationCurve TransitionOutCurve { get { return _transitionOutCurve; } }
  public float TransitionOutAnimationDuration { get { return _transitionOutAnimationDuration; } }
  public GameObject BackFlowPrefab { get { return _backFlowPrefab; } }
}
