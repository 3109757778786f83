/*
 * Base component that holds the three app-background events and lets subclasses raise them through
 * the protected On methods, which subclasses may override.
 */
using UnityEngine;

namespace ModulePresentationV2
{
    public abstract class AbstractBackgroundedMonitorBehaviour : MonoBehaviour, IBackgroundedMonitor
    {
        public event System.EventHandler<System.EventArgs> Backgrounded;
        public event System.EventHandler<System.EventArgs> UnBackgrounded;
        public event System.EventHandler<System.EventArgs> ManuallyUnBackgrounded;

        protected virtual void OnBackgrounded(System.EventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null reference.
            System.EventHandler<System.EventArgs> handler = Backgrounded;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnUnBackgrounded(System.EventArgs e)
        {
            System.EventHandler<System.EventArgs> handler = UnBackgrounded;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnManuallyUnBackgrounded(System.EventArgs e)
        {
            System.EventHandler<System.EventArgs> handler = ManuallyUnBackgrounded;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
