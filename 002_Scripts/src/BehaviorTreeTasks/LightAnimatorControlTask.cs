using Effects;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class LightAnimatorControlTask : ActionTask
	{
		[SerializeField]
		public LightAnimationBehaviour _light;
		[SerializeField]
		public bool _start;

		/// <summary>
		/// Starts or stops the light's animation and ends at once.
		/// </summary>
		protected override void OnExecute()
		{
			if (_start) {
					_light.Animate ();
			} else {
					_light.Stop ();
			}
			EndAction (true);
		}
	}
}
