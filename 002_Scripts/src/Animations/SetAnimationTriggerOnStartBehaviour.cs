/*
 * On Start, fires the configured trigger on the assigned Animator and then reports through the
 * monitor base. With no Animator it only logs and never reports.
 */
using ModulePresentationV2;
using Attributes;
using UnityEngine;

namespace Animations
{
	public class SetAnimationTriggerOnStartBehaviour : AbstractMonitorBehaviour
	{
		[SerializeField][Require]
		Animator _animator;

		[SerializeField]
		string _triggerName;

		public string TriggerName
		{
			set { _triggerName = value; }
		}

		void Start () 
		{
			if (_animator != null)
			{
				_animator.SetTrigger(_triggerName);
				OnReported(System.EventArgs.Empty);
			}
			else
			{
				Debug.Log("SetAnimationTriggerOnStartBehaviour: no animator set");
			}
		}
	}
}
