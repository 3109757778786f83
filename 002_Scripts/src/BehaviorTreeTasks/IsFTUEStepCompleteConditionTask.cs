/*
 * Checks whether the chosen first-run step flag is set in a progress storage that this task
 * instance creates once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Settings;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions/Settings")]
	public class IsFTUEStepCompleteConditionTask : ConditionTask
	{
		public FTUEProgressMask _ftueStep;

		private FTUEProgressStorage _ftueProgressStorage = new FTUEProgressStorage ();

		protected override bool OnCheck ()
		{
			return _ftueProgressStorage.IsSet (_ftueStep);
		}
	}
}
