/*
 * Cleanable contract with one command, ForceProximityScan.
 */
using Utilities;

namespace Connection
{
    public interface IProximityScanForcer : ICleanable
    {
        void ForceProximityScan();
    }
}
