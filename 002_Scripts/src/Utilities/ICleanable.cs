/*
 * Declares one Cleanup call, which several driving and gesture interfaces inherit.
 */
namespace Utilities
{
    public interface ICleanable
    {
        void Cleanup();
    }
}
