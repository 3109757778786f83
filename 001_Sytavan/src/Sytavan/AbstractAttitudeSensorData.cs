namespace Sytavan
{
	/// <summary>
	/// The 'base' class for attitude sensor data.
	/// </summary>
	public abstract class AbstractAttitudeSensorData : AbstractSensorData
	{
		/// <summary>
		/// Requires exactly three floats in roll, pitch, yaw order.
		/// </summary>
		protected AbstractAttitudeSensorData(float[] floatData)
			: base(floatData, 3)
		{
			Roll = floatData[0];
			Pitch = floatData[1];
			Yaw = floatData[2];
		}

		public float Roll { get; private set; }
		public float Pitch { get; private set; }
		public float Yaw { get; private set; }

	}
}
