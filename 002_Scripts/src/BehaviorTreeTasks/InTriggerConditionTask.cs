/*
 * Passes while a collider is inside a trigger behaviour. When asked, it also requires the
 * collider's rigidbody to be nearly still.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Utilities;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions")]
	public class InTriggerConditionTask : ConditionTask
	{
		[RequiredField]
		[BlackboardOnly]
		public BBParameter<Collider>					_bb8Collider;
		[BlackboardOnly]
		[RequiredField]
		public BBParameter<FireEventsOnTriggerBehaviour> _trigger;
		public bool 									_requireStopped;
		/// <summary>
		/// This is compared with the squared speed, so 0.2 allows a speed of up to about 0.447.
		/// </summary>
		public float 									_stoppedVelocityToleranceSquared = 0.2f;

		/// <summary>
		/// An unassigned parameter shows as "?", for example "? is inside Gate".
		/// </summary>
		protected override string info 
		{
			get 
			{
				string colliderName = "?";
				if (!_bb8Collider.isNull) 
				{
					colliderName = _bb8Collider.value.gameObject.name;
				}

				string triggerName = "?";
				if (!_trigger.isNull) 
				{
					triggerName = _trigger.value.gameObject.name;
				}

				return string.Format ("{0} is inside {1}", colliderName, triggerName);
			}
		}
		protected override bool OnCheck ()
		{
			bool isInside = _trigger.value.IsInsideTrigger (_bb8Collider.value);

			if (_requireStopped) 
			{
				// A Rigidbody must be on the collider's object whenever _requireStopped is set.
				// The speed test can only turn a true result false.
				isInside &= _bb8Collider.value.GetComponent<Rigidbody>().velocity.sqrMagnitude <= _stoppedVelocityToleranceSquared;
			}

			return isInside;
		}
	}
}
