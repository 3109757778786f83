/*
 * Unity component that wires the auto driver and composite components into a
 * DriveModeSwitcherVelocityProvider and updates it every physics step with the drive transform's
 * position. It re-raises the inner switcher's events with this component as sender, and its other
 * members forward to the switcher.
 */
using System;
using Attributes;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class DriveModeSwitcherVelocityProviderBehaviour : MonoBehaviour, global::Drive.IAutoDriver, global::Scripts.Drive.IVelocityProvider, ICleanable
    {
		[SerializeField]
		[Require]
		private global::Drive.AutoDriveVelocityProviderBehaviour _autoDriver;
		[SerializeField]
		[Require]
		private global::Scripts.Drive.CompositeVelocityProviderBehaviour _compositeVelocityProvider;
		[SerializeField]
		[Require]
		private Transform _driveTransform;

		private global::Drive.IAutoDriver _driveModeSwitcher;

		public event EventHandler<EventArgs> BeganAutoDrive;

		public event EventHandler<EventArgs> ReachedWaypoint;

		public Vector3 Velocity
		{
			get { return DriveModeSwitcher.Velocity; }
			set { DriveModeSwitcher.Velocity = value; }
		}

		public float Acceleration
		{
			get { return DriveModeSwitcher.Acceleration; }
		}

		/// <summary>
		/// Built lazily. Awake forces the creation, and the switcher's constructor subscribes it to
		/// the auto driver component's events.
		/// </summary>
		private global::Drive.IAutoDriver DriveModeSwitcher
		{
			get
			{
				if (_driveModeSwitcher == null)
				{
					_driveModeSwitcher = new DriveModeSwitcherVelocityProvider(_autoDriver, _compositeVelocityProvider);
				}
				return _driveModeSwitcher;
			}
		}

		private void Awake()
		{
			DriveModeSwitcher.BeganAutoDrive += DriveModeSwitcher_BeganAutoDrive;
			DriveModeSwitcher.ReachedWaypoint += DriveModeSwitcher_ReachedWaypoint;
		}

		private void DriveModeSwitcher_BeganAutoDrive(object sender, EventArgs e)
		{
			if (BeganAutoDrive != null) BeganAutoDrive(this, e);
		}

		private void DriveModeSwitcher_ReachedWaypoint(object sender, EventArgs e)
		{
			if (ReachedWaypoint != null) ReachedWaypoint(this, e);
		}

		private void FixedUpdate()
		{
			// Running in FixedUpdate refreshes the cached Velocity once per physics step, so
			// readers see the value from the latest step.
			UpdateAutoDrive(_driveTransform.position);
		}

		private void OnDestroy()
		{
			// Unsubscribes only from a switcher that exists; Cleanup then detaches the switcher
			// from the auto driver.
			if (_driveModeSwitcher != null)
			{
				_driveModeSwitcher.BeganAutoDrive -= DriveModeSwitcher_BeganAutoDrive;
				_driveModeSwitcher.ReachedWaypoint -= DriveModeSwitcher_ReachedWaypoint;
				Cleanup();
			}
		}

		public void Cleanup()
		{
			DriveModeSwitcher.Cleanup();
		}

		public void SetWayPoint(Vector3 waypoint, float acceleration, float maxSpeed)
		{
			DriveModeSwitcher.SetWayPoint(waypoint, acceleration, maxSpeed);
		}

		public void UpdateAutoDrive(Vector3 drivablePosition)
		{
			DriveModeSwitcher.UpdateAutoDrive(drivablePosition);
		}
    }
}
