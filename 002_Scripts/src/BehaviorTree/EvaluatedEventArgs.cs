/*
 * Event payload carrying a node's boolean result from child to parent.
 */
using UnityEngine;
using System;

namespace BehaviorTree
{
    [Serializable]
    public sealed class EvaluatedEventArgs : EventArgs
    {
        public EvaluatedEventArgs () { }
        public bool Evaluation { get; set;}
    }
}
