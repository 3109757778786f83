/*
 * Event data holding the resolution code a module presentation ended with.
 */
using System;

namespace ModulePresentationV2
{
    [Serializable]
    public sealed class ModuleEndedEventArgs : EventArgs
    {
        public int ResolutionCode { get; set; }
    }
}
