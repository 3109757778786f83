namespace Sytavan
{
	/// <summary>
	/// Accel sensor data.
	/// </summary>
	public class AccelSensorData : Abstract3AxisSensorData
	{
		#region Constructor

		/// <summary>
		/// Three-axis reading; length is checked by the base constructor.
		/// </summary>
		public AccelSensorData(float[] floatData)
			: base(floatData)
		{
		}

		#endregion Constructor
	}
}
