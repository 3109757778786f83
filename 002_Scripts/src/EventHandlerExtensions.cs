/*
 * Extension methods that invoke an EventHandler only when it has subscribers, with overloads that
 * supply EventArgs.Empty and a null sender.
 */
using System;

public static class EventHandlerExtensions
{
    public static void Raise<T>(this EventHandler<T> handler, object sender,
        T eventArgs) where T : EventArgs
    {
        // A null delegate means nobody subscribed, so raising does nothing.
        if (handler != null)
        {
            handler.Invoke(sender, eventArgs);
        }
    }

    public static void Raise(this EventHandler<EventArgs> handler, object sender)
    {
        Raise(handler, sender, EventArgs.Empty);
    }

    public static void Raise(this EventHandler<EventArgs> handler)
    {
        Raise(handler, null, EventArgs.Empty);
    }
}
