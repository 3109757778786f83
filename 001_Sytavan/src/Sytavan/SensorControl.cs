/*
 * Streams sensor readings from one toy. Callers pick sensor types, and every change to the
 * selection, to Interval or to Count resends one "sensor" command sistr that lists all enabled
 * sensors, sent through the toy's ISistrSender. Readings arrive as Sensor async messages on the
 * toy's ReceivedAsyncMessage event. For each entry, the key is mapped back to a SensorDataType,
 * the comma-separated floats are parsed, and the matching AbstractSensorData subclass is built by
 * reflection. All readings from one message are raised together in a single SensorDataReceieved
 * event, so the two static tables must stay in step for a type to be both requested and built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Sytavan
{
    public class SensorControl
    {
        public enum SensorDataType
        {
            None, // Not a sistr valid sensor data type
            GestureAccel,
            GestureGyro,
            Quaternion,
            BasicIMU,
            IMUEuler,
            Accel,
            Gyro,
            AccelMag,
            PalmDriveYaw,
            PalmDriveSpeed
        }

        #region Statics
        private const string SensorRequestSistrArgName = "req";
        /// <summary>
        /// The same table serves both directions: incoming message keys are looked up by key,
        /// case-sensitively, and UpdateSensorStreaming searches it by value to find the wire name
        /// for each enabled type.
        /// </summary>
        private static readonly IDictionary<string, SensorDataType> DataTypeValuesForSistrArgs = new Dictionary<string, SensorDataType>
            {
                { "gestAccel", SensorDataType.GestureAccel },
                { "gestGyro", SensorDataType.GestureGyro },
                { "orientQuat", SensorDataType.Quaternion },
                { "basicIMU", SensorDataType.BasicIMU },
                { "imuEuler", SensorDataType.IMUEuler },
                { "accel", SensorDataType.Accel },
                { "gyro", SensorDataType.Gyro },
                { "accelMag", SensorDataType.AccelMag },
                { "rollYaw", SensorDataType.PalmDriveYaw },
                { "rollSpeed", SensorDataType.PalmDriveSpeed }
            };

        /// <summary>
        /// Each class listed here must have a public constructor taking a float[], because
        /// MakeSensorData creates it with Activator.CreateInstance and passes the parsed values.
        /// </summary>
        private static readonly IDictionary<SensorDataType, Type> ObjectTypesForDataTypes = new Dictionary<SensorDataType, Type>
            {
                {SensorDataType.GestureAccel, typeof(GestureAccelSensorData)},
                {SensorDataType.GestureGyro, typeof(GestureGyroSensorData)},
                {SensorDataType.Quaternion, typeof(QuaternionSensorData)},
                {SensorDataType.BasicIMU, typeof(BasicIMUSensorData)},
                {SensorDataType.IMUEuler, typeof(IMUEulerSensorData)},
                {SensorDataType.Accel, typeof(AccelSensorData)},
                {SensorDataType.Gyro, typeof(GyroSensorData)},
                {SensorDataType.AccelMag, typeof(AccelMagSensorData)},
                {SensorDataType.PalmDriveYaw, typeof(PalmDriveYawSensorData)},
                {SensorDataType.PalmDriveSpeed, typeof(PalmDriveSpeedSensorData)}
            };
        #endregion

        /// <summary>
        /// Raised once per Sensor async message with every reading that could be built, which may
        /// be an empty set.
        /// </summary>
        public event EventHandler<SensorDataReceivedEventArgs> SensorDataReceieved;

        /// <summary>
        /// Setting Interval resends the whole sensor request at once. This happens even with no
        /// sensor enabled, in which case req=none is sent. The default is 250.
        /// </summary>
        public int Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                _interval = value;
                UpdateSensorStreaming();
            }
        }

        /// <summary>
        /// Like Interval, each assignment resends the request. The default is 0.
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
                UpdateSensorStreaming();
            }
        }

        private IToy _toy;
        private int _count = 0;
        private int _interval = 250;
        /// <summary>
        /// An ordered list of requested sensors. Duplicates are kept, so the same type can appear
        /// twice in the req arg.
        /// </summary>
        private IList<SensorDataType> _enabledSensors = new List<SensorDataType>();

        /// <summary>
        /// Subscribes at construction. The toy must also implement ISistrSender, since
        /// UpdateSensorStreaming casts it to send.
        /// </summary>
        public SensorControl(IToy toy)
        {
            _toy = toy;
            _toy.ReceivedAsyncMessage += Toy_ReceivedAsyncMessage;
        }

        public int EnableSensor(SensorDataType type)
        {
            return EnableSensors(new SensorDataType[]
           {
                type
           });
        }

        /// <summary>
        /// Appends every type and then sends one command. It returns the result of that send, and
        /// Toy logs a negative result as a failure.
        /// </summary>
        public int EnableSensors(SensorDataType[] types)
        {
            for (var i = 0; i < types.Length; i++)
            {
                _enabledSensors.Add(types[i]);
            }

            return UpdateSensorStreaming();
        }

        public int DisableSensor(SensorDataType type)
        {
            return DisableSensors(new SensorDataType[]
           {
                type
           });
        }

        /// <summary>
        /// List.Remove takes out only the first occurrence of each type and ignores types that are
        /// not present. A type enabled twice therefore stays enabled after one disable.
        /// </summary>
        public int DisableSensors(SensorDataType[] types)
        {
            for (var i = 0; i < types.Length; i++)
            {
                _enabledSensors.Remove(types[i]);
            }

            return UpdateSensorStreaming();
        }

        /// <summary>
        /// Empties the list, so the command sent here carries req=none.
        /// </summary>
        public int DisableAllSensors()
        {
            _enabledSensors.Clear();
            return UpdateSensorStreaming();
        }

        /// <summary>
        /// Rebuilds the full request from scratch each time instead of sending only the change.
        /// Each enabled type gets its arg name from a linear search of the table. Example: with
        /// Accel and then Gyro enabled, Interval 250 and Count 0, the args are req=accel,gyro,
        /// interval=250 and count=0, sent as a c-type sensor sistr.
        /// </summary>
        private int UpdateSensorStreaming()
        {
            string[] sensors = new string[_enabledSensors.Count];
            for (var i = 0; i < _enabledSensors.Count; i++)
            {
                foreach (var pair in DataTypeValuesForSistrArgs)
                {
                    if (pair.Value == _enabledSensors[i])
                    {
                        sensors[i] = pair.Key;
                        break;
                    }
                }
            }

            var commandArgs = new Dictionary<string, string>();
            if (sensors.Length > 0)
            {
                commandArgs[SensorRequestSistrArgName] = string.Join(",", sensors);
            }
            else
            {
                // we want to disable all sensors
                commandArgs[SensorRequestSistrArgName] = "none";
            }
            commandArgs["interval"] = Interval.ToString();
            commandArgs["count"] = Count.ToString();

            // The send result is returned to the enable and disable methods, and the property
            // setters discard it.
            return ((ISistrSender)_toy).SendSistr(SistrFactory.MakeCommandSistr("sensor", commandArgs));
        }

        /// <summary>
        /// Only Sensor async messages are handled. The parsing work is skipped entirely when no one
        /// is subscribed.
        /// </summary>
        private void Toy_ReceivedAsyncMessage(object sender, ToyReceivedAsyncMessageEventArgs e)
        {
            if (e.AsyncMessage.Type != AsyncMessage.AsyncMessageType.Sensor)
            {
                return;
            }

            if (SensorDataReceieved == null)
            {
                return;
            }

            // Each key of the message data names one sensor and its value holds that sensor's
            // floats. The key is looked up with the indexer, so it must be one of the table's arg
            // names.
            var sensorDataDictionary = new Dictionary<SensorDataType, AbstractSensorData>();
            foreach (var pair in e.AsyncMessage.Data)
            {
                SensorDataType type = DataTypeValuesForSistrArgs[pair.Key];

                // Example: the value "0.1,-9.8,0.3" yields a three-element float array in that
                // order.
                var floatStrings = pair.Value.Split(',');
                var floatValues = new float[floatStrings.Length];
                for (var i = 0; i < floatValues.Length; i++)
                {
                    // float.Parse uses the invariant culture, so a value such as "1.5" is read
                    // with a dot as the decimal separator whatever the machine's culture is.
                    floatValues[i] = float.Parse(floatStrings[i], CultureInfo.InvariantCulture);
                }

                // A null result, meaning the type has no registered class, is logged and only that
                // entry is skipped. The other readings are still delivered.
                AbstractSensorData sensorData = MakeSensorData(type, floatValues);

                if(sensorData == null)
                {
                    Debug.DLog.Error("Could not make sensor data from type {0} and floats!", type);
                    continue;
                }

                sensorDataDictionary[type] = sensorData;
            }

            // Raised even when every entry was skipped, in which case the args hold no readings.
            SensorDataReceieved(this, new SensorDataReceivedEventArgs(sensorDataDictionary));
        }

        private AbstractSensorData MakeSensorData(SensorDataType type, float[] floatData)
        {
            if(!ObjectTypesForDataTypes.ContainsKey(type))
            {
                Debug.DLog.Error("Cannot make a sensor data, the type is not known: {0}",  type);
                return null;
            }

            Type objType = ObjectTypesForDataTypes[type];
            // The float[] reaches the constructor as its single argument, because a float[] is not
            // an object[]. An exception thrown by that constructor surfaces as a
            // TargetInvocationException.
            return (AbstractSensorData)Activator.CreateInstance(objType, floatData);
        }

        [Serializable]
        public sealed class SensorDataReceivedEventArgs : EventArgs
        {
            public SensorDataReceivedEventArgs(IDictionary<SensorDataType, AbstractSensorData> sensorData)
            {
                _sensorData = sensorData;
            }

            /// <summary>
            /// Returns the first reading whose runtime type is exactly T. A subclass of T does not
            /// match, and null is returned when no reading matches. Example: after a message
            /// carrying accel and gyro, GetSensorData&lt;AccelSensorData&gt;() returns the accel
            /// reading.
            /// </summary>
            public T GetSensorData<T>() where T : AbstractSensorData
            {
                foreach (var pair in _sensorData)
                {
                    if (pair.Value.GetType() == typeof(T))
                    {
                        return (T)_sensorData[pair.Key];
                    }
                }

                return null;
            }

            private IDictionary<SensorDataType, AbstractSensorData> _sensorData;
        }
    }
}
