/*
 * Cleanable contract whose only member is the Violated event.
 */
using System;
using Utilities;

namespace Drive
{
    public interface IViolationReporter : ICleanable
    {
        event EventHandler<EventArgs> Violated;
    }
}
