/*
 * Force band adapter whose streamed sensor data types are toggled as flags, so callers add, remove
 * or test one SensorDataType at a time.
 */
using Sytavan;
using static Sytavan.SensorControl;
using Utilities;

namespace Connection
{
    public interface IStreamingAdapter : IForceBandAdapter, ICleanable
    {
        void AddFlag(SensorDataType streamData);

        void RemoveFlag(SensorDataType streamData);

        bool FlagIsOn(SensorDataType streamData);
    }
}
