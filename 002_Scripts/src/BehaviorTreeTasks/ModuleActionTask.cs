/*
 * Shows a module factory and keeps running until that factory raises Ended, then succeeds.
 * Stopping the task detaches the handler.
 */
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class ModuleActionTask : ActionTask
	{
		[RequiredField]
		public BBParameter<AbstractModuleFactoryBehaviour> _moduleFactory;

		protected override string OnInit ()
		{
			return base.OnInit ();
		}

		private void ModuleFactory_Ended (object sender, ModuleFactoryEndedEventArgs e)
		{
			Debug.Log ("ModuleActionTask+Ended");
			EndAction(true);
		}

		protected override void OnExecute ()
		{
			// The handler is attached before Show, so an Ended event raised during Show still
			// reaches it.
			_moduleFactory.value.Ended += ModuleFactory_Ended;
			_moduleFactory.value.Show ();
		}

		protected override void OnStop ()
		{
			if (_moduleFactory.value != null)
			{
				_moduleFactory.value.Ended -= ModuleFactory_Ended;
			}
		}
	}
}
