namespace Sytavan
{
	/// <summary>
	/// Gesture accel sensor data
	/// </summary>
	public class GestureAccelSensorData : Abstract3AxisSensorData
	{
		#region Constructor
			
		/// <summary>
		/// Three-axis reading; length is checked by the base constructor.
		/// </summary>
		public GestureAccelSensorData(float[] floatData)
			: base(floatData)
		{
		}

		#endregion Constructor
	}
}
