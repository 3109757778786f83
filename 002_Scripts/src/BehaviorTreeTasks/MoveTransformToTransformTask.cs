/*
 * Moves one transform to another transform's world position and ends at once. Rotation and scale
 * are left unchanged.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class MoveTransformToTransformTask : ActionTask
	{
		[SerializeField]
		public BBParameter<Transform> _moveable;
		[SerializeField]
		public BBParameter<Transform> _target;

		protected override void OnExecute ()
		{
			_moveable.value.position = _target.value.position;

			EndAction ();
			base.OnExecute ();
		}
	}
}
