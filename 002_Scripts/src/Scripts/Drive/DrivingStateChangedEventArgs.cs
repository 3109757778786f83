/*
 * Event data that carries true when driving starts and false when it stops.
 */
using System;

namespace Scripts.Drive
{
    [Serializable]
    public sealed class DrivingStateChangedEventArgs : EventArgs
    {
        public bool IsDriving { get; set; }
    }
}
