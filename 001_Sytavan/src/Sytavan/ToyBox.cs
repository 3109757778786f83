/*
 * Process-wide entry point for finding and connecting toys. It is a lazily created singleton that
 * initialises NativeBridge and listens to all of its sistrs. LookForToys starts a scan, and each
 * toyfound sistr is offered to the caller's handler. When the handler agrees, a native toy is
 * created, wrapped in a Toy subclass chosen by type, added to Toys and asked to connect. Later
 * toychangedstate sistrs are matched to a tracked toy by native handle and raised as ToyReady,
 * ToyPutAway, ToyCorrupt or ToyFailedToConnect, after which the toy's State is updated.
 */
using System;
using System.Collections.Generic;
using Sytavan.Bridge;

namespace Sytavan
{
    public class ToyBox
    {
        /// <summary>
        /// Called for each discovered toy while scanning. Returning true makes ToyBox create and
        /// connect that toy.
        /// </summary>
        public delegate bool ToyDiscoveredHandler(string name, sbyte rssi);

        public event EventHandler<ToyReadyEventArgs> ToyReady;
        public event EventHandler<ToyPutAwayEventArgs> ToyPutAway;
        public event EventHandler<ToyCorruptEventArgs> ToyCorrupt;
        public event EventHandler<ToyFailedToConnectEventArgs> ToyFailedToConnect;

        /// <summary>
        /// The lock makes concurrent first calls share one instance, so the constructor, and with
        /// it NativeBridge.Init, runs only once through this property.
        /// </summary>
        public static ToyBox Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    return _instance ?? (_instance = new ToyBox());
                }
            }
        }

        public IList<Toy> Toys { get; private set; }

        private static ToyBox _instance;
        private readonly static object _instanceLock = new object();

        private bool _lookingForToys = false;
        private ToyDiscoveredHandler _toyDiscoveredHandler = null;

        private ToyBox()
        {
            NativeBridge.Init();
            NativeBridge.ReceivedSistr += NativeBridge_ReceivedSistr;

            Toys = new List<Toy>();
        }

        /// <summary>
        /// Sends the filter's dictionary to the bridge as a b-type settoyfilter sistr, with no toy
        /// handle.
        /// </summary>
        public void SetFilter(IToyFilter filter)
        {
            var args = filter.GetDataDictionary();
            var sistrStr = SistrFactory.MakeSistr('b', "settoyfilter", args);
            NativeBridge.SendSistr(sistrStr);
        }

        /// <summary>
        /// A call made while a scan is already running is ignored, including its new handler and
        /// timeout, until StopLookingForToys is called. The timeout is sent as text, and its
        /// default is 0.
        /// </summary>
        public void LookForToys(ToyDiscoveredHandler handler, float timeout = 0)
        {
            if (_lookingForToys)
            {
                return;
            }

            _lookingForToys = true;
            _toyDiscoveredHandler = handler;

            var commandArgs = new Dictionary<string, string>();
            commandArgs.Add("timeout", string.Empty + timeout);

            var sistrToSend = SistrFactory.MakeSistr('b', "lookfortoys", commandArgs);
            NativeBridge.SendSistr(sistrToSend);
        }

        /// <summary>
        /// Clearing the handler also makes any toyfound sistr that arrives afterwards be ignored.
        /// </summary>
        public void StopLookingForToys()
        {
            if (!_lookingForToys)
            {
                return;
            }

            _lookingForToys = false;
            _toyDiscoveredHandler = null;
            var sistrToSend = SistrFactory.MakeSistr('b', "stoplookfortoys");
            NativeBridge.SendSistr(sistrToSend);
        }

        /// <summary>
        /// The toy must be a Toy instance, since it is cast to reach its native handle. Removal
        /// from Toys happens only when a Disconnected state change is later handled.
        /// </summary>
        public void PutAway(IToy toy)
        {
            var sistrToSend = SistrFactory.MakeSistr('b', "disconnecttoy");

            NativeBridge.SendSistr(((Sytavan.Toy)toy).NativeToy, sistrToSend);
        }

        /// <summary>
        /// Dispatches on the sistr name alone, whatever its type character or object handle. Other
        /// names are ignored here but still reach each Toy's own handler.
        /// </summary>
        private void NativeBridge_ReceivedSistr(object sender, ReceivedSistrEventArgs e)
        {
            switch(e.Sistr.Name)
            {
                case "toyfound":
                    HandleToyDiscovered(e.Sistr);
                    break;

                case "toychangedstate":
                    HandleToyChangedState(e.SistrObject, e.Sistr);
                    break;
            }
        }

        private void HandleToyDiscovered(SistrFactory.ParsedSistr sistr)
        {
            if (!_lookingForToys)
            {
                return;
            }

            if (_toyDiscoveredHandler == null)
            {
                Debug.DLog.Warn("Toy was found, but there was no handler registered for connection");
                return;
            }

            // The ds arg holds the discovery string, from which the name, signal strength and type
            // are read. The same string is later given to the new toy and sent back in
            // connecttoyds.
            var discoveryStr = sistr.DataDictionary["ds"];
            var name = NativeBridge.NameFromDiscoveryString(discoveryStr);
            sbyte rssi = NativeBridge.RssiFromDiscoveryString(discoveryStr);

            // the host app will check the rssi, and whether it is available
            var shouldConnect = _toyDiscoveredHandler(name, rssi);

            // if it is available, create a new toy!
            if (shouldConnect)
            {
                var type = NativeBridge.TypeFromDiscoveryString(discoveryStr);

                IntPtr newToyPointer;
                // A negative result from CreateNativeToy stops here, before any Toy is created or
                // tracked.
                var result = NativeBridge.CreateNativeToy(out newToyPointer);
                if (result < 0)
                {
                    Debug.DLog.Error("Could not make native toy, error code " + result);
                    return;
                }

                Toy toyToCreate = null;
                // Only the ForceBand and LMQ types get a Toy. Any other type is logged and nothing
                // is tracked.
                switch (type)
                {
                    case ToyType.ForceBand:
                        toyToCreate = new ForceBandToy(newToyPointer, discoveryStr);
                        break;
                    case ToyType.LMQ:
                        toyToCreate = new LMQToy(newToyPointer, discoveryStr);
                        break;
                }

                if (toyToCreate == null)
                {
                    Debug.DLog.Error("Could not create a toy. The type {0} is not known.", type);
                    return;
                }

                // The toy is tracked before the connect request is sent, so a state change for its
                // handle can already be matched.
                Toys.Add(toyToCreate);

                var commandArgs = new Dictionary<string, string>();
                commandArgs.Add("ds", discoveryStr);

                var sistrToSend = SistrFactory.MakeSistr('b', "connecttoyds", commandArgs);
                NativeBridge.SendSistr(newToyPointer, sistrToSend);
            }
        }

        private void HandleToyChangedState(IntPtr sistrObject, SistrFactory.ParsedSistr sistr)
        {
            // The state arg is parsed with int.Parse, which throws on non-numeric text, and then
            // cast to ToyState.
            ToyState newToyState = (ToyState)(int.Parse(sistr.DataDictionary["state"]));

            Toy relevantToy = null;
            // A linear search by native handle, which uses the first tracked toy with a matching
            // handle.
            for (var i = 0; i < Toys.Count; i++)
            {
                if (sistrObject == Toys[i].NativeToy)
                {
                    relevantToy = Toys[i];
                    break;
                }
            }

            if (relevantToy == null)
            {
                Debug.DLog.Warn("Received state change " + newToyState.ToString() + " for untracked toy");
                return;
            }

            switch (newToyState)
            {
                case ToyState.Connected:
                    if (ToyReady == null)
                    {
                        Debug.DLog.Error("Toy connected, but there are no listeners to ToyReady.");
                        return;
                    }
                    ToyReady(this, new ToyReadyEventArgs(relevantToy));
                    break;

                case ToyState.Disconnected:
                    // The order matters here. The native toy is destroyed, the Toy unsubscribes
                    // and zeroes its handle, and it leaves Toys, all before listeners are told. A
                    // handler therefore sees a toy that no longer receives sistrs.
                    NativeBridge.DestroyNativeToy(relevantToy.NativeToy);
                    relevantToy.CleanUp();
                    Toys.Remove(relevantToy);

                    if(ToyPutAway != null)
                    {
                        // State still holds the previous value here, because it is updated after
                        // the switch. A toy whose last state was Disconnecting is reported as not
                        // accidental.
                        ToyPutAway(this, new ToyPutAwayEventArgs(relevantToy, relevantToy.State != ToyState.Disconnecting));
                    }

                    break;

                case ToyState.MainAppCorrupt:
                    if(ToyCorrupt != null)
                    {
                        ToyCorrupt(this, new ToyCorruptEventArgs(relevantToy));
                    }
                    break;

                case ToyState.FailedConnect:
                    if(ToyFailedToConnect != null)
                    {
                        ToyFailedToConnect(this, new ToyFailedToConnectEventArgs(relevantToy));
                    }
                    break;
            }

            // State is recorded after the events are raised, so the handlers above see the old
            // State.
            relevantToy.State = newToyState;
        }
    }
}
