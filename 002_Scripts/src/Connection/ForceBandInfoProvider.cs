/*
 * Asks the band for its main-application firmware version and reports the answer through an event.
 * RequestFirmwareVersion subscribes to the band's responses and then sends the request. The
 * handler raises FirmwareVersionReceived with the "vers" value once a firmware-version response
 * arrives, and then unsubscribes.
 */
using System;
using Scripts.Connection;
using Sytavan;

namespace Connection {
    public class ForceBandInfoProvider : AbstractToyDependent, IForceBandInfoProvider {
        public event EventHandler<FirmwareVersionReceivedEventArgs> FirmwareVersionReceived;
        
        public ForceBandInfoProvider(IConnectionAdapter connectionAdapter) : base(connectionAdapter) {}
		            
        public void RequestFirmwareVersion() {
            if (ForceBand != null) {
                // The handler is attached before the send, so it is already in place when the
                // reply comes. With no band, nothing is sent and the event never fires.
                ForceBand.ReceivedResponse += ForceBand_ReceivedResponse;
                string xmlToSend = SistrFactory.MakeSistr('b', 
                			                              "fwgetversmainapp",
                                                          null);
				ForceBand.SendSistr(xmlToSend);
            }
        }
            
        private void ForceBand_ReceivedResponse(object sender, ToyReceivedResponseEventArgs e) {
            if (e.Response.Type == Response.ResponseType.FirmwareGetVersion) {                
                SendFirmwareVersionReceivedEvent(e.Response.Data["vers"]);
                // The handler is detached only after a matching response, so responses of other
                // types leave it attached.
                ForceBand.ReceivedResponse -= ForceBand_ReceivedResponse;
            }
        }
        
        private void SendFirmwareVersionReceivedEvent(string firmwareVersion) {
            if (FirmwareVersionReceived != null) {
                FirmwareVersionReceived(this, new FirmwareVersionReceivedEventArgs(firmwareVersion));
            }
        }
    }
}
