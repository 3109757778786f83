/*
 * Connection dialog view. setRobotConnection stores the connection and hands it to every listed
 * passive condition. ConnectToRobot calls that connection's Connect, so setRobotConnection must
 * run first.
 */
using System.Collections.Generic;
using ModulePresentationV2;

namespace Scripts.AppFlow.Behaviours.Dialogs
{
	public class ConnectRobotModuleBehaviour : AbstractModuleBehaviour<ConnectRobotModuleBehaviour>
	{
		[UnityEngine.SerializeField]
		List<RobotConnectionPassiveConditionBehaviour> _passiveConditions;

		AbstractRobotConnectionBehaviour _robotConnection;

		public void setRobotConnection(AbstractRobotConnectionBehaviour robotConnection)
		{
			_robotConnection = robotConnection;
			foreach (RobotConnectionPassiveConditionBehaviour passiveCondition in _passiveConditions)
			{
				passiveCondition.RobotConnection = robotConnection;
			}
		}

		public void ConnectToRobot()
		{
			_robotConnection.Connect();
		}
	}
}
