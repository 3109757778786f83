/*
 * Collects every ReportStateEnterAndExitStateMachineBehaviour on an Animator once, at
 * construction, and re-raises their enter and exit events with itself as sender. Behaviours added
 * later are not followed. UnregisterEvents must be called to detach from the collected behaviours.
 */
using UnityEngine;
using AnimatorUtilities;
using System;

namespace ModuleStateMachine
{
	public class AnimatorStateChangedReporter : IAnimatorStateChangedReporter
	{
		Animator _animator;

		ReportStateEnterAndExitStateMachineBehaviour[] _stateMachineBehaviours; 

		public AnimatorStateChangedReporter (Animator animator)
		{
			_animator = animator;
			_stateMachineBehaviours = _animator.GetBehaviours<ReportStateEnterAndExitStateMachineBehaviour>();
			foreach(ReportStateEnterAndExitStateMachineBehaviour stateMachineBehaviour in _stateMachineBehaviours)
			{
				stateMachineBehaviour.StateEntered += StateMachineBehaviour_StateEntered;
				stateMachineBehaviour.StateExited += StateMachineBehaviour_StateExited;
			}
		}

		public event EventHandler<AnimatorStateChangedEventArgs> StateEntered;

		public event EventHandler<AnimatorStateChangedEventArgs> StateExited;

		/// <summary>
		/// Setting Animator only replaces the stored reference; the subscribed behaviours remain
		/// those found in the constructor.
		/// </summary>
		public Animator Animator
		{
			set { _animator = value; }
		}

		void StateMachineBehaviour_StateEntered (object sender, AnimatorStateChangedEventArgs e)
		{
			if (StateEntered != null)
			{
				StateEntered(this, e);
			}
		}

		void StateMachineBehaviour_StateExited (object sender, AnimatorStateChangedEventArgs e)
		{
			if (StateExited != null)
			{
				StateExited(this, e);
			}
		}

		public void UnregisterEvents()
		{
			// Removes only the links to the state machine behaviours; handlers on this object's
			// own events stay attached.
			foreach (ReportStateEnterAndExitStateMachineBehaviour stateMachineBehaviour in _stateMachineBehaviours)
			{
				stateMachineBehaviour.StateEntered -= StateMachineBehaviour_StateEntered;
				stateMachineBehaviour.StateExited -= StateMachineBehaviour_StateExited;
			}
		}
	}
}
