/*
 * Writes three live values to UI Text: heading and speed from each roll command the singleton
 * adapter streams, the adjusted heading from the serialized provider on each update event, and the
 * device gyro's attitude as Euler angles every frame. The two event handlers are attached in Awake
 * and detached in OnDestroy, both through the same cached adapter.
 */
using Connection;
using Scripts.Drive;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Connection.Behaviours
{
    public class DeviceOutputDisplay : MonoBehaviour
    {
        private IRollCommandStreamingAdapter _rollCommandStreamingAdapter;

        /// <summary>
        /// Fetches the singleton adapter on first access and caches it, so Awake's subscription and
        /// OnDestroy's unsubscription act on the same instance even if the singleton changes in
        /// between.
        /// </summary>
        private IRollCommandStreamingAdapter RollCommandStreamingAdapter
        {
            get
            {
                if (_rollCommandStreamingAdapter == null)
                {
                    _rollCommandStreamingAdapter = SingletonBehaviour<ForceBandRollCommandStreamingAdapterBehaviour>.Instance;
                }

                return _rollCommandStreamingAdapter;
            }
        }

        [SerializeField]
        private GyroAdjustedHeadingProviderBehaviour _adjustedHeadingProvider;

        [SerializeField]
        private Text _forceBandReadOut;
        [SerializeField]
        private Text _gyroReadOut;
        [SerializeField]
        private Text _adjustedHeadingReadout;

        private void Awake()
        {
            _adjustedHeadingProvider.AdjustedHeadingUpdated +=
                AdjustedHeadingProvider_GyroHeadingProvider_AdjustedHeadingUpdated;
            RollCommandStreamingAdapter.RollCommandReceived += Forceband_RollCommandReceived;
        }

        private void Forceband_RollCommandReceived(object sender, RollCommandEventArgs e)
        {
            // Heading 90 and speed 0.5 would read "90, 0.5".
            _forceBandReadOut.text = e.Heading + ", " + e.Speed;
        }

        private void AdjustedHeadingProvider_GyroHeadingProvider_AdjustedHeadingUpdated(
            object sender, 
            MovementDataUpdatedEventArgs e)
        {
            _adjustedHeadingReadout.text = e.AdjustedHeading.ToString();
        }

        private void Update()
        {
            // Unlike the other two readouts, which change only when their events fire, this one is
            // read from Input.gyro on every frame.
            _gyroReadOut.text = Input.gyro.attitude.eulerAngles.ToString();
        }

        private void OnDestroy()
        {
            _adjustedHeadingProvider.AdjustedHeadingUpdated -= 
                AdjustedHeadingProvider_GyroHeadingProvider_AdjustedHeadingUpdated;
            RollCommandStreamingAdapter.RollCommandReceived -= Forceband_RollCommandReceived;
        }
    }


}
