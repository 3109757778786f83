/*
 * Turns the band's gesture messages into GestureReceived events that carry a GestureType. The
 * constructor initializes regardless of connection state. The listening overrides switch the
 * band's gesture events on and off only when a band is present and the flag actually needs to
 * change.
 */
using System;
using UnityEngine;
using Scripts.Connection;
using Sytavan;

namespace Connection
{
    public class ForceBandGestureAdapter : AbstractForceBandAdapter, IForceBandAdapter, IGestureAdapter
    {
        public event EventHandler<GestureReceivedEventArgs> GestureReceived;
        private bool _shouldStartListeningOnConnect = false;
        private ForceBandToy _forceBandToy;

        public ForceBandGestureAdapter(IConnectionAdapter connectionAdapter) : base(connectionAdapter)
        {
            // Initialize is called unconditionally, with no connection or toy check.
            Initialize();
        }

        protected override void OnAsyncMessageReceived(object sender, ToyReceivedAsyncMessageEventArgs e)
        {
            if(e.AsyncMessage.Type == AsyncMessage.AsyncMessageType.Gesture)
            {
                // Messages without a "type" entry raise nothing. Unrecognized types are still
                // raised as GestureType.None, and "handdropped" maps to ForceStop.
                if(e.AsyncMessage.Data.ContainsKey("type"))
                {
                    string gestureType = e.AsyncMessage.Data["type"];
                    Scripts.Connection.GestureType gesture = Scripts.Connection.GestureType.None;
                    switch(gestureType)
                    {
                        case "forcepush":
                            gesture = Scripts.Connection.GestureType.ForcePush;
                            break;
                        case "forcepull":
                            gesture = Scripts.Connection.GestureType.ForcePull;
                            break;
                        case "handdropped":
                            gesture = Scripts.Connection.GestureType.ForceStop;
                            break;
                    }
                    SendGestureReceivedEvent(gesture);
                }
            }
        }

        protected override void OnStartListening()
        {
            if (ForceBand != null && !ForceBand.GestureEventsEnabled)
            {
                ForceBand.GestureEventsEnabled = true;
            }
        }

        protected override void OnStopListening()
        {
            if (ForceBand != null && ForceBand.GestureEventsEnabled)
            {
                ForceBand.GestureEventsEnabled = false;
            }
        }

        private void SendGestureReceivedEvent(Scripts.Connection.GestureType gesture)
        {
            if (GestureReceived != null)
            {
                GestureReceived(this, new GestureReceivedEventArgs() { Gesture = gesture });
            }
        }
    }
}
