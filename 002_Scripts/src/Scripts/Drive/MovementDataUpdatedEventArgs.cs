/*
 * Event data carrying the adjusted heading and the latest speed, both as doubles.
 */
using System;

namespace Scripts.Drive
{
    public class MovementDataUpdatedEventArgs : EventArgs
    {
        public double AdjustedHeading { get; set; }

        public double LatestSpeed { get; set; }
    }
}
