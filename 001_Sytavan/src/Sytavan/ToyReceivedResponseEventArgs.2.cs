/*
 * Carries the Response that Toy builds from an 'r' sistr when it raises ReceivedResponse.
 */
using System;

namespace Sytavan
{
    [Serializable]
    public sealed class ToyReceivedResponseEventArgs : EventArgs
    {
        public Response Response { get; private set; }
        
        public ToyReceivedResponseEventArgs(Response response)
        {
            this.Response = response;
        }
    }
}
