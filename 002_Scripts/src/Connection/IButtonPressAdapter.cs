/*
 * Force band adapter that reports button presses through ButtonPressReceived.
 */
using System;
using static Sytavan.ForceBandToy;
using Utilities;

namespace Connection
{
    public interface IButtonPressAdapter : IForceBandAdapter, ICleanable
    {
        event EventHandler<ButtonPressReceivedEventArgs> ButtonPressReceived;
    }
}
