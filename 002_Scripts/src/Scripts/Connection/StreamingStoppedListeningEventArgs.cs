/*
 * Empty event arguments for the stopped-listening announcement; they carry no data.
 */
using System;

namespace Scripts.Connection
{
    public class StreamingStoppedListeningEventArgs : EventArgs
    {

    }
}
