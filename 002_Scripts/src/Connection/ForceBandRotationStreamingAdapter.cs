/*
 * Streams the band's orientation as Unity quaternions. Starting to listen adds the Quaternion flag
 * to the shared streaming adapter, and stopping removes it. Each sensor message with an
 * "orientQuat" entry is split on commas, converted to Unity's axes and raised as
 * RotationDataUpdated. When parsing fails, the previous good rotation is sent again.
 */
using System;
using System.Globalization;
using Scripts.Connection;
using Sytavan;
using UnityEngine;

namespace Connection {
    public class ForceBandRotationStreamingAdapter : AbstractForceBandAdapter, IRotationStreamingAdapter {
        public event EventHandler<RotationDataUpdatedEventArgs> RotationDataUpdated;
        
        // Additional Fields
        IStreamingAdapter _streamingAdapter;
        /// <summary>
        /// This field is static, so one last-good rotation is shared by every instance. It starts
        /// at identity, which is what a failed first parse reports.
        /// </summary>
        private static Quaternion _lastRotationReported = Quaternion.identity;

        public ForceBandRotationStreamingAdapter(IConnectionAdapter connectionAdapter, IStreamingAdapter streamingAdapter) : base(connectionAdapter) {
            _streamingAdapter = streamingAdapter;
            Initialize();
        }
        
        protected override void OnStartListening () {	
            // Only the flag list is changed here; passing the flags to the band is left to the
            // streaming adapter.
            _streamingAdapter.AddFlag(SensorControl.SensorDataType.Quaternion);
        }
        
        protected override void OnStopListening() {
            _streamingAdapter.RemoveFlag(SensorControl.SensorDataType.Quaternion);
        }
        
        protected override void OnAsyncMessageReceived (object sender, ToyReceivedAsyncMessageEventArgs e) {
            if (e.AsyncMessage.Type == AsyncMessage.AsyncMessageType.Sensor) {
                var eventData = e.AsyncMessage.Data;
                if (eventData.ContainsKey("orientQuat")) {
                    string rawQuatData = eventData["orientQuat"];
                    SendRotationDataUpdatedEvent(rawQuatData);
                }
            }
        }

        private void SendRotationDataUpdatedEvent(string rawQuaternionData) {
            // Only entries 0 to 3 are read, so extra entries are ignored.
            string[] rawComponents = rawQuaternionData.Split(',');
            
            Quaternion mathQuaternion = ParseUnityCoordinateQuaternion(rawComponents);
            if (RotationDataUpdated != null) {
                RotationDataUpdated(this, new RotationDataUpdatedEventArgs(mathQuaternion));
            } 
        }

        /// <summary>
        /// Converts the device's quaternion components into Unity's frame of reference:
        /// the second and third components are swapped, and the one that becomes y is negated.
        /// If the values cannot be parsed, the last successfully reported rotation is returned.
        /// </summary>
        private static Quaternion ParseUnityCoordinateQuaternion(string[] quaternionValues)
        {
            Quaternion returnVal = _lastRotationReported;
            try
            {
                float x = float.Parse(quaternionValues[0], CultureInfo.InvariantCulture);
                // For example "0.1,0.2,0.3,0.9" yields (0.1, -0.3, 0.2, 0.9).
                float y = -(float.Parse(quaternionValues[2], CultureInfo.InvariantCulture));
                float z = float.Parse(quaternionValues[1], CultureInfo.InvariantCulture);
                float w = float.Parse(quaternionValues[3], CultureInfo.InvariantCulture);
                returnVal = new Quaternion(x, y, z, w);
                // This is updated only after all four components parse, so a failure partway
                // leaves the stored rotation unchanged.
                _lastRotationReported = returnVal;
            }
            catch (Exception)
            {
                // Any exception counts as a failure, including fewer than four components. The
                // inputs are joined, each followed by ", ", for the error log.
                string parsedString = string.Empty;
                for (int curr = 0; curr < quaternionValues.Length; curr++)
                {
                    parsedString = parsedString + quaternionValues[curr] + ", ";
                }
                Debug.LogError(string.Format("Exception encountered while parsing a quaternion in ForceBandRotationStreamingAdapter with quaternionValues input csv = {0}", parsedString));
            }
            return returnVal;
        }
	}
}
