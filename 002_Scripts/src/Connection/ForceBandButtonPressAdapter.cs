/*
 * Relays the band's button events. Listening switches the band's ButtonEventsEnabled flag on and
 * off. Each Button async message that carries a type entry is parsed into a ButtonEventType and
 * raised as ButtonPressReceived; messages of other types, or without that entry, are dropped.
 */
using Scripts.Connection;
using Sytavan;
using static Sytavan.AsyncMessage;
using System;

using ButtonEventType = Sytavan.ForceBandToy.ButtonEventType;

#pragma warning disable 0067

namespace Connection
{
    public class ForceBandButtonPressAdapter : AbstractForceBandAdapter, IButtonPressAdapter
    {
        public ForceBandButtonPressAdapter(IConnectionAdapter connectionAdapter) : base(connectionAdapter)
        {
            Initialize();
        }

        public event EventHandler<ButtonPressReceivedEventArgs> ButtonPressReceived;

        protected override void OnStartListening()
        {
            ForceBand.ButtonEventsEnabled = true;
        }

        protected override void OnStopListening()
        {
            ForceBand.ButtonEventsEnabled = false;
        }

        /// <summary>
        /// Only Button messages are handled here; the async stream also carries other message
        /// types, which this adapter ignores.
        /// </summary>
        protected override void OnAsyncMessageReceived(object sender, ToyReceivedAsyncMessageEventArgs e)
        {
            if(e.AsyncMessage.Type == AsyncMessageType.Button)
            {
                // Text that names no enum member still raises an event, carrying the fallback
                // value.
                if(e.AsyncMessage.Data.ContainsKey("type"))
                {
                    ButtonEventType eventType = GetButtonEventTypeFromString(e.AsyncMessage.Data["type"]);
                    SendButtonPressReceivedEvent(eventType);
                }
            }
        }

        private ButtonEventType GetButtonEventTypeFromString(string buttonEventString)
        {
            // Parsed case-insensitively, with Cleared as the fallback value.
            return buttonEventString.ToEnum<ButtonEventType>(ButtonEventType.Cleared, true);
        }

        private void SendButtonPressReceivedEvent(ButtonEventType buttonEventType)
        {
            if(ButtonPressReceived != null)
            {
                // One event is raised for each button message, with no filtering of repeated event
                // types.
                ButtonPressReceived(this, new ButtonPressReceivedEventArgs(buttonEventType));
            }
        }
    }
}
