/*
 * Base force band adapter that can start and stop listening and be cleaned up through ICleanable.
 */
using Utilities;

namespace Connection
{
    public interface IForceBandAdapter : ICleanable
    {
        void StartListening();

        void StopListening();
    }
}
