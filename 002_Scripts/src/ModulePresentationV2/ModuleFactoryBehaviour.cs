/*
 * Concrete module factory component that adds one public integer field to its base.
 */
using Attributes;
using System.Linq.Expressions;

namespace ModulePresentationV2
{
    public class ModuleFactoryBehaviour : AbstractModuleFactoryBehaviour
    {
        public int publicInt;
    }
}
