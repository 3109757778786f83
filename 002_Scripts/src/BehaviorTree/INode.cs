/*
 * Base behavior tree node contract that can be activated, deactivated and cleaned up, and that
 * reports results through Evaluated.
 */
using System;

namespace BehaviorTree
{
    public interface INode
    {
        event EventHandler<EvaluatedEventArgs> Evaluated;

        void Activate();

        void Deactivate();

        void Cleanup();
    }
}
