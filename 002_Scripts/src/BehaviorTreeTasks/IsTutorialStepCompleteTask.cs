/*
 * Tests one tutorial flag in a progress storage owned by this task instance, and logs the outcome
 * on every check.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Settings;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions/Settings")]
	public class IsTutorialStepCompleteTask : ConditionTask
	{
		public TutorialProgressMask _tutorial;

		private TutorialProgressStorage _tutorialProgress = new TutorialProgressStorage ();

		protected override bool OnCheck ()
		{
			bool isOk = _tutorialProgress.IsSet (_tutorial);
			Debug.Log ("Tutorial " + _tutorial + " is done: " + isOk);
			return isOk;
		}
	}
}
