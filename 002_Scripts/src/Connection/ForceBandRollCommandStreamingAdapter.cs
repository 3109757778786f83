/*
 * Turns the band's palm-drive sensor data into roll commands. On initialization it adds the
 * palm-drive yaw and speed flags to the shared streaming adapter, puts the band in YawFollowing
 * mode and enables gesture events. Starting to listen sets YawFollowing again and raises
 * BeganListening. Each sensor message carrying both rollYaw and rollSpeed as numbers becomes a
 * RollCommandReceived event.
 */
using System;
using System.Globalization;
using Scripts.Connection;
using Sytavan;
using UnityEngine;

namespace Connection {
    class ForceBandRollCommandStreamingAdapter : AbstractForceBandAdapter, IRollCommandStreamingAdapter {
        public event EventHandler<RollCommandEventArgs> RollCommandReceived;
        public event EventHandler<EventArgs> BeganListening;
        
        /// <summary>
        /// This class only adds its two sensor flags here and never removes them.
        /// </summary>
        IStreamingAdapter _streamingAdapter;

        public ForceBandRollCommandStreamingAdapter(IConnectionAdapter connectionAdapter, IStreamingAdapter streamingAdapter) : base(connectionAdapter) {
            this._streamingAdapter = streamingAdapter;
            Initialize();
        }

        private void SendRollCommandReceivedEvent(double heading, double speed) {
            if (RollCommandReceived != null) {
                RollCommandReceived(this, new RollCommandEventArgs { Heading = heading, Speed = speed });
            }
        }
        
        protected override void OnInitialize () {		
            Debug.Log ("ForceBandRollCommandStreamingAdapter + Initialization happened");
			_streamingAdapter.AddFlag(SensorControl.SensorDataType.PalmDriveYaw);
            _streamingAdapter.AddFlag(SensorControl.SensorDataType.PalmDriveSpeed);
            // ForceBand is used without a null check, so this hook expects a band to be present.
            ForceBand.Mode = ForceBandToy.SystemMode.YawFollowing;
            ForceBand.GestureEventsEnabled = true;
        }
    
        protected override void OnStartListening() {
            // Setting the mode again here restores yaw following if it was changed after
            // initialization.
            ForceBand.Mode = ForceBandToy.SystemMode.YawFollowing;
            if (BeganListening != null) {
                BeganListening(this, EventArgs.Empty);
            }
        }

		protected override void OnAsyncMessageReceived(object sender, ToyReceivedAsyncMessageEventArgs e) {
		    if (e.AsyncMessage.Type == AsyncMessage.AsyncMessageType.Sensor) {
                var eventData = e.AsyncMessage.Data;
                // Messages without both values, or with values that do not parse, are skipped;
                // values are read with the invariant culture.
                if (!(eventData.ContainsKey("rollYaw") && eventData.ContainsKey("rollSpeed"))) {
                    return;
                }

                double rollYaw, rollSpeed;
                if (!double.TryParse(eventData["rollYaw"], NumberStyles.Float, CultureInfo.InvariantCulture, out rollYaw)
                    || !double.TryParse(eventData["rollSpeed"], NumberStyles.Float, CultureInfo.InvariantCulture, out rollSpeed)) {
                    return;
                }

                // Yaw is passed as Heading and speed as Speed. For example "90" and "0.5" raise
                // Heading 90.0 and Speed 0.5.
                this.SendRollCommandReceivedEvent(rollYaw, rollSpeed);
            }
		}
	}
}
