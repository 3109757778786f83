/*
 * Produces a stepped RSSI value on a timer and raises ProximityUpdated after each step. The
 * coroutine moves the value by _stepSize every _stepInterval seconds, down or up according to
 * _decreaseRSSI, until it would leave the sbyte range. StopProximityUpdate ends it early.
 */
using System;
using System.Collections;
using Connection.Behaviours;
using UnityEngine;

namespace Connection.Behaviours {
    public class ProximityProviderBehaviour : MonoBehaviour, IProximityProvider {
        public event EventHandler<ProximityUpdatedEventArgs> ProximityUpdated;
        
        public sbyte CurrentRSSI { get { return _currentRSSI; } }

        private sbyte _currentRSSI;

        [SerializeField]
        private sbyte _minRSSI = -50;

        [SerializeField]
        private sbyte _stepSize = 5;

        [SerializeField]
        private bool _decreaseRSSI = true;

        [SerializeField]
        private float _stepInterval = 5f;

        private Coroutine _proximityCoroutine;

        private void Awake() {
            Reset();
        }

        public void StartProximityUpdate() {
            // Resets to the starting value on every start. A previous coroutine is stopped first,
            // so starting twice still runs one loop.
            StopProximityUpdate();
            _currentRSSI = _minRSSI;
            _proximityCoroutine = StartCoroutine(ProximityUpdate());
        }

        private IEnumerator ProximityUpdate() {
            bool shouldStop = false;
            while(!shouldStop) {
                // Computed as an int so the step cannot wrap around before the range check. For
                // example, starting at -50 with a step of 5 and decreasing, the values go -55, -60
                // and so on down to -125; the next value, -130, fails the check.
                int newRSSI = _decreaseRSSI ? _currentRSSI - _stepSize : _currentRSSI + _stepSize;
                if(newRSSI > -127 && newRSSI < 127) {
                    _currentRSSI = (sbyte)newRSSI;
                }
                else {
                    // The last value is clamped to -126 or 126 and still reported before the loop
                    // ends. With the numbers above, the event fires 16 times.
                    _currentRSSI = _decreaseRSSI ? (sbyte)-126 : (sbyte)126;
                    shouldStop = true;
                }
                SendProximityUpdatedEvent();
                yield return new WaitForSeconds(_stepInterval);
            }
        }

        private void SendProximityUpdatedEvent() {
            if(ProximityUpdated != null) {
                ProximityUpdated(this, new ProximityUpdatedEventArgs(_currentRSSI));
            }
        }

        public void StopProximityUpdate() {
            if(_proximityCoroutine != null) {
                StopCoroutine(_proximityCoroutine);
                _proximityCoroutine = null;
            }
        }

        /// <summary>
        /// Sets the value back without stopping a running coroutine. Awake calls it so CurrentRSSI
        /// starts at _minRSSI.
        /// </summary>
        public void Reset() {
            _currentRSSI = _minRSSI;
        }
    }
}
