/*
 * Hides every module factory in the blackboard list, passing each one the same resolution, then
 * ends the action with success.
 */
using System.Collections.Generic;
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Tasks/App Flow")]
	public class HideModuleFactoriesActionTask : ActionTask
	{
		[RequiredField]
		public BBParameter<List<AbstractModuleFactoryBehaviour>> _moduleFactories;
		public ConditionsV2.ConditionResolution _resolution;

		protected override void OnExecute ()
		{
			// Factories are hidden in list order. An empty list skips the loop and the action
			// still succeeds.
			foreach (var factory in _moduleFactories.value)
			{
				factory.Hide (_resolution);
			}

			EndAction (true);
		}
	}
}
