/*
 * Holds one float; the base constructor throws unless the array has exactly one element, which is
 * stored as PalmDriveSpeed.
 */
namespace Sytavan
{
	/// <summary>
	/// PalmDriveSpeed sensor data.
	/// </summary>
	public class PalmDriveSpeedSensorData : AbstractSensorData
	{
		#region Constructor

		public PalmDriveSpeedSensorData(float[] floatData)
			: base(floatData, 1)
		{
			PalmDriveSpeed = floatData[0];
		}

		#endregion Constructor

		public float PalmDriveSpeed { get; private set; }
	}
}
