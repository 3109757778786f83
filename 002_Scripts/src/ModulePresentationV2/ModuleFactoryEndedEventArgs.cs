/*
 * Event data holding the resolution code a module factory reports on ending.
 */
using ConditionsV2;
using System;

namespace ModulePresentationV2
{
    public class ModuleFactoryEndedEventArgs : EventArgs
    {
        public int ResolutionCode;
    }
}
