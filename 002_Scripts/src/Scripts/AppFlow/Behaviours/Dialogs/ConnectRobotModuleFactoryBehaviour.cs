/*
 * Module factory that passes its serialized robot connection to each connection dialog instance
 * when the instance is shown.
 */
using ModulePresentationV2;

namespace Scripts.AppFlow.Behaviours.Dialogs
{
	public class ConnectRobotModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<ConnectRobotModuleBehaviour>
	{
		[UnityEngine.SerializeField]
		AbstractRobotConnectionBehaviour _robotConnection;

		protected override void OnShow(ConnectRobotModuleBehaviour viewInstance)
		{
			viewInstance.setRobotConnection(_robotConnection);
		}
	}
}
