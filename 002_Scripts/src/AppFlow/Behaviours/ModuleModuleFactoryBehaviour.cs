/*
 * Concrete, non-generic module factory that adds nothing to its base.
 */
using ModulePresentationV2;

namespace AppFlow.Behaviours
{
	public class ModuleModuleFactoryBehaviour : AbstractModuleFactoryBehaviour
	{
	}
}
