/*
 * Requests the USB state from the battery status provider singleton in Start and then every
 * _intervalInSeconds seconds.
 */
using System.Collections;
using UnityEngine;

namespace Connection.Behaviours {
    public class RequestUSBStateOnIntervalBehaviour : MonoBehaviour {
        [SerializeField]
        private float _intervalInSeconds;

        private IBatteryStatusProvider BatteryStatusProvider { get { return ForceBandBatteryStatusProviderBehaviour.Instance; } }

        private void Start() {
            StartCoroutine(RequestUSBState());
        }

        /// <summary>
        /// Requests before the first wait, so with an interval of 2 the calls come at 0, 2 and 4
        /// seconds and onward until the coroutine is stopped.
        /// </summary>
        private IEnumerator RequestUSBState() {
            while(true) {
                BatteryStatusProvider.RequestUSBState();
                yield return new WaitForSeconds(_intervalInSeconds);
            }
        }

        private void OnDestroy() {
            StopAllCoroutines();
        }
    }
}
