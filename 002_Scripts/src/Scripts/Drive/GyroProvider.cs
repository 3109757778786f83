/*
 * Reads the device gyroscope's attitude as Euler angles in degrees, on every access.
 */
using UnityEngine;

namespace Scripts.Drive
{
    public class GyroProvider : IGyroProvider
    {
        public Vector3 EulerAngles
        {
            get { return Input.gyro.attitude.eulerAngles; }
        }
    }
}
