/*
 * Force band adapter that publishes rotation data through RotationDataUpdated.
 */
using System;
using UnityEngine;
using Utilities;

namespace Connection
{
    public interface IRotationStreamingAdapter : IForceBandAdapter, ICleanable
    {
        event EventHandler<RotationDataUpdatedEventArgs> RotationDataUpdated;
    }
}
