/*
 * Event data that carries the vector sent with DriveVectorChanged notifications.
 */
using System;
using UnityEngine;

namespace Scripts.Drive
{
    [Serializable]
    public sealed class DriveVectorChangedEventArgs : EventArgs
    {
        public Vector3 DriveVector { get; set; }
    }
}
