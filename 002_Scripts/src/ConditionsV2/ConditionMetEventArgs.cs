/*
 * Event payload carrying the resolution code of a condition that became met.
 */
using UnityEngine;
using System;

namespace ConditionsV2
{
    [Serializable]
    public sealed class ConditionMetEventArgs : EventArgs
    {
        public ConditionMetEventArgs() { }
        public int ResolutionCode { get; set; }
    }
}
