namespace Sytavan
{
	/// <summary>
	/// IMUEuler sensor data.
	/// </summary>
	public class IMUEulerSensorData : AbstractAttitudeSensorData
	{
		#region Constructor

		/// <summary>
		/// Roll, pitch, yaw reading; length is checked by the base class.
		/// </summary>
		public IMUEulerSensorData(float[] floatData)
			: base(floatData)
		{
		}

		#endregion Constructor
	}
}
