namespace Sytavan
{
	/// <summary>
	/// Gesture Gyro sensor data.
	/// </summary>
	public class GestureGyroSensorData : Abstract3AxisSensorData
	{
		#region Constructor

		/// <summary>
		/// Three-axis reading; length is checked by the base constructor.
		/// </summary>
		public GestureGyroSensorData(float[] floatData)
			: base(floatData)
		{
		}

		#endregion Constructor
	}
}
