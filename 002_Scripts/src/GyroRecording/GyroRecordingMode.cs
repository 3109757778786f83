/*
 * Serializable on and off switch for gyro recording, with Disabled as the zero default.
 */
using System;

namespace GyroRecording
{
    [Serializable]
    public enum GyroRecordingMode
    {
        Disabled,
        Enabled
    }
}
