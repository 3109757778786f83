/*
 * Declares a single parameterless Run operation, which IModulePresentation accepts as start and
 * end steps.
 */
namespace Runnables
{
    public interface IRunnable
    {
        void Run();
    }
}
