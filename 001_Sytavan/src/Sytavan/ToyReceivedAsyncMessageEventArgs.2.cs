/*
 * Carries the AsyncMessage that Toy raises in ReceivedAsyncMessage. SensorControl reads these
 * events for sensor readings.
 */
using System;

namespace Sytavan
{
    [Serializable]
    public sealed class ToyReceivedAsyncMessageEventArgs : EventArgs
    {
        public AsyncMessage AsyncMessage { get; private set; }
        
        public ToyReceivedAsyncMessageEventArgs(AsyncMessage asyncMessage)
        {
            this.AsyncMessage = asyncMessage;
        }
    }
}
