/*
 * Sets named triggers on the Animator attached to the same object.
 */
using UnityEngine;

namespace Scripts.Animation
{
  /// <summary>
  /// <see cref="AnimationEventRelayBehavior"/>
  /// </summary>
    [RequireComponent(typeof(Animator))]
  public class SetAnimatorTriggerBehaviour : MonoBehaviour
  {
    Animator _animator;
    /// <summary>
    /// Cached once. RequireComponent ensures an Animator exists to fetch.
    /// </summary>
    private void Awake()
    {
      _animator = GetComponent<Animator>();
    }

    public void SetTrigger(string triggerName)
    {
      _animator.SetTrigger(triggerName);
    }
  }
}
