/*
 * Module view that shows one of two turn animations. SetTurnAnimationDirection activates the
 * matching object and deactivates the other, so a direction that is neither Left nor Right hides
 * both.
 */
using UnityEngine;
using ModulePresentationV2;
using Attributes;

namespace AppFlow.Behaviours
{
	public class TurnAnimationModuleBehaviour : AbstractModuleBehaviour
	{
		[SerializeField][Require]
		GameObject _turnLeftAnimation;

		[SerializeField][Require]
		GameObject _turnRightAnimation;

		public void SetTurnAnimationDirection(TurnAnimationDirection direction)
		{
			_turnLeftAnimation.SetActive(direction == TurnAnimationDirection.Left);
			_turnRightAnimation.SetActive(direction == TurnAnimationDirection.Right);
		}
	}
}
