/*
 * Raises StateEntered or StateExited when the Animator enters or exits the state this behaviour is
 * attached to. The AnimatorStateInfo is wrapped in event args; the animator and layer index are
 * not passed on.
 */
using UnityEngine;
using System;
using ModuleStateMachine;

namespace AnimatorUtilities
{
	public class ReportStateEnterAndExitStateMachineBehaviour : StateMachineBehaviour, IAnimatorStateChangedReporter
	{
		public event EventHandler<AnimatorStateChangedEventArgs> StateEntered;

		public event EventHandler<AnimatorStateChangedEventArgs> StateExited;

		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			SendStateEnteredEvent(stateInfo);
		}

		void SendStateEnteredEvent(AnimatorStateInfo stateInfo)
		{
			// The null check skips raising when no handler is subscribed.
			if (StateEntered != null)
			{
				StateEntered(this, new AnimatorStateChangedEventArgs {StateInfo = stateInfo});
			}
		}

		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			SendStateExitedEvent(stateInfo);
		}

		void SendStateExitedEvent(AnimatorStateInfo stateInfo)
		{
			if(StateExited != null)
			{
				StateExited(this, new AnimatorStateChangedEventArgs {StateInfo = stateInfo});
			}
		}
	}
}
