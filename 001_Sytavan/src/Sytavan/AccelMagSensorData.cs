/*
 * Holds one float; the base constructor requires exactly one element, which becomes
 * AccelerometerMagnitude.
 */
namespace Sytavan
{
	/// <summary>
	/// Accel mag sensor data.
	/// </summary>
	public class AccelMagSensorData : AbstractSensorData
	{
		#region Constructor

		public AccelMagSensorData(float[] floatData)
			: base(floatData, 1)
		{
			AccelerometerMagnitude = floatData[0];
		}

		#endregion Constructor

		public float AccelerometerMagnitude { get; private set; }
	}
}
