/*
 * Asks the band battery status provider for its battery state on execute, then again after every
 * elapsed interval while the action runs. A negative interval turns this into a single request
 * that succeeds at once. Otherwise the action keeps running until something outside stops it.
 */
using Connection;
using Connection.Behaviours;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class RequestForceBandBatteryStateOnIntervalActionTask : ActionTask
    {
        public float _requestInterval = 1.5f;

        IBatteryStatusProvider _batteryStatusProvider;

        float _timeSinceLastRequest;

        IBatteryStatusProvider BatteryStatusProvider
        {
            get
            {
                if (_batteryStatusProvider == null)
                {
                    _batteryStatusProvider = SingletonBehaviour<ForceBandBatteryStatusProviderBehaviour>.Instance;
                }

                return _batteryStatusProvider;
            }
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            BatteryStatusProvider.RequestBatteryState();

            if (_requestInterval < 0)
            {
                EndAction(true);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            _timeSinceLastRequest += Time.deltaTime;

            if (_timeSinceLastRequest >= _requestInterval)
            {
                BatteryStatusProvider.RequestBatteryState();

                // Subtracting instead of zeroing keeps the leftover time. For example, with an
                // interval of 1.5 and 1.6 accumulated, 0.1 carries over toward the next request.
                _timeSinceLastRequest -= _requestInterval;
            }
        }
    }

}
