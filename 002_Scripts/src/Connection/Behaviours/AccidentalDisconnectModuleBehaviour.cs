/*
 * Module view type that adds no members to AbstractModuleBehaviour.
 */
using ModulePresentationV2;
using UnityEngine;

namespace Connection.Behaviours 
{
	public class AccidentalDisconnectModuleBehaviour : AbstractModuleBehaviour
	{
		
	}
}
