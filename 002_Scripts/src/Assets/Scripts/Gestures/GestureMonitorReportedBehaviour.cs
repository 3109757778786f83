/*
 * Relays report events from an assigned gesture reporter as this monitor's own report. The
 * reporter can come from the inspector or be swapped at runtime through the GestureReporter
 * setter. Awake passes the inspector value through that same setter so that subscription happens
 * in one place, and OnDestroy removes the handler.
 */
namespace Assets.Scripts.Gestures
{
	using global::Scripts.Gestures.Behaviours;
    using ModulePresentationV2;
	using System;
	using UnityEngine;

    public class GestureMonitorReportedBehaviour : AbstractMonitorBehaviour
    {
        #region Inspector Fields

        [SerializeField]
        private AbstractGestureReporterBehaviour _gestureReporter;

        #endregion

        #region Properties

        public AbstractGestureReporterBehaviour GestureReporter
        {
            // Unsubscribing before the swap keeps the handler on at most one reporter. Assigning
            // the same reporter again removes and then re-adds the handler, so it never doubles
            // up. Assigning null just detaches.
            set
            {
                UnregisterReporterEvents();
                _gestureReporter = value;
                RegisterReporterEvents();
            }
        }

        #endregion

        #region Unity Methods

        private void Awake()
        {
            GestureReporter = _gestureReporter;
        }

        #endregion

        #region Registration Methods

        private void RegisterReporterEvents()
        {
            if(_gestureReporter != null)
            {
                _gestureReporter.Reported += GestureReporter_Reported;
            }
        }

        private void UnregisterReporterEvents()
        {
            if(_gestureReporter != null)
            {
                _gestureReporter.Reported -= GestureReporter_Reported;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The incoming sender and arguments are dropped, so listeners of this monitor always
        /// receive EventArgs.Empty.
        /// </summary>
        private void GestureReporter_Reported(object sender, EventArgs e)
        {
            OnReported(EventArgs.Empty);
        }

        #region Clean up methods

        private void OnDestroy()
        {
            if(_gestureReporter != null)
            {
                _gestureReporter.Reported -= GestureReporter_Reported;
            }
        }

        #endregion

        #endregion
    }
}
