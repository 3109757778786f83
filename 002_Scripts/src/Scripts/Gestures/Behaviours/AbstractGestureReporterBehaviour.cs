using Gestures;
using ModulePresentationV2;
using Settings;
using System;
using UnityEngine;

namespace Scripts.Gestures.Behaviours
{
    /// <summary>
    ///this behaviour is a wrapper for all the events fired
    /// in the event a gesture is present we report it with
    /// an event through the monitor 
    /// </summary>
    public abstract class AbstractGestureReporterBehaviour : AbstractMonitorBehaviour, IGestureReporter
    {
        /// <summary>
        /// Reporting stays on until something sets this to false, and while off, SendReported drops
        /// reports.
        /// </summary>
        private bool _gestureEnabled = true;

        private TouchDrivePersistence _touchDrivingPersistence;

        public bool GestureEnabled
        {
            get
            {
                return _gestureEnabled;
            }
            set
            {
                _gestureEnabled = value;
            }
        }

        private TouchDrivePersistence TouchDrivingPersistence
        {
            get
            {
                if (_touchDrivingPersistence == null)
                {
                    _touchDrivingPersistence = new TouchDrivePersistence(new PlayerPrefsAdapter());
                }
                return _touchDrivingPersistence;
            }
        }

        /// <summary>
        /// Intended to be used in the unity editor, to force a e.reported based on condition.
        /// TouchDriving being an example
        /// </summary>
        protected bool ShouldMockGesture()
        {
            // True in the editor whatever the stored setting is, and on a device only when touch
            // driving is enabled.
            return TouchDrivingPersistence.IsTouchDriveEnabled || Application.isEditor;
        }

        /// <summary>
        /// Subclasses should report through this so the GestureEnabled check applies.
        /// </summary>
        protected void SendReported()
        {
            if (GestureEnabled)
            {
                OnReported(EventArgs.Empty);
            }
        }
    }
}
