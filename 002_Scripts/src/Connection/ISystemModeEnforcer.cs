/*
 * Cleanable contract to start and stop enforcing a system mode.
 */
using Utilities;

namespace Connection
{
    public interface ISystemModeEnforcer : ICleanable
    {
        void StartEnforcing();

        void StopEnforcing();
    }
}
