/*
 * Module view type that adds no members to AbstractModuleBehaviour.
 */
using ModulePresentationV2;

namespace Connection.Behaviours 
{
	public class ConnectionSuccessfulModuleBehaviour : AbstractModuleBehaviour
	{
		
	}
}
