/*
 * Runnable that sets the named trigger on the assigned Animator each time Run is called.
 */
using Runnables;
using UnityEngine;

namespace Scripts.Animations
{
	public class SetAnimationTriggerRunnableBehaviour : AbstractRunnableBehaviour
	{
		[SerializeField]
		Animator _animator;

		[SerializeField]
		string _triggerName;

		public override void Run ()
		{
			_animator.SetTrigger(_triggerName);
		}
	}
}
