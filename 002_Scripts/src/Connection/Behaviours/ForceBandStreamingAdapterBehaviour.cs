/*
 * Exposes a lazily built streaming adapter as a scene singleton and forwards flag changes,
 * listening control and cleanup to it unchanged. The adapter is created on the first call to any
 * forwarding method, so its settings must be in place before then.
 */
using UnityEngine;
using Connection;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using static Sytavan.SensorControl;
using Utilities;

namespace Connection.Behaviours {
    /// <summary>
    /// Works as a proxy to the ForceBand streaming adapter without requiring those more robust parameters to be sent in
    /// </summary>
    public class ForceBandStreamingAdapterBehaviour : SingletonBehaviour<ForceBandStreamingAdapterBehaviour>, IForceBandAdapter, IStreamingAdapter, ICleanable {

        private IStreamingAdapter _streamingAdapter;
        /// <summary>
        /// Created on first use from the connection adapter singleton and _updateRate. A later
        /// change to _updateRate does not reach an adapter that already exists.
        /// </summary>
        private IStreamingAdapter StreamingAdapter {
            get {
                if(_streamingAdapter == null) {
                    _streamingAdapter = new ForceBandStreamingAdapter(AbstractConnectionAdapterBehaviour.Instance, _updateRate);
                }
                return _streamingAdapter;
            }
        }

        /// <summary>
        /// Read only once, when the wrapped adapter is built.
        /// </summary>
        [SerializeField]
        private int _updateRate = 50;

        public override void Awake() {
            base.Awake();
        }

        public void AddFlag(SensorDataType streamData) {
            StreamingAdapter.AddFlag(streamData);
        }

        public void RemoveFlag(SensorDataType streamData) {
            StreamingAdapter.RemoveFlag(streamData);
        }

        public bool FlagIsOn(SensorDataType streamData) {
            return StreamingAdapter.FlagIsOn(streamData);
        }

        public void StartListening() {
            StreamingAdapter.StartListening();
        }

        public void StopListening() {
            StreamingAdapter.StopListening();
        }

        public void Cleanup() {
            StreamingAdapter.Cleanup();
        }

        public override void OnDestroy() {
            // Checks the field instead of the property, so destroying a behaviour that was never
            // used does not build an adapter just to clean it up.
            if(_streamingAdapter != null) {
                Cleanup();
            }

            base.OnDestroy();
        }
    }
}
