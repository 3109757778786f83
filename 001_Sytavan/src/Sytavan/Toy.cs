/*
 * Base class for a connected toy backed by a native toy handle. Each instance listens to every
 * sistr from NativeBridge and keeps only those whose object handle equals its own. It first lets a
 * subclass see the parsed sistr, then turns 'r' sistrs into Response events and 'a' sistrs into
 * AsyncMessage events. Outgoing sistrs are sent through the same handle. ToyBox creates, tracks
 * and cleans up the instances.
 */
using System;
using Sytavan.Bridge;

namespace Sytavan
{
    public abstract class Toy : ISistrSender, IToy
    {
        public event EventHandler<ToyReceivedResponseEventArgs> ReceivedResponse;
        public event EventHandler<ToyReceivedAsyncMessageEventArgs> ReceivedAsyncMessage;

        private const sbyte InvalidRssiValue = -127;

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string Identifier
        {
            get
            {
                return _identifier;
            }
        }

        /// <summary>
        /// ToyBox sets this after each state change it handles, and reads the previous value when a
        /// toy disconnects.
        /// </summary>
        public ToyState State
        {
            get;
            internal set;
        }

        /// <summary>
        /// The handle that routes sends and identifies incoming sistrs. It is IntPtr.Zero after
        /// CleanUp.
        /// </summary>
        internal IntPtr NativeToy { get; private set; }

        private string _name;
        private string _identifier;

        protected Toy(IntPtr nativeToy, string discoveryString)
        {
            NativeToy = nativeToy;
            // The name and identifier are read once from the discovery string and are never
            // reassigned.
            _name = NativeBridge.NameFromDiscoveryString(discoveryString);
            _identifier = NativeBridge.IdentifierFromDiscoveryString(discoveryString);

            // This handler is removed in CleanUp, so a cleaned-up toy no longer stays subscribed.
            // It is removed before NativeToy is set to Zero, so the instance does not match sistrs
            // that carry a zero object.
            NativeBridge.ReceivedSistr += NativeBridge_BridgeReceivedSistr;
        }

        public int SendSistr(string str)
        {
            string outString;
            return SendSistr(str, out outString);
        }

        /// <summary>
        /// Returns the bridge's result unchanged. A negative value is logged with the toy name, the
        /// sistr and the code, but no exception is thrown.
        /// </summary>
        public int SendSistr(string str, out string outString)
        {
            var result = NativeBridge.SendSistr(NativeToy, str, out outString);
            if (result < 0)
            {
                Debug.DLog.Error("Toy {0} could not send sistr {1}, reason {2}", Name, str, result);
            }

            return result;
        }

        /// <summary>
        /// ToyBox calls this on disconnect, after the native toy is destroyed. An override that
        /// skips this base call leaves the toy subscribed to the bridge.
        /// </summary>
        internal virtual void CleanUp()
        {
            NativeBridge.ReceivedSistr -= NativeBridge_BridgeReceivedSistr;
            NativeToy = System.IntPtr.Zero;
        }

        /// <summary>
        /// Runs for every sistr addressed to this toy, before the type dispatch and even when no
        /// event listener is attached.
        /// </summary>
        protected virtual void HandleReceivedSistr(SistrFactory.ParsedSistr sistr)
        {
            // not necessary for normal operations of all toys, do nothing by default
        }

        private void NativeBridge_BridgeReceivedSistr(object sender, ReceivedSistrEventArgs e)
        {
            if (e.SistrObject != NativeToy)
            {
                // not our toy
                return;
            }

            var sistr = e.Sistr;

            HandleReceivedSistr(sistr);

            // Only 'r' and 'a' sistrs raise events, and other types reach only
            // HandleReceivedSistr. A missing listener is logged as a warning, and the sistr is not
            // parsed further.
            switch (sistr.Type)
            {
                case 'r':
                    if (ReceivedResponse == null)
                    {
                        Debug.DLog.Warn("Toy {0} receieved response, but no listeners were registered", Name);
                        return;
                    }

                    var response = ResponseFactory.MakeResponse(sistr);
                    if (response != null)
                    {
                        ReceivedResponse(this, new ToyReceivedResponseEventArgs(response));
                    }
                    break;

                case 'a':
                    if (ReceivedAsyncMessage == null)
                    {
                        Debug.DLog.Warn("Toy {0} received async message, but no listeners were registered", Name);
                        return;
                    }

                    var asyncMessage = AsyncMessageFactory.MakeAsyncMessage(sistr);
                    if (asyncMessage != null)
                    {
                        ReceivedAsyncMessage(this, new ToyReceivedAsyncMessageEventArgs(AsyncMessageFactory.MakeAsyncMessage(sistr)));
                    }
                    break;
            }
        }
    }
}
