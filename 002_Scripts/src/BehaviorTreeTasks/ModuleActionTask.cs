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

		/// <summary>
		/// Subscribes once at init, but OnStop unsubscribes, so any run after the first never
		/// receives Ended.
		/// </summary>
		protected override string OnInit ()
		{
			_moduleFactory.value.Ended += ModuleFactory_Ended;

			return base.OnInit ();
		}

		private void ModuleFactory_Ended (object sender, ModuleFactoryEndedEventArgs e)
		{
			Debug.Log ("ModuleActionTask+Ended");
			EndAction(true);
		}

		protected override void OnExecute ()
		{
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
