/*
 * Force band adapter that can start and stop listening and publishes acceleration data through
 * AccelerationDataUpdated.
 */
using System;
using UnityEngine;
using Utilities;

namespace Connection
{
    public interface IAccelerationStreamingAdapter : IForceBandAdapter, ICleanable
    {
        event EventHandler<AccelerationDataUpdatedEventArgs> AccelerationDataUpdated;
    }
}
