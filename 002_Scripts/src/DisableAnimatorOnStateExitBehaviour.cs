using UnityEngine;

/// <summary>
/// Disables the whole animator when the state exits, and it stays off until something enables it
/// again.
/// </summary>
public class DisableAnimatorOnStateExitBehaviour : StateMachineBehaviour 
{
	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.enabled = false;
	}
}
