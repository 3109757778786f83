/*
 * Drives toward a waypoint while also acting as a velocity provider, with events for starting the
 * drive and reaching the waypoint.
 */
using System;
using Scripts.Drive;
using UnityEngine;
using Utilities;

namespace Drive
{
    public interface IAutoDriver : IVelocityProvider, ICleanable
    {
        event EventHandler<EventArgs> BeganAutoDrive;
        event EventHandler<EventArgs> ReachedWaypoint;

        float Acceleration { get; }

        /// <summary>
        /// Each waypoint carries its own acceleration and top speed, and UpdateAutoDrive takes the
        /// current position of what is being driven.
        /// </summary>
        void SetWayPoint(Vector3 waypoint, float acceleration, float maxSpeed);

        void UpdateAutoDrive(Vector3 drivablePosition);
    }
}
