/*
 * Base for three-float sensor readings; the base check guarantees indexes 0 to 2 exist before X, Y
 * and Z read them.
 */
namespace Sytavan
{
	/// <summary>
	/// Abstrac 3axis sensor data.
	/// </summary>
	public abstract class Abstract3AxisSensorData : AbstractSensorData
	{
		protected Abstract3AxisSensorData(float[] floatData)
			: base(floatData, 3)
		{
			X = floatData[0];
			Y = floatData[1];
			Z = floatData[2];
		}

		public float X { get; private set; }
		public float Y { get; private set; }
		public float Z { get; private set; }

	}
}
