/*
 * Hides one module factory from the blackboard with the configured resolution and reports success
 * as soon as the Hide call returns.
 */
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class HideModuleFactoryActionTask : ActionTask
	{
		[RequiredField]
		public BBParameter<AbstractModuleFactoryBehaviour> _moduleFactory;
		public ConditionsV2.ConditionResolution _expectedResolution;

		protected override void OnExecute ()
		{
			_moduleFactory.value.Hide (_expectedResolution);
			EndAction (true);

			base.OnExecute ();
		}
	}
}
