namespace Sytavan
{
	/// <summary>
	/// Basic IMU sensor data.
	/// </summary>
	public class BasicIMUSensorData : AbstractAttitudeSensorData
	{
		#region Constructor

		/// <summary>
		/// Roll, pitch, yaw reading; length is checked by the base class.
		/// </summary>
		public BasicIMUSensorData(float[] floatData)
			: base(floatData)
		{
		}

		#endregion Constructor
	}
}
