/*
 * Exposes an AnimatorStateChangedReporter as a component. Awake builds it over the assigned
 * Animator and re-raises its StateEntered and StateExited events with this component as sender.
 * OnDestroy detaches the reporter from the animator's state machine behaviours and then
 * unsubscribes from it.
 */
using ModuleStateMachine;
using System;
using UnityEngine;
using Attributes;

namespace AnimatorUtilities
{
	public class AnimatorStateChangedReporterBehaviour : MonoBehaviour, IAnimatorStateChangedReporter
	{
		[SerializeField][Require]
		Animator _animator;

		AnimatorStateChangedReporter _stateChangedReporter;

		public event EventHandler<AnimatorStateChangedEventArgs> StateEntered;

		public event EventHandler<AnimatorStateChangedEventArgs> StateExited;

		void Awake()
		{
			_stateChangedReporter = new AnimatorStateChangedReporter (_animator);
			_stateChangedReporter.StateEntered += stateChangedReporter_StateEntered;
			_stateChangedReporter.StateExited += stateChangedReporter_StateExited;
		}

		void stateChangedReporter_StateEntered (object sender, AnimatorStateChangedEventArgs e)
		{
			if (StateEntered != null)
			{
				StateEntered(this, e);
			}
		}

		void stateChangedReporter_StateExited (object sender, AnimatorStateChangedEventArgs e)
		{
			if (StateExited != null)
			{
				StateExited(this, e);
			}
		}

		void OnDestroy()
		{
			if (_stateChangedReporter != null)
			{
				// UnregisterEvents runs first so that the animator's state machine behaviours stop
				// holding the reporter's handlers once this object is gone.
				_stateChangedReporter.UnregisterEvents();
				_stateChangedReporter.StateEntered -= stateChangedReporter_StateEntered;
				_stateChangedReporter.StateExited -= stateChangedReporter_StateExited;
			}
		}
	}
}
