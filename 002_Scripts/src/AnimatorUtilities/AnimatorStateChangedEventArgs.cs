/*
 * Carries the AnimatorStateInfo of a state that was entered or exited.
 */
using System;
using UnityEngine;

namespace AnimatorUtilities
{
	public class AnimatorStateChangedEventArgs : EventArgs
	{
		public AnimatorStateInfo StateInfo {get; set;}
	}
}
