/*
 * Contract for objects that raise one event when an animator state is entered and another when it
 * is exited, both using the same argument type.
 */
using System;

namespace AnimatorUtilities
{
    public interface IAnimatorStateChangedReporter
    {
        event EventHandler<AnimatorStateChangedEventArgs> StateEntered;
        event EventHandler<AnimatorStateChangedEventArgs> StateExited;
    }
}
