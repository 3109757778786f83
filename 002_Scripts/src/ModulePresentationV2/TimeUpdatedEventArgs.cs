/*
 * Event data holding a current time value as a float.
 */
using System;

namespace ModulePresentationV2
{
    [Serializable]
    public sealed class TimeUpdatedEventArgs : EventArgs
    {
        public float CurrentTime { get; set; }
    }
}
