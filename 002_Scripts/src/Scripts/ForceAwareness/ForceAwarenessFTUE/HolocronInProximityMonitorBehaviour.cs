using UnityEngine;
using Connection;
using ForceAwareness;
using Scripts.Connection;

/// <summary>
/// This script is meant to check a holocrons distance from the band
/// If it gets closer, Set the BB value as specified in the editor so the FSM can keep moving
/// </summary>

namespace Scripts.ForceAwareness.ForceAwarenessFTUE { 
    /// <summary>
    /// Polls the band for its angle to a holocron while checking is on, and sets a blackboard bool
    /// once the reported angle passes the target in the configured direction.
    /// </summary>
    public class HolocronInProximityMonitorBehaviour : ModulePresentationV2.AbstractMonitorBehaviour
    {
        #region FIELDS
        [SerializeField] [Attributes.Require] float _targetAngleDistance;
        global::Connection.Behaviours.ForceBandForceAwarenessAdapterBehaviour _forceAwarenessAdapter;
        [SerializeField] [Attributes.Require] NodeCanvas.Framework.Blackboard _blackboard;
        [SerializeField] [Attributes.Require] string _blackBoardValueName;
        [Attributes.Require]
        [SerializeField] bool _greaterThanTargetAngle; // if true checks if the current angle is greater than the target angle, if false checks if the current angle is less than the target angle
        bool _waitingForResponse = false;
        bool _shouldCheckAngle;
        float _currentTime = 0f;
        /// <summary>
        /// Starts at 180 so nothing counts as close before the first report arrives.
        /// </summary>
        float _currentAngleDistance = 180f;
        /// <summary>
        /// Seconds between polls while a reply is not pending.
        /// </summary>
        float _angleCheckFrequency = 1f;
        #endregion FIELDS

        #region PROPERTIES
        global::Connection.Behaviours.ForceBandForceAwarenessAdapterBehaviour ForceAwarenessAdapter
        {
            get
            {
                if (_forceAwarenessAdapter == null)
                {
                    _forceAwarenessAdapter = SingletonBehaviour<global::Connection.Behaviours.ForceBandForceAwarenessAdapterBehaviour>.Instance;
                }
                return _forceAwarenessAdapter;
            }
        }
        #endregion PROPERTIES

        void Awake()
        {
            // Subscribes in Awake so replies are caught even before StartCheckingAngle is called.
            ForceAwarenessAdapter.AngleToHolocron += ForceAwarenessAdapter_AngleToHolocron;
        }

        public void StartCheckingAngle()
        {
            _shouldCheckAngle = true;
        }

        public void StopCheckingAngle()
        {
            _shouldCheckAngle = false;
        }

        void Update()
        {
            _currentTime += Time.deltaTime;
            // Polls once a second while idle; after 4 seconds with no reply it polls again anyway,
            // so a lost reply cannot stall the check.
            if ((!_waitingForResponse && _shouldCheckAngle && MinimumTimeTickReached()) || (_shouldCheckAngle && _currentTime > 4f)) // || when started, if we dont get a response from the chip, restart the other check
            {
                ForceAwarenessAdapter.CheckAngleToHolocron();
                // Replies that arrive while this is false are ignored, so only answers to this
                // monitor's own polls are judged.
                _waitingForResponse = true;
                _currentTime = 0f;
            }
        }

        private void ForceAwarenessAdapter_AngleToHolocron(object sender, global::Connection.AngleToHolocronEventArgs e)
        {
            if (_waitingForResponse)
            {
                _waitingForResponse = false;
                // The comparison is strict: an angle equal to the target never passes in either
                // direction.
                _currentAngleDistance = e.Angle;
                if (_greaterThanTargetAngle)
                {
                    if (_currentAngleDistance > _targetAngleDistance)
                    {
                        _blackboard.SetValue(_blackBoardValueName, true);
                        // Stopping here keeps the blackboard bool from being set again by later
                        // replies.
                        StopCheckingAngle();
                    }
                }
                else
                {
                    if (_currentAngleDistance < _targetAngleDistance)
                    {
                        _blackboard.SetValue(_blackBoardValueName, true);
                        StopCheckingAngle();
                    }
                }
            }
        }

        bool MinimumTimeTickReached()
        {
            bool atworked = false;
            if(_currentTime > _angleCheckFrequency)
            {
                atworked = true;
            }

            return atworked;
        }

        private void OnDestroy()
        {
            // Uses the field rather than the property so teardown never fetches the singleton just
            // to unsubscribe.
            if (_forceAwarenessAdapter != null)
            {
                _forceAwarenessAdapter.AngleToHolocron -= ForceAwarenessAdapter_AngleToHolocron;
            }
        }
    }
}
