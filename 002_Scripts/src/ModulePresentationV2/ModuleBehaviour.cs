/*
 * Concrete module component that closes the generic module base over its own type.
 */
using Util;

namespace ModulePresentationV2
{
    public class ModuleBehaviour : AbstractModuleBehaviour<ModuleBehaviour>
    {
    }
}
