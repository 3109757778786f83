/*
 * Keeps a de-duplicated list of sensor data types that other adapters add and remove, and applies
 * it to the band. Starting to listen passes the listed types to EnableSensors, and stopping
 * disables all sensors. Initialization sets the sensor interval from the update rate.
 */
using System;
using System.Collections.Generic;
using Scripts.Connection;
using Sytavan;
using UnityEngine;
 
namespace Connection {
    public class ForceBandStreamingAdapter : AbstractForceBandAdapter, IStreamingAdapter {
        IList<SensorControl.SensorDataType> _enabledTypes = new List<SensorControl.SensorDataType>();
        int _updateRate;
        
        public ForceBandStreamingAdapter(IConnectionAdapter connectionAdapter, int updateRate) : base(connectionAdapter) {
            this._updateRate = updateRate;
            Initialize();
        }

        public void AddFlag(SensorControl.SensorDataType streamData)
        {
            // Adding a type that is already present is ignored, so each type appears once.
            if (_enabledTypes.Contains(streamData))
            {
                return;
            }

            _enabledTypes.Add(streamData);
        }

        public void RemoveFlag(SensorControl.SensorDataType streamData)
        {
            if (!_enabledTypes.Contains(streamData))
            {
                return;
            }
            _enabledTypes.Remove(streamData);
        }

        public bool FlagIsOn (SensorControl.SensorDataType streamData) {
            return _enabledTypes.Contains(streamData);
        }
        
        protected override void OnStartListening() {
            // The list is copied at start, so flags added or removed later reach the band only on
            // the next start.
            SensorControl.SensorDataType[] enabledTypesArray = new SensorControl.SensorDataType[_enabledTypes.Count];
            for (int i = 0; i < enabledTypesArray.Length; i++) {
                enabledTypesArray[i] = _enabledTypes[i];
            }

            ForceBand.SensorControl.EnableSensors(enabledTypesArray);
        }

        protected override void OnStopListening () {
            ForceBand.SensorControl.DisableAllSensors();
        }

        protected override void OnInitialize () {
            if (ForceBand != null) {
	            // With no band at initialization, the interval is not set.
	            ForceBand.SensorControl.Interval = _updateRate;
            }
        }
    }
}
