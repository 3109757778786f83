/*
 * Shared validation for sensor readings: each subclass passes its array and the length it needs,
 * and construction throws unless the lengths match.
 */
using System;

namespace Sytavan
{
	/// <summary>
	/// Abstract sensor data.
	/// </summary>
	public abstract class AbstractSensorData
	{
		protected AbstractSensorData(float[] floatData, int expectedLength)
		{
			if (floatData == null)
			{
				throw new ArgumentNullException("floats");
			}

			if (floatData.Length != expectedLength)
			{
				throw new ArgumentException(string.Format("Initializing {0} requries a float array of length {1}", GetType().Name, expectedLength));
			}
		}


	}
}
