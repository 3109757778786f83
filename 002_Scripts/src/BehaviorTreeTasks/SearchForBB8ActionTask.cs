/*
 * Starts a robot scan and succeeds when the detection adapter raises RobotFound, or fails if the
 * timeout elapses first. OnExecute subscribes and starts scanning, OnUpdate adds up frame time,
 * and OnStop unsubscribes and stops scanning. The scan is therefore shut down whether the action
 * succeeds, fails or is interrupted.
 */
using System;
using Connection.Behaviours;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class SearchForBB8ActionTask : ActionTask {
        [RequiredField]
        public BBParameter<RobotDetectionAdapterBehaviour> _robotDetectionAdapter;

        public float _timeoutDuration;

        float _elapsedTime;

        protected override void OnExecute()
        {
            if (!_robotDetectionAdapter.isNull)
            {
                _robotDetectionAdapter.value.RobotFound += _robotDetectionAdapter_RobotFound;
                _robotDetectionAdapter.value.StartScanning();
            }

            // Reset on each run so that a restarted search gets the full timeout. With a timeout
            // of 0, the first update fails the action.
            _elapsedTime = 0f;

            base.OnExecute();
        }

        void _robotDetectionAdapter_RobotFound(object sender, EventArgs e)
        {
            EndAction(true);
        }

        protected override void OnUpdate()
        {
            _elapsedTime += Time.deltaTime;

            if (_elapsedTime >= _timeoutDuration)
            {
                EndAction(false);
            }

            base.OnUpdate();
        }

        protected override void OnStop()
        {
            if (!_robotDetectionAdapter.isNull)
            {
                _robotDetectionAdapter.value.RobotFound -= _robotDetectionAdapter_RobotFound;
                _robotDetectionAdapter.value.StopScanning();
            }

            base.OnStop();
        }
    }
}
