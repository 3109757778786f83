/*
 * Event data carrying the rotation that GyroControllerBehaviour computed for the current frame.
 */
using System;
using UnityEngine;

namespace Utilities
{
    public class QuaternionUpdatedEventArgs : EventArgs
    {
        public Quaternion QuaternionValue { get; set; }
    }
}
