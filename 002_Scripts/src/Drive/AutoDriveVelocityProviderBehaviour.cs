/*
 * Exposes the waypoint driver as a Unity component so its two distance thresholds can be set in
 * the inspector. Every member forwards to an AutoDriveVelocityProvider created on first use, and
 * that provider's events are re-raised with this component as sender.
 */
using System;
using UnityEngine;
using Utilities;

namespace Drive
{
	public class AutoDriveVelocityProviderBehaviour : MonoBehaviour, IAutoDriver, Scripts.Drive.IVelocityProvider, ICleanable
    {
        private IAutoDriver _autoDriver;
        [SerializeField]
		private float _waypointDistanceTolerance = 2f;
		[SerializeField]
		private float _stopDistanceTolerance = 0.5f;

		public event EventHandler<EventArgs> BeganAutoDrive;

		public event EventHandler<EventArgs> ReachedWaypoint;

		public float Acceleration
		{
			get { return AutoDriver.Acceleration; }
		}

		public Vector3 Velocity
		{
			get { return AutoDriver.Velocity; }
			set { AutoDriver.Velocity = value; }
		}

		/// <summary>
		/// Created lazily from the serialized tolerances as they are at that moment. Awake triggers
		/// the creation, so changing those values later at runtime has no effect.
		/// </summary>
		private IAutoDriver AutoDriver
		{
			get
			{
				if (_autoDriver == null)
				{
					_autoDriver = new AutoDriveVelocityProvider(_waypointDistanceTolerance, _stopDistanceTolerance);
				}
				return _autoDriver;
			}
		}

		private void Awake()
		{
			AutoDriver.BeganAutoDrive += AutoDriver_BeganAutoDrive;
			AutoDriver.ReachedWaypoint += AutoDriver_ReachedWaypoint;
		}

		private void AutoDriver_BeganAutoDrive(object sender, EventArgs e)
		{
			if (BeganAutoDrive != null) BeganAutoDrive(this, EventArgs.Empty);
		}

		private void AutoDriver_ReachedWaypoint(object sender, EventArgs e)
		{
			if (ReachedWaypoint != null) ReachedWaypoint(this, e);
		}

		public void SetWayPoint(Vector3 waypoint, float acceleration, float maxSpeed)
		{
			AutoDriver.SetWayPoint(waypoint, acceleration, maxSpeed);
		}

		public void UpdateAutoDrive(Vector3 drivablePosition)
		{
			AutoDriver.UpdateAutoDrive(drivablePosition);
		}

        public void Cleanup()
        {
            AutoDriver.Cleanup();
        }

        private void OnDestroy()
        {
            // Skips the work when the inner driver was never created, so destruction does not
            // build one only to unsubscribe it.
            if (_autoDriver != null)
            {
                AutoDriver.BeganAutoDrive -= AutoDriver_BeganAutoDrive;
                AutoDriver.ReachedWaypoint -= AutoDriver_ReachedWaypoint;
                Cleanup();
            }
        }
    }
}
