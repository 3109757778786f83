/*
 * Pushes the agent rigidbody with a force from the blackboard, applied one collider height above
 * its position, then succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Scripts.BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class KnockOverObjectActionTask : ActionTask<Rigidbody> 
	{
		[RequiredField]
		public BBParameter<Vector3> _force;

		protected override void OnExecute ()
		{
			GameObject go = agent.gameObject;
			Collider collider = go.GetComponent<Collider> ();
			float height = collider.bounds.size.y;
			// For example, a position at y 1 with a bounds height of 2 gives a push point at y 3.
			Vector3 forcePos = agent.transform.position + new Vector3 (0f, height);

			agent.AddForceAtPosition (_force.value, forcePos);
			EndAction (true);
		}
	}
}
