/*
 * Thrown when a node is activated with no child to run.
 */
using UnityEngine;
using System;

namespace BehaviorTree
{
    [Serializable]
    public class NoChildNodesException : Exception
    {
        public NoChildNodesException()
        {
        }
    }
}
