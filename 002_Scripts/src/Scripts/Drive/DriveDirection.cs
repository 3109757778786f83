/*
 * Bit flags Forward 1, Backward 2, Right 4 and Left 8; no member is 0, so an empty mask has no
 * name.
 */
using System;

namespace Scripts.Drive
{
    [Flags]
    [Serializable]
    public enum DriveDirection
    {
        Forward = 1 << 0,
        Backward = 1 << 1,
        Right = 1 << 2,
        Left = 1 << 3
    }
}
