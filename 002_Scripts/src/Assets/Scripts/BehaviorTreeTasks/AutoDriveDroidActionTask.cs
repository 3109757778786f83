/*
 * Action task that sends a droid toward a target transform's position through a drive mode
 * switcher. With _waitForDestinationReached set, it stays running until the switcher raises
 * ReachedWaypoint; otherwise it succeeds as soon as the waypoint is set.
 */
using Attributes;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Drive;
using System;
using UnityEngine;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class AutoDriveDroidActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<VelocityDriverBehaviour> _velocityDriver;

        [RequiredField]
        public BBParameter<DriveModeSwitcherVelocityProviderBehaviour> _driveModeSwitcher;

        [RequiredField]
        public BBParameter<Transform> _target;
        public bool _waitForDestinationReached;
        public bool _stopOnWaypoint;
        public float _maxSpeedMultiplier = 1.0f;
        public float _accelerationMultiplier = 1.0f;

        protected override void OnExecute()
        {
            // The target position is copied once here, so later movement of the target does not
            // change the waypoint.
            _driveModeSwitcher.value.SetWayPoint(_target.value.position, _accelerationMultiplier, _maxSpeedMultiplier);

            if (_waitForDestinationReached)
            {
                _driveModeSwitcher.value.ReachedWaypoint += DriveModeSwitcher_ReachedWaypoint;
            }
            else
            {
                EndAction(true);
            }

            base.OnExecute();
        }

        private void DriveModeSwitcher_ReachedWaypoint(object sender, EventArgs e)
        {
            EndAction(true);
        }

        protected override void OnStop()
        {
            // Unsubscribing uses the same flag as subscribing, so the handler attached in
            // OnExecute is removed when the task stops.
            if (_waitForDestinationReached)
            {
                _driveModeSwitcher.value.ReachedWaypoint -= DriveModeSwitcher_ReachedWaypoint;
            }
            
            base.OnStop();
        }
    }
}
