/*
 * Contract for objects that announce their own dismissal through Dismissed.
 */
using System;

namespace ForceAwareness
{
    public interface IAutoDismissable
    {
        event EventHandler<EventArgs> Dismissed;
    }
}
