/*
 * Turns gesture acceleration samples from the band into Unity vectors. Listening adds the
 * GestureAccel flag to the shared streaming adapter, and stopping removes it. Sensor async
 * messages that carry a gestAccel entry are split on commas, remapped into Unity axes and raised
 * as AccelerationDataUpdated.
 */
using Scripts.Connection;
using Sytavan;
using static Sytavan.AsyncMessage;
using Sytavan.Bridge;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Utilities;

using ConnectionState = Scripts.Connection.ConnectionState;

#pragma warning disable 0067

namespace Connection
{
    public class ForceBandAccelerationStreamingAdapter : AbstractForceBandAdapter, IAccelerationStreamingAdapter
    {
        private IStreamingAdapter _streamingAdapter;

        public ForceBandAccelerationStreamingAdapter(IConnectionAdapter connectionAdapter, IStreamingAdapter streamingAdapter) : base(connectionAdapter)
        {
            _streamingAdapter = streamingAdapter;
            // Initialize runs only after _streamingAdapter is assigned, so any listening override
            // it reaches can already use the field.
            Initialize();
        }

        public event EventHandler<AccelerationDataUpdatedEventArgs> AccelerationDataUpdated;

        protected override void OnStartListening()
        {
            _streamingAdapter.AddFlag(Sytavan.SensorControl.SensorDataType.GestureAccel);
        }

        protected override void OnStopListening()
        {
            _streamingAdapter.RemoveFlag(Sytavan.SensorControl.SensorDataType.GestureAccel);
        }

        protected override void OnAsyncMessageReceived(object sender, ToyReceivedAsyncMessageEventArgs e)
        {
            if(e.AsyncMessage.Type == AsyncMessageType.Sensor)
            {
                IDictionary<string, string> dataDictionary = e.AsyncMessage.Data;
                if(dataDictionary.ContainsKey("gestAccel"))
                {
                    string accelerationDataString = dataDictionary["gestAccel"];
                    SendAccelerationDataUpdatedEvent(accelerationDataString);
                }
            }
        }

        private void SendAccelerationDataUpdatedEvent(string rawAccelerationData)
        {
            // The raw value must be comma-separated numbers, at least three of them; any extra
            // components are ignored.
            string[] parsedDataComponents = rawAccelerationData.Split(',');
            Vector3 accelerationData = ParseUnityAcceleration(parsedDataComponents);
            if(AccelerationDataUpdated != null)
            {
                AccelerationDataUpdated(this, new AccelerationDataUpdatedEventArgs(accelerationData));
            }
        }

        /// <summary>
        /// Reorders the band's axes: x stays first, Unity y is the negated third value and Unity z
        /// is the second value, so "1.5,2,3" becomes (1.5, -3, 2).
        /// </summary>
        private static Vector3 ParseUnityAcceleration(string[] accelerationValues)
        {
            // float.Parse uses the invariant culture, so the decimal separator does not depend on
            // the device locale.
            float x = float.Parse(accelerationValues[0], CultureInfo.InvariantCulture);
            // Fewer than three values throw IndexOutOfRangeException, and non-numeric text throws
            // FormatException; either one propagates out of the message handler.
            float y = -float.Parse(accelerationValues[2], CultureInfo.InvariantCulture);
            float z = float.Parse(accelerationValues[1], CultureInfo.InvariantCulture);
            return new Vector3(x, y, z);
        }
    }
}
