/*
 * Finds a Force Band through the ToyBox singleton, connects to it, keeps the connection and
 * reports changes as events. Connect records the wish to connect, builds the name filter and
 * scans. ToyDiscoveredHandler picks a band by saved name or by signal strength, subscribes to the
 * toy-box events and stops scanning, and ToyBox_ToyReady then records the toy and reports
 * Connected. Every handler checks the shared _shouldConnect flag: put-aways, Bluetooth changes,
 * failed connections and scan timeouts rescan or reconnect only while it is true. Accidental
 * losses reconnect by the most recent band name, and Cleanup removes the subscriptions that the
 * constructor and connection set up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.Connection;
using Settings;
using Sytavan;
using Sytavan.Bridge;
using UnityEngine;

namespace Connection
{
    public class ForceBandConnectionAdapter : IConnectable, IConnectionAdapter, IConnectionReporter
    {
        public event EventHandler<ConnectionEventArgs> ConnectionStateChanged;

        public event EventHandler<ToyDiscoveredEventArgs> ToyDiscovered;

        public event EventHandler<EventArgs> AccidentalDisconnect;

        public event EventHandler<EventArgs> ToyCorrupted;

        /// <summary>
        /// Null until ToyReady records a band, and null again after a put-away; ToyCorrupt also
        /// replaces it.
        /// </summary>
        public ForceBandToy ForceBandToy { get { return _connectedToy; } }

        public ConnectionState ConnectionState
        {
            get { return _connectionState; }
        }

        /// <summary>
        /// Reads the proximity provider's current value, which IsWithinRange also uses as its
        /// threshold.
        /// </summary>
        public sbyte RSSI
        {
            get { return _proximityProvider.CurrentRSSI; }
        }

        /// <summary>
        /// Write-only; when false, discovered bands are still reported through ToyDiscovered but
        /// never connected.
        /// </summary>
        public bool ConnectOnDiscovery
        {
            set { _connectOnDiscovery = value; }
        }

        /// <summary>
        /// When true, a saved band name no longer restricts connection, and signal strength decides
        /// instead.
        /// </summary>
        public bool ProximityOverride
        {
            set { _proximityOverride = value; }
        }

        public bool AccidentallyDisconnected
        {
            get { return _accidentallyDisconnected; }
        }

        private bool _connectOnDiscovery = true;

        private ConnectionState _connectionState;

        private ToyBox _toyBox;

        private ForceBandToy _connectedToy;

        /// <summary>
        /// Name from the last failed-connection event, which the retry scan in
        /// FailedToConnectHandler waits for.
        /// </summary>
        private string _failedToyName = string.Empty;

        /// <summary>
        /// Name of the last band that reached ToyReady. The reconnect scan accepts only this name,
        /// and an empty value falls back to a full discovery scan.
        /// </summary>
        private string _mostRecentToyName = string.Empty;

        private bool _proximityOverride;

        private bool _accidentallyDisconnected = false;

        private IToyFilter _currentScannerFilter;

        private IForceBandNamePrefManager _namePrefManager;

        private IBluetoothStateDetectionAdapter _bluetoothStateDetector;

        private IScannerFilterProvider _scannerFilterProvider;

        private IProximityProvider _proximityProvider;

        /// <summary>
        /// True while a connection is wanted. Connect and Reconnect set it and Disconnect clears
        /// it. A Bluetooth-off disconnect keeps its old value, so Bluetooth-on can reconnect.
        /// </summary>
        private bool _shouldConnect;

        /// <summary>
        /// Keeps the four ToyBox subscriptions from being attached twice.
        /// </summary>
        private bool _registeredForToyEvents;

        private float _scanTimeout;

        public ForceBandConnectionAdapter(IForceBandNamePrefManager namePrefManager,
                                          IBluetoothStateDetectionAdapter bluetoothStateDetector,
                                          IProximityProvider proximityProvider,
                                          float scanTimeout = 30)
        {
            // Starts disconnected with a filter already set; Cleanup removes the Bluetooth and
            // native-bridge subscriptions made here.
            _connectionState = ConnectionState.Disconnected;
            _scanTimeout = scanTimeout;
            _namePrefManager = namePrefManager;
            _bluetoothStateDetector = bluetoothStateDetector;
            _bluetoothStateDetector.BluetoothStateChanged += BluetoothStateDetector_BluetoothStateChanged;
            _proximityProvider = proximityProvider;
            _toyBox = ToyBox.Instance;
            ResetToyFilter();
            NativeBridge.ReceivedSistr += NativeBridge_ReceivedSistr;
        }

        private void ResetToyFilter()
        {
            // A provider set by UpdateScannerFilter takes precedence over the name-prefix filter.
            if (_scannerFilterProvider != null)
            {
                _currentScannerFilter = _scannerFilterProvider.GetScannerFilter();
                _toyBox.SetFilter(_currentScannerFilter);
                return;
            }
            string[] prefixes;
            // With a saved name such as "MyBand", the filter accepts names starting with "FB-" or
            // with "MyBand".
            if (_namePrefManager.HasName)
            {
                prefixes = new[] { "FB-", _namePrefManager.MyForceBandName };
            }
            else
            {
                prefixes = new[] { "FB-" };
            }
            _toyBox.SetFilter(new NamePrefixToyFilter(prefixes));
        }

        /// <summary>
        /// Returns true only when it has chosen to connect to this band; for other bands it only
        /// raises ToyDiscovered and returns false.
        /// </summary>
        private bool ToyDiscoveredHandler(string name, sbyte rssi)
        {
            if (IsForceBand(name))
            {
                SendToyDiscoveredEvent(name);
                if (_connectOnDiscovery)
                {
                    // With a saved name and no override, only an exact name match connects and
                    // signal strength is ignored; otherwise any band in range is taken.
                    if (_namePrefManager.HasName && !_proximityOverride)
                    {
                        if (_namePrefManager.MyForceBandName == name)
                        {
                            ConnectToToy(name);
                            return true;
                        }
                    }
                    else if (IsWithinRange(rssi))
                    {
                        ConnectToToy(name);
                        return true;
                    }
                }
            }
            return false;
        }

        private void ConnectToToy(string name)
        {
            Debug.Log("ForceBandConnectionAdapter + Toy meets parameters, connecting to " + name);
            // Toy events are subscribed before scanning stops, so the ToyReady that follows is
            // caught.
            RegisterForToyEvents();

            _proximityProvider.StopProximityUpdate();
            _toyBox.StopLookingForToys();
        }

        private void SendToyDiscoveredEvent(string name)
        {
            if (ToyDiscovered != null)
            {
                ToyDiscovered(this, new ToyDiscoveredEventArgs() { ToyName = name });
            }
        }

        private bool ShouldConnectToDiscoveredToy(string name, sbyte rssi)
        {
            return (IsWithinRange(rssi) || IsUsingNamePrefixFilter()) && _connectOnDiscovery;
        }

        private bool IsWithinRange(sbyte rssi)
        {
            // A band is in range when its reported signal is at least the provider's current
            // value: with CurrentRSSI at -60, a band at -50 passes and one at -70 does not.
            return _proximityProvider.CurrentRSSI <= rssi;
        }

        private bool IsUsingNamePrefixFilter()
        {
            return _currentScannerFilter.GetType() == typeof(NamePrefixToyFilter);
        }

        private bool IsForceBand(string name)
        {
            // Accepts the saved band name; otherwise throws when the name is shorter than two
            // characters, and only the "FB" prefix is checked.
            return (_namePrefManager.HasName && name == _namePrefManager.MyForceBandName)
                || ((name.ElementAt(0) == 'F') && (name.ElementAt(1) == 'B'));
        }

        private void UnregisterForToyEvents()
        {
            if (_registeredForToyEvents)
            {
                _registeredForToyEvents = false;
                _toyBox.ToyReady -= ToyBox_ToyReady;
                _toyBox.ToyPutAway -= ToyBox_ToyPutAway;
                _toyBox.ToyCorrupt -= ToyBox_ToyCorrupt;
                _toyBox.ToyFailedToConnect -= ToyBox_ToyFailedToConnect;
            }
        }

        private void RegisterForToyEvents()
        {
            if (!_registeredForToyEvents)
            {
                _registeredForToyEvents = true;
                _toyBox.ToyReady += ToyBox_ToyReady;
                _toyBox.ToyPutAway += ToyBox_ToyPutAway;
                _toyBox.ToyCorrupt += ToyBox_ToyCorrupt;
                _toyBox.ToyFailedToConnect += ToyBox_ToyFailedToConnect;
            }
        }

        private void BluetoothStateDetector_BluetoothStateChanged(object sender, BluetoothStateChangedEventArgs e)
        {
            Debug.Log("ForceBandConnectionAdapter + Bluetooth state changed: " + e.NewState);
            // On Bluetooth off, a wanted connection is reported as accidental. OnDisconnect keeps
            // _shouldConnect as it was, so Bluetooth on can call AccidentalReconnect.
            if(e.NewState == BluetoothState.Off)
            {
                if(_shouldConnect)
                {
                    SendAccidentalDisconnectEvent();
                }
                OnDisconnect(_shouldConnect);
            }
            else if(e.NewState == BluetoothState.On)
            {
                if(_shouldConnect)
                {
                    AccidentalReconnect();
                }
            }
        }

        private void ToyBox_ToyReady(object sender, ToyReadyEventArgs e)
        {
            Debug.Log("ForceBandConnectionAdapter + Received toy ready event");
            var fbtoy = e.Toy as ForceBandToy;
            if (fbtoy != null)
            {
                // If Disconnect ran while the connection was pending, the arriving band is put
                // away at once instead of being adopted.
                if (_shouldConnect)
                {
                    _connectionState = ConnectionState.Connected;
                    _connectedToy = fbtoy;
                    _mostRecentToyName = e.Toy.Name;
                    _accidentallyDisconnected = false;
                    Debug.Log("ForceBandConnectionAdapter + Connected to toy: " + fbtoy.Name);
                    SendConnectionStateChangedEvent(_connectionState);
                }
                else
                {
                    _toyBox.PutAway(fbtoy);
                }
            }
            else if (_shouldConnect)
            {
                // A ready toy that is not a Force Band is skipped, and scanning resumes while a
                // connection is wanted.
                StartScanning();
            }
        }

        private void ToyBox_ToyPutAway(object sender, ToyPutAwayEventArgs e)
        {
            Debug.Log("ForceBandConnectionAdapter + Toy put away. State: " + e.Toy.State);
            // State and listeners are updated before any reconnect attempt, so Disconnected is
            // reported first.
            _connectedToy = null;
            _connectionState = ConnectionState.Disconnected;
            SendConnectionStateChangedEvent(_connectionState);
            if (e.Accidental)
            {
                // The reconnect scan starts before the flag is set and before listeners hear of
                // the loss.
                AccidentalReconnect();
                _accidentallyDisconnected = true;
                SendAccidentalDisconnectEvent();
            }
            else
            {
                // A deliberate put-away rescans only from the Disconnecting state while a connection is
                // wanted; otherwise the toy events are released.
                if (ShouldReconnect(e.Toy.State))
                {
                    StartScanning();
                }
                else
                {
                    UnregisterForToyEvents();
                }
            }
        }

        private void ToyBox_ToyFailedToConnect(object sender, ToyFailedToConnectEventArgs e)
        {
            Debug.Log("ForceBandConnectionAdapter + Received toy failed to connect event, should reconnect: " + _shouldConnect);
            _failedToyName = e.Toy.Name;

            // Retries only while a connection is wanted and the failed toy has a name to look for.
            if (_shouldConnect && _toyBox != null && !string.IsNullOrEmpty(_failedToyName))
            {
                _toyBox.LookForToys(FailedToConnectHandler, 0f);
            }
        }

        private bool FailedToConnectHandler(string name, sbyte rssi)
        {
            Debug.Log("ForceBandConnectionAdapter + Failed to connect, reattempting");
            // Unregistering and then registering leaves exactly one subscription of each toy event
            // before the next ToyReady; returning true accepts this band.
            if (name == _failedToyName)
            {
                UnregisterForToyEvents();
                RegisterForToyEvents();
                _toyBox.StopLookingForToys();
                return true;
            }
            return false;
        }

        private void AccidentalReconnect()
        {
            // The filter is rebuilt so that a name saved since the last scan is included, and any
            // running scan stops before the reconnect scan starts.
            ResetToyFilter();
            _toyBox.StopLookingForToys();
            _toyBox.LookForToys(ReconnectHandler, _scanTimeout);
        }

        private bool ReconnectHandler(string name, sbyte rssi)
        {
            Debug.Log("ForceBandConnectionAdapter + Attempting to reconnect with force band of name: " + _mostRecentToyName);
            // With no earlier connection there is no name to wait for, so it falls back to an
            // ordinary discovery scan.
            if (string.IsNullOrEmpty(_mostRecentToyName))
            {
                _toyBox.StopLookingForToys();
                StartScanning();
                return false;
            }
            if (SuitableForReconnect(name))
            {
                UnregisterForToyEvents();
                RegisterForToyEvents();
                _toyBox.StopLookingForToys();
                return true;
            }
            return false;
        }

        private bool SuitableForReconnect(string name)
        {
            return name == _mostRecentToyName;
        }

        private void ToyBox_ToyCorrupt(object sender, ToyCorruptEventArgs e)
        {
            // The corrupt toy is stored as the connected toy, while the connection state is left
            // unchanged.
            _connectedToy = e.Toy as ForceBandToy;
            if(ToyCorrupted != null)
            {
                ToyCorrupted(this, EventArgs.Empty);
            }
        }

        private bool ShouldReconnect(ToyState newState)
        {
            // A put-away in any other state, or with no connection wanted, ends reconnection.
            return (newState == ToyState.Disconnecting) && _shouldConnect;
        }

        private void SendAccidentalDisconnectEvent()
        {
            Debug.Log("ForceBandConnectionAdapter + Sending accidental disconnect event ");
            if (AccidentalDisconnect != null)
            {
                AccidentalDisconnect(this, EventArgs.Empty);
            }
        }

        private void StartScanning()
        {
            // Does nothing once a connection is no longer wanted. Proximity updates are reset and
            // started again before each scan.
            if (_shouldConnect && _toyBox != null)
            {
                _proximityProvider.Reset();
                _proximityProvider.StartProximityUpdate();
                _toyBox.LookForToys(ToyDiscoveredHandler, _scanTimeout);
            }
        }

        private void SendConnectionStateChangedEvent(ConnectionState currentState)
        {
            if (ConnectionStateChanged != null)
            {
                ConnectionStateChanged(this, new ConnectionEventArgs() { ConnectionState = currentState });
            }
        }

        public void Reconnect()
        {
            // Unlike Connect, this scans only for the most recent band name and falls back to a
            // normal scan when there is none.
            _shouldConnect = true;
            Debug.Log("ForceBandConnectionAdapter + Attempting to reconnect");
            AccidentalReconnect();
        }

        public void Connect()
        {
            _shouldConnect = true;
            ResetToyFilter();
            StartScanning();
        }

        public void Disconnect()
        {
            // A user disconnect clears the accidental flag, and OnDisconnect's default argument
            // clears the wish to connect.
            _accidentallyDisconnected = false;
            OnDisconnect();
        }

        private void OnDisconnect(bool shouldReconnect = false)
        {
            _shouldConnect = shouldReconnect;
            _toyBox.StopLookingForToys();
            // _connectedToy stays set here; ToyBox_ToyPutAway clears it when the put-away event
            // arrives.
            _connectionState = ConnectionState.Disconnected;
            //If a toy is connected put the toy away
            if (_connectedToy != null && _connectedToy.State == ToyState.Connected)
            {
                _toyBox.PutAway(_connectedToy);
            }
        }

        /// <summary>
        /// From now on the scanner filter comes from the provider, for this and every later scan.
        /// </summary>
        public void UpdateScannerFilter(IScannerFilterProvider scannerFilterProvider)
        {
            _scannerFilterProvider = scannerFilterProvider;
            ResetToyFilter();
        }

        public void StopScanning()
        {
            Debug.Log("ForceBandConnectionAdapter + Stopping search for toys");
            _toyBox.StopLookingForToys();
        }

        public void Cleanup()
        {
            // Disconnect runs first so a connected band is put away. Then the toy-box, Bluetooth
            // and native-bridge subscriptions are all removed.
            if (_toyBox != null)
            {
                Disconnect();
                UnregisterForToyEvents();
            }

            if (this._bluetoothStateDetector != null)
            {
                _bluetoothStateDetector.BluetoothStateChanged -= BluetoothStateDetector_BluetoothStateChanged;
            }
            NativeBridge.ReceivedSistr -= NativeBridge_ReceivedSistr;
        }

        private void HandleLookForToysTimeout()
        {
            // A scan timeout restarts discovery only while no band is connected, and StartScanning
            // still requires a wanted connection.
            if (ConnectionState == ConnectionState.Disconnected)
            {
                StopScanning();
                StartScanning();
            }
        }

        private void NativeBridge_ReceivedSistr(object sender, ReceivedSistrEventArgs e)
        {
            string sistrName = e.Sistr.Name;

            // Only a "lookfortoys" message whose "resinfo" entry is "timeout" acts; all other
            // native messages are ignored.
            if (sistrName == "lookfortoys")
            {
                IDictionary<string, string> data = e.Sistr.DataDictionary;

                if (data.ContainsKey("resinfo"))
                {
                    string occurence = data["resinfo"];

                    if (occurence == "timeout")
                    {
                        HandleLookForToysTimeout();
                    }
                }
            }
        }
    }
}
