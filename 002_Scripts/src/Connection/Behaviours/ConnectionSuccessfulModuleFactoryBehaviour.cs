/*
 * Factory for the connection-successful module. Its OnShow leaves each shown view unchanged.
 */
using ModulePresentationV2;
using UnityEngine;

namespace Connection.Behaviours 
{
	public class ConnectionSuccessfulModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<ConnectionSuccessfulModuleBehaviour>
	{
		[SerializeField]
		private bool _hasForceBandAlready;
		
		protected override void OnShow (ConnectionSuccessfulModuleBehaviour viewInstance)
		{
		}
	}
}
