/*
 * Ties an analytics event to this object's lifetime: the referenced event is logged on Start and
 * its timed event is ended on OnDestroy, so a timed event spans the object's existence.
 */
using UnityEngine;

namespace Scripts.Analytics
{
    public class LogAnalyticsLifetimeTrackerBehaviour : MonoBehaviour
    {
        #region FIELDS

        // Objects
        [SerializeField]
        private LogAnalyticsEventBehaviour _analyticsEventBehavior;

        #endregion FIELDS

        #region PROPERTIES

        public IAnalyticsControl AnalyticsControl { private get; set; }

        #endregion PROPERTIES

        #region UNITY_METHODS

        private void Start()
        {
            _analyticsEventBehavior.LogEvent();
        }

        private void OnDestroy()
        {
            _analyticsEventBehavior.EndTimedEvent();
        }

        #endregion UNITY_METHODS
    }
}
