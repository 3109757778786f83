/*
 * When the module is shown, starts its progress forward over Duration with time reset; Duration
 * stays 0 until it is set.
 */
using ModulePresentationV2;

namespace UI
{
	public class ProgressBarModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<ProgressBarModuleBehaviour>
	{
		public float Duration { private get; set; }

		protected override void OnShow(ProgressBarModuleBehaviour viewInstance)
		{
			viewInstance.Play(true, Duration);
		}
	}
}
