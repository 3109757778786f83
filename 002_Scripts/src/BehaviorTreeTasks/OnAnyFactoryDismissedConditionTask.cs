/*
 * Turns true once any listed factory ends with the expected resolution code. OnInit attaches the
 * handlers, a matching end detaches them all and sets a flag, and OnCheck only returns that flag.
 */
using System.Collections.Generic;
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions")]
	public class OnAnyFactoryDismissedConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<List<AbstractModuleFactoryBehaviour>> _factories;
		public ConditionsV2.ConditionResolution _expectedResolution;

		private bool _evaluation;

		protected override string OnInit()
		{
			for (int i = 0; i < _factories.value.Count; i++)
			{
				AbstractModuleFactoryBehaviour factory = _factories.value[i];
				factory.Ended += Factory_Ended;
			}

			return base.OnInit ();
		}

		void Factory_Ended (object sender, ModuleFactoryEndedEventArgs e)
		{
			// Ends with any other code are ignored and the handlers stay attached. For example, an
			// expected value of 2 with code 1 keeps listening.
			if(e.ResolutionCode == (int)_expectedResolution)
			{
				UnregisterEvents ();
				_evaluation = true;
			}
		}

		private void UnregisterEvents ()
		{
			for (int i = 0; i < _factories.value.Count; i++)
			{
				AbstractModuleFactoryBehaviour factory = _factories.value[i];
				factory.Ended -= Factory_Ended;
			}
		}

		protected override bool OnCheck ()
		{
			// Nothing shown resets the flag, so after the first match every later check returns
			// true.
			return _evaluation;
		}
	}
}
