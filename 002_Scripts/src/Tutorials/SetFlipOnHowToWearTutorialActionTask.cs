/*
 * NodeCanvas action that shows the HowToWearModuleFactoryBehaviour in ModuleFactory and finishes
 * with success when that factory raises Ended. Subscribing before Show means an Ended raised
 * during Show is still seen. OnStop drops the subscription when the parameter is set.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Tutorials;
using ModulePresentationV2;

namespace Tutorials {
    [Category ("Sytavan Tasks")]
    public class SetFlipOnHowToWearTutorialActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<HowToWearModuleFactoryBehaviour> ModuleFactory;

        [RequiredField]
        public bool ShouldFlip = false;

		protected override void OnExecute()
		{
			ModuleFactory.value.Ended += ModuleFactory_Ended;
			ModuleFactory.value.Show();

			base.OnExecute();
		}

		private void ModuleFactory_Ended(object sender, ModuleFactoryEndedEventArgs e)
		{
			EndAction(true);
		}

		protected override void OnStop()
		{
			if(!ModuleFactory.isNull)
			{
				ModuleFactory.value.Ended -= ModuleFactory_Ended;
			}
			base.OnStop();
		}
    }
}
