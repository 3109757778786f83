/*
 * Adds nothing to its base, which checks for length three and sets X, Y and Z.
 */
namespace Sytavan
{
	/// <summary>
	/// GyroSensorData.
	/// </summary>
	public class GyroSensorData : Abstract3AxisSensorData
	{
		#region Constructor

		public GyroSensorData(float[] floatData)
			: base(floatData)
		{
		}

		#endregion Constructor
	}
}
