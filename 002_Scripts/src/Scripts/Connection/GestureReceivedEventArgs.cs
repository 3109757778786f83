/*
 * Event arguments carrying one settable gesture type, set after construction.
 */
using System;
using Scripts.Connection;

namespace Scripts.Connection
{
    public class GestureReceivedEventArgs : EventArgs
    {
        public GestureReceivedEventArgs()
        {
        }

        public GestureType Gesture { get; set; }
    }
}
