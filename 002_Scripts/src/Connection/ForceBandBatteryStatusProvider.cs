/*
 * Reports the band's battery and USB state as events. RequestBatteryState and RequestUSBState
 * register for responses and async messages, then ask the band to read the state. GetBatteryState
 * and GetUSBState responses, and BatteryStateChanged async messages, have their state text mapped
 * to enums and are raised as events. Only async battery messages update the last known state that
 * events report as OldState.
 */
using Scripts.Connection;
using Sytavan;
using static Sytavan.AsyncMessage;
using static Sytavan.Response;
using System;

#pragma warning disable 0067

namespace Connection
{
    public class ForceBandBatteryStatusProvider : AbstractToyDependent, IBatteryStatusProvider
    {
        public ForceBandBatteryStatusProvider(IConnectionAdapter connectionAdapter) : base(connectionAdapter)
        {
            _lastState = ForceBandBatteryState.Unknown;
        }

        public event EventHandler<BatteryStateReportedEventArgs> BatteryStateReported;
        public event EventHandler<USBStateReportedEventArgs> USBStateReported;
        
        /// <summary>
        /// Unknown until the first BatteryStateChanged message; responses to RequestBatteryState
        /// never change it.
        /// </summary>
        private ForceBandBatteryState _lastState;

        public void RequestBatteryState()
        {
            if(ForceBand != null)
            {
                SafeRegisterForResponses();
                // Battery change events are enabled on every battery request and disabled again in
                // Cleanup; RequestUSBState leaves this flag alone.
                ForceBand.BatteryStateChangedEventsEnabled = true;
                ForceBand.ReadBatteryState();
            }
        }

        public void RequestUSBState()
        {
            if(ForceBand != null)
            {
                SafeRegisterForResponses();
                ForceBand.ReadUSBState();
            }
        }

        private void SafeRegisterForResponses()
        {
            // Removing before adding keeps one subscription per handler on the current band even
            // when requests repeat, because removing a handler that is not attached does nothing.
            ForceBand.ReceivedResponse -= ForceBand_ReceivedResponse;
            ForceBand.ReceivedResponse += ForceBand_ReceivedResponse;
            ForceBand.ReceivedAsyncMessage -= ForceBand_ReceivedAsyncMessage;
            ForceBand.ReceivedAsyncMessage += ForceBand_ReceivedAsyncMessage;
        }

        private void ForceBand_ReceivedResponse(object sender, ToyReceivedResponseEventArgs e)
        {
            // Responses other than battery or USB reads, and replies without a state entry, are
            // ignored.
            if(e.Response.Type == ResponseType.GetBatteryState)
            {
                if(e.Response.Data.ContainsKey("state"))
                {
                    // A read reply reports against _lastState but does not store its own value:
                    // with Low stored, a charging reply reports Low to Charging, and Low stays
                    // stored.
                    SendBatteryStateReportedEvent(GetBatteryStateFromString(e.Response.Data["state"]));
                }
            }
            else if(e.Response.Type == ResponseType.GetUSBState)
            {
                if(e.Response.Data.ContainsKey("state"))
                {
                    SendUSBStateReportedEvent(GetUSBStateFromString(e.Response.Data["state"]));
                }
            }
        }

        private void ForceBand_ReceivedAsyncMessage(object sender, ToyReceivedAsyncMessageEventArgs e)
        {
            if(e.AsyncMessage.Type == AsyncMessageType.BatteryStateChanged)
            {
                if(e.AsyncMessage.Data.ContainsKey("state"))
                {
                    // The event is sent before _lastState is updated, so it carries the previous
                    // value as OldState: with Ok stored, a low message reports Ok to Low and then
                    // stores Low.
                    ForceBandBatteryState batteryState = GetBatteryStateFromString(e.AsyncMessage.Data["state"]);
                    SendBatteryStateReportedEvent(batteryState);
                    _lastState = batteryState;
                }
            }
        }

        private ForceBandBatteryState GetBatteryStateFromString(string stateString)
        {
            // Matching is exact and case-sensitive, so text that matches no case, such as LOW,
            // stays Unknown.
            ForceBandBatteryState batteryState = ForceBandBatteryState.Unknown;
            switch(stateString)
            {
                case "charging":
                    batteryState = ForceBandBatteryState.Charging;
                    break;
                case "charged":
                    batteryState = ForceBandBatteryState.Charged;
                    break;
                case "notcharging":
                    batteryState = ForceBandBatteryState.NotCharging;
                    break;
                case "ok":
                    batteryState = ForceBandBatteryState.Ok;
                    break;
                case "low":
                    batteryState = ForceBandBatteryState.Low;
                    break;
                case "crit":
                    batteryState = ForceBandBatteryState.Critical;
                    break;
            }
            return batteryState;
        }

        private void SendBatteryStateReportedEvent(ForceBandBatteryState batteryState)
        {
            if(BatteryStateReported != null)
            {
                BatteryStateReported(this, new BatteryStateReportedEventArgs { OldState = _lastState, NewState = batteryState });
            }
        }

        private ForceBandUSBState GetUSBStateFromString(string stateString)
        {
            // Only dis and con are recognised; anything else reports Unknown.
            ForceBandUSBState usbState = ForceBandUSBState.Unknown;
            switch(stateString)
            {
                case "dis":
                    usbState = ForceBandUSBState.Disconnected;
                    break;
                case "con":
                    usbState = ForceBandUSBState.Connected;
                    break;
            }
            return usbState;
        }

        private void SendUSBStateReportedEvent(ForceBandUSBState usbState)
        {
            if(USBStateReported != null)
            {
                USBStateReported(this, new USBStateReportedEventArgs(usbState));
            }
        }

        public override void Cleanup()
        {
            // The base cleanup runs first. If a band is still present, it is then detached from
            // both handlers and its battery change events are turned off.
            base.Cleanup();
            if(ForceBand != null)
            {
                ForceBand.ReceivedResponse -= ForceBand_ReceivedResponse;
                ForceBand.ReceivedAsyncMessage -= ForceBand_ReceivedAsyncMessage;

                ForceBand.BatteryStateChangedEventsEnabled = false;
            }
        }
    }
}
