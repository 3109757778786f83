/*
 * Holds one float; the base throws on a null array or any length but one, so index 0 always
 * exists.
 */
namespace Sytavan
{
    /// <summary>
    /// PalmDriveYaw sensor data.
    /// </summary>
    public class PalmDriveYawSensorData : AbstractSensorData
    {
        #region Constructor

      public PalmDriveYawSensorData(float[] floatData)
            : base(floatData, 1)
        {
            PalmDriveYaw = floatData[0];
        }

        #endregion Constructor

        public float PalmDriveYaw { get; private set; }
    }
}
