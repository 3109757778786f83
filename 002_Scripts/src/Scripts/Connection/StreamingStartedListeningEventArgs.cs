/*
 * Empty event arguments for the started-listening announcement; they carry no data.
 */
using System;

namespace Scripts.Connection
{
    public class StreamingStartedListeningEventArgs : EventArgs
    {

    }
}
