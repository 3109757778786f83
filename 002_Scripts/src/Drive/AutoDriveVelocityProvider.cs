/*
 * Steers toward a single waypoint on the horizontal plane. SetWayPoint stores the target with its
 * height dropped, along with the acceleration and the speed cap, and raises BeganAutoDrive. The
 * caller must then call UpdateAutoDrive each tick; it sets Velocity from the current distance and
 * raises ReachedWaypoint once the position is inside the stop distance.
 */
using System;
using UnityEngine;
using Utilities;

namespace Drive
{
	public class AutoDriveVelocityProvider : IAutoDriver, Scripts.Drive.IVelocityProvider, ICleanable
	{
		private float _currentDriveAcceleration;
		private Vector3 _flattenedWaypoint;
		private float _maxSpeed;
		private float _slowDownDistance;
		private float _stopDistance;
		private bool _shouldUpdate;

		/// <summary>
		/// slowDownDistance should exceed stopDistance. If it does not, the half-speed band is
		/// empty and the velocity jumps straight from full speed to zero.
		/// </summary>
		public AutoDriveVelocityProvider(float slowDownDistance, float stopDistance)
		{
			_slowDownDistance = slowDownDistance;
			_stopDistance = stopDistance;
		}

		public event EventHandler<EventArgs> BeganAutoDrive;

		public event EventHandler<EventArgs> ReachedWaypoint;

		public float Acceleration
		{
			get { return _currentDriveAcceleration; }
		}

		public Vector3 Velocity { get; set; }

		public void SetWayPoint(Vector3 waypoint, float acceleration, float maxSpeed)
		{
			_flattenedWaypoint = new Vector3(waypoint.x, 0, waypoint.z);
			_currentDriveAcceleration = acceleration;
			_maxSpeed = maxSpeed;
			_shouldUpdate = true;
			SendBeganAutoDriveEvent();
		}

		private void SendBeganAutoDriveEvent()
		{
			if (BeganAutoDrive != null)
			{
				BeganAutoDrive(this, EventArgs.Empty);
			}
		}

		public void UpdateAutoDrive(Vector3 drivablePosition)
		{
			Vector3 flattenedDrivable = new Vector3(drivablePosition.x, 0, drivablePosition.z);
			// Heights are ignored. Example with slowDown 2, stop 0.5 and maxSpeed 4: at distance 5
			// the velocity is 4 toward the waypoint, at distance 1 it is 2, and at 0.3 it is zero
			// and the event fires. Every call made within the stop distance zeroes the velocity
			// and raises the event again.
			float currentWayPointDistance = Vector3.Distance(_flattenedWaypoint, flattenedDrivable);
			if (currentWayPointDistance > _slowDownDistance)
			{
				Velocity = (_flattenedWaypoint - flattenedDrivable).normalized * _maxSpeed;
			}
			else if (currentWayPointDistance > _stopDistance)
			{
				Velocity = (_flattenedWaypoint - flattenedDrivable).normalized * _maxSpeed * 0.5f;
			}
			else
			{
				Velocity = Vector3.zero;
				_shouldUpdate = false;
				SendReachedWaypointEvent();
			}
		}

		private void SendReachedWaypointEvent()
		{
			if (ReachedWaypoint != null) ReachedWaypoint(this, EventArgs.Empty);
		}

        public void Cleanup()
        {
        }
    }
}
