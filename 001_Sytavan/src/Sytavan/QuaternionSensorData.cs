/*
 * Holds four floats as Q0 to Q3 in array order; the base constructor rejects a null array and any
 * length other than four before they are read.
 */
namespace Sytavan
{
	/// <summary>
	/// Quaterion Sensor Data.
	/// </summary>
	public class QuaternionSensorData : AbstractSensorData
	{
		#region Constructor

		public QuaternionSensorData(float[] floatData)
			: base(floatData, 4)
		{
			Q0 = floatData[0];
			Q1 = floatData[1];
			Q2 = floatData[2];
			Q3 = floatData[3];
		}

		#endregion Constructor

		public float Q0 { get; private set; }
		public float Q1 { get; private set; }
		public float Q2 { get; private set; }
		public float Q3 { get; private set; }
	}
}
