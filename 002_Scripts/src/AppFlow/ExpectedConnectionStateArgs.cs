/*
 * Event payload that hands one expected connection state value to handlers.
 */
using System;

namespace AppFlow
{
    public class ExpectedConnectionStateArgs : EventArgs
    {
        public ExpectedConnectionState State;
    }
}
