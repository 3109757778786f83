/*
 * Force band adapter that publishes roll commands and raises a separate BeganListening event.
 */
using System;
using static Sytavan.ForceBandToy;
using UnityEngine;
using Utilities;

namespace Connection
{
    public interface IRollCommandStreamingAdapter : IForceBandAdapter, ICleanable
    {
        event EventHandler<RollCommandEventArgs> RollCommandReceived;

        event EventHandler<EventArgs> BeganListening;
    }
}
