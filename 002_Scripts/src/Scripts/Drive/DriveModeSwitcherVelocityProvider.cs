/*
 * Chooses between auto driving toward a waypoint and the manual composite velocity. SetWayPoint
 * turns auto mode on and the auto driver's ReachedWaypoint turns it off. UpdateAutoDrive must be
 * called each tick, because Velocity only returns the value cached by the last update.
 */
using System;
using Scripts.Drive;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
	public class DriveModeSwitcherVelocityProvider : global::Drive.IAutoDriver, IDriveModeSwitcher, IVelocityProvider, ICleanable
	{
		private global::Drive.IAutoDriver _autoDriver;
		private IVelocityProvider _compositeVelocityProvider;
		private bool _isAutoDriving;
		private Vector3 _currentVelocity = Vector3.zero;

		public DriveModeSwitcherVelocityProvider(global::Drive.IAutoDriver autoDriver, IVelocityProvider compositeVelocityProvider)
		{
			_autoDriver = autoDriver;
			_autoDriver.BeganAutoDrive += AutoDriver_BeganAutoDrive;
			_autoDriver.ReachedWaypoint += AutoDriver_ReachedWaypoint;
			_compositeVelocityProvider = compositeVelocityProvider;
		}

		public event EventHandler<EventArgs> BeganAutoDrive;

		public event EventHandler<EventArgs> ReachedWaypoint;

		public Vector3 Velocity
		{
			// Writes are ignored; the value comes only from UpdateAutoDrive.
			get { return _currentVelocity; }
			set { }
		}

		public float Acceleration
		{
			// Always read from the auto driver, in manual mode too.
			get { return _autoDriver.Acceleration; }
		}

		private void AutoDriver_BeganAutoDrive(object sender, EventArgs e)
		{
			if (BeganAutoDrive != null) BeganAutoDrive(this, e);
		}

		private void AutoDriver_ReachedWaypoint(object sender, EventArgs e)
		{
			_isAutoDriving = false;
			if (ReachedWaypoint != null) ReachedWaypoint(this, e);
		}

		public void Cleanup()
		{
			if (_autoDriver != null)
			{
				_autoDriver.BeganAutoDrive -= AutoDriver_BeganAutoDrive;
				_autoDriver.ReachedWaypoint -= AutoDriver_ReachedWaypoint;
			}
		}

		public void SetWayPoint(Vector3 waypoint, float acceleration, float maxSpeed)
		{
			// The flag is set before forwarding. From the next UpdateAutoDrive on, the auto
			// driver's velocity replaces the composite's.
			_isAutoDriving = true;
			_autoDriver.SetWayPoint(waypoint, acceleration, maxSpeed);
		}

		/// <summary>
		/// Same as SetWayPoint: auto driving lasts until the waypoint is reached.
		/// </summary>
		public void StartAutoDriving(Vector3 waypoint, float acceleration, float maxSpeed)
		{
			SetWayPoint(waypoint, acceleration, maxSpeed);
		}

		public void UpdateAutoDrive(Vector3 drivablePosition)
		{
			if (_isAutoDriving)
			{
				_autoDriver.UpdateAutoDrive(drivablePosition);
				// With AutoDriveVelocityProvider, on the arrival tick the driver zeroes its
				// velocity and raises ReachedWaypoint inside the update call. The flag is then
				// already cleared, so this tick reads zero and the next update switches to the
				// composite.
				_currentVelocity = _autoDriver.Velocity;
			}
			else
			{
				_currentVelocity = _compositeVelocityProvider.Velocity;
			}
		}
	}
}
