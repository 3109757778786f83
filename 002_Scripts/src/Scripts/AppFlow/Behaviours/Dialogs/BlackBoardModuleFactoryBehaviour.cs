/*
 * Module factory for a plain ModuleBehaviour that configures nothing on show.
 */
using ModulePresentationV2;

namespace Scripts.AppFlow.Behaviours.Dialogs
{
	public class BlackBoardModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<ModuleBehaviour>
	{
		protected override void OnShow (ModuleBehaviour viewInstance)
		{
		}
	}
}
