/*
 * Starts the animation on a light behaviour from the blackboard and ends with success without
 * waiting for the animation.
 */
using Effects;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class LightAnimationPlayerTask : ActionTask
	{
		[SerializeField]
		public BBParameter<LightColorAnimaitonBehaviour> _light;

		protected override void OnExecute()
		{
			_light.value.Animate ();
			EndAction (true);

			base.OnExecute ();
		}
	}
}
