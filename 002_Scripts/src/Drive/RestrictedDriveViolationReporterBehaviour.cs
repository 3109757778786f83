/*
 * Exposes RestrictedDriveViolationReporter as a component. It builds the reporter from the force
 * band streaming adapter singleton and the assigned velocity driver. It relays the reporter's
 * Violated event with itself as sender and also reports through the monitor base class. Awake
 * creates the reporter and subscribes; OnDestroy unsubscribes and cleans it up.
 */
using System;
using Attributes;
using Connection;
using ModulePresentationV2;
using Scripts.Drive;
using UnityEngine;
using Utilities;

namespace Drive
{
    public class RestrictedDriveViolationReporterBehaviour : AbstractMonitorBehaviour, IViolationReporter
    {
        [SerializeField]
        [Require]
        private VelocityDriverBehaviour _velocityDriver;

        private IViolationReporter _violationReporter;

        private IRollCommandStreamingAdapter RollCommandStreamingAdapter
        {
            // Read from the singleton on each access; only used when the reporter is first built.
            get { return SingletonBehaviour<ForceBandRollCommandStreamingAdapterBehaviour>.Instance; }
        }

        private IViolationReporter ViolationReporter
        {
            get
            {
                if (_violationReporter == null)
                {
                    // The adapter singleton must exist by now, since the reporter subscribes to it
                    // in its constructor.
                    _violationReporter = new RestrictedDriveViolationReporter(RollCommandStreamingAdapter, _velocityDriver);
                }
                return _violationReporter;
            }
        }


        void Awake()
        {
            ViolationReporter.Violated += ViolationReporter_Violated;
        }

        void ViolationReporter_Violated(object sender, EventArgs e)
        {
            Debug.Log("RestrictedDriveViolationReporterBehaviour + Violation reporter reported");
            if (Violated != null)
            {
                Violated(this, e);
            }
            // Violated subscribers are notified before the base-class report.
            OnReported(EventArgs.Empty);
        }

        public void Cleanup()
        {
            // Relies on Awake having already created the reporter.
            _violationReporter.Cleanup();
        }

        void OnDestroy()
        {
            if (_violationReporter != null)
            {
                _violationReporter.Violated -= ViolationReporter_Violated;
                Cleanup();
            }
        }

        public event EventHandler<EventArgs> Violated;
    }
}
