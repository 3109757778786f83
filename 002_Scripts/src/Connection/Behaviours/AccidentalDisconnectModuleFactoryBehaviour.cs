/*
 * Factory for the accidental-disconnect module that parents each shown view under the factory's
 * own transform.
 */
using ModulePresentationV2;
using UnityEngine;

namespace Connection.Behaviours 
{
	public class AccidentalDisconnectModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<AccidentalDisconnectModuleBehaviour>
	{
		protected override void OnShow(AccidentalDisconnectModuleBehaviour viewInstance)
		{
			viewInstance.transform.parent = transform;
		}
	}
}
