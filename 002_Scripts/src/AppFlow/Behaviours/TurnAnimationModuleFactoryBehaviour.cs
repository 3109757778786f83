/*
 * Module factory for the turn animation view. When an instance is shown, it passes the stored
 * direction, which is serialized or set earlier through Direction.
 */
using UnityEngine;
using ModulePresentationV2;
using Attributes;

namespace AppFlow.Behaviours
{
	public class TurnAnimationModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<TurnAnimationModuleBehaviour>
	{
		[SerializeField]
		TurnAnimationDirection _direction;

		public TurnAnimationDirection Direction 
		{
			set { _direction = value; }
		}

		protected override void OnShow (TurnAnimationModuleBehaviour viewInstance)
		{
			viewInstance.SetTurnAnimationDirection(_direction);
		}
	}
}
