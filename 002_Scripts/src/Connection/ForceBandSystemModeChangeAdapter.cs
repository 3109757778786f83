/*
 * Tracks the band's system mode and lets callers put the band into Idle. It holds the connection
 * adapter's band while Connected, reads the band's current Mode when it picks the band up, and
 * drops the band on disconnect. Once listening is requested, system-mode-update async messages set
 * the current mode and raise SystemModeChanged with the new and previous values. The request is
 * remembered so a later connection resumes listening, and Cleanup detaches only the connection
 * handler.
 */
using System;
using Scripts.Connection;
using Sytavan;
using UnityEngine;

namespace Connection {
    public class ForceBandSystemModeChangeAdapter : ISystemModeChangeAdapter {
        /// <summary>
        /// Stays Unknown until a band is picked up or a mode message arrives. It is not reset on
        /// disconnect.
        /// </summary>
        private ForceBandToy.SystemMode _currentSystemMode = ForceBandToy.SystemMode.Unknown;
        private IConnectionAdapter _connectionAdapter;
        private ForceBandToy _forceBandToy;
        
        /// <summary>
        /// Set by Start and cleared by Stop even when no band is held, so listening resumes on the
        /// next Connected report.
        /// </summary>
        private bool _shouldStartListeningOnConnect;
        
        public event EventHandler<SystemModeChangedEventArgs> SystemModeChanged;		
		
        public ForceBandSystemModeChangeAdapter(IConnectionAdapter connectionAdapter) {
            _connectionAdapter = connectionAdapter;
            _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
            // Picks up a band that is already connected when the adapter is built.
            InitializeSystemModeChangeEventHandling();
        }
        
        public ForceBandToy.SystemMode CurrentSystemMode {
            get { return _currentSystemMode; }
        }
        
		public void SetIdle() {
			// Does nothing while no band is connected, since the band reference stays null until
			// then.
			if (_forceBandToy != null) {
				_forceBandToy.Mode = ForceBandToy.SystemMode.Idle;
			}
		}
        
        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e) {
            // The handler is detached before the reference is dropped, which stops the old band
            // from raising events into this adapter.
            if (e.ConnectionState == ConnectionState.Disconnected && _forceBandToy != null) {
                _forceBandToy.ReceivedAsyncMessage -= ForceBandToy_ReceivedAsyncMessage;
                _forceBandToy = null;
            }
            // Called for every state change; only a Connected report takes the band.
            InitializeSystemModeChangeEventHandling();
        }
        
        private void InitializeSystemModeChangeEventHandling() {
            if (_connectionAdapter.ConnectionState == ConnectionState.Connected) {
                _forceBandToy = _connectionAdapter.ForceBandToy;
				// The mode is seeded from the band at once instead of waiting for the first update
				// message. No event is raised for this read.
				_currentSystemMode = _forceBandToy.Mode;
                if (_shouldStartListeningOnConnect) {
                    StartSystemModeChangeListening();
                }
            }
        }
        
        public void StartSystemModeChangeListening() {
            if (_forceBandToy != null) {
				// Removing first keeps a single subscription across repeated Start calls and
				// reconnects.
				_forceBandToy.ReceivedAsyncMessage -= ForceBandToy_ReceivedAsyncMessage;
				_forceBandToy.ReceivedAsyncMessage += ForceBandToy_ReceivedAsyncMessage;
				_forceBandToy.SystemModeChangedEventsEnabled = true;
            }
            _shouldStartListeningOnConnect = true;
        }
        
        public void StopSystemModeChangeListening() {
            if (_forceBandToy != null) {
                _forceBandToy.ReceivedAsyncMessage -= ForceBandToy_ReceivedAsyncMessage;
                _forceBandToy.SystemModeChangedEventsEnabled = false;
            }
            _shouldStartListeningOnConnect = false;
        }
        
        private void ForceBandToy_ReceivedAsyncMessage(object sender, ToyReceivedAsyncMessageEventArgs e) {
            if (e.AsyncMessage.Type == AsyncMessage.AsyncMessageType.SystemModeUpdate) {
                // Both values come from the message, not from the stored mode. For example, new
                // "idle" with previous "aiming" raises CurrentSystemMode Idle and
                // PreviousSystemMode Aiming.
                _currentSystemMode = GetSystemModeFromString(e.AsyncMessage.Data["new"]);
                ForceBandToy.SystemMode previousSystemMode = GetSystemModeFromString(e.AsyncMessage.Data["previous"]);
                SendSystemModeChangedEvent(_currentSystemMode, previousSystemMode);
            }
        }
        
        /// <summary>
        /// Other strings are read as the lower-case mode names that setplaymode writes; unknown
        /// ones map to Unknown.
        /// </summary>
        private ForceBandToy.SystemMode GetSystemModeFromString(string modeString) {
            // Strings are matched exactly as written. For example "mocksleep" gives MockSleep,
            // while any other text goes to ToEnum with Unknown as its default.
            ForceBandToy.SystemMode mode = ForceBandToy.SystemMode.Unknown;
            switch (modeString) {
                case "initializing":
    				mode = ForceBandToy.SystemMode.Initializing;
    				break;
    			case "idle":
    				mode = ForceBandToy.SystemMode.Idle;
    				break;
                case "aiming":
    				mode = ForceBandToy.SystemMode.Aiming;
    				break;
    			case "forcedriving":
    				mode = ForceBandToy.SystemMode.ForceDriving;
    				break;
    			case "puppeteering":
    				mode = ForceBandToy.SystemMode.Puppeteering;
    				break;
    			case "yawfollowing":
    				mode = ForceBandToy.SystemMode.YawFollowing;
    				break;
    			case "factorytest":
    				mode = ForceBandToy.SystemMode.FactoryTest;
    				break;
    			case "lifetest":
    				mode = ForceBandToy.SystemMode.LifeTest;
    				break;
    			case "combattraining":
    				mode = ForceBandToy.SystemMode.CombatTraining;
    				break;
    			case "forceawareness":
    				mode = ForceBandToy.SystemMode.ForceAwareness;
    				break;
    			case "mocksleep":
    				mode = ForceBandToy.SystemMode.MockSleep;
    				break;
    			case "easyaim":
    				mode = ForceBandToy.SystemMode.EasyAim;
    				break;
                case "menu":
    				mode = ForceBandToy.SystemMode.Menu;
    				break;
    			case "disconnecting":
    				mode = ForceBandToy.SystemMode.Disconnecting;
    				break;
    			case "connecting":
    				mode = ForceBandToy.SystemMode.Connecting;
    				break;
    			default:
    				mode = modeString.ToEnum(ForceBandToy.SystemMode.Unknown, true);
    				break;
            }
            return mode;
        }

        private void SendSystemModeChangedEvent(ForceBandToy.SystemMode newMode, ForceBandToy.SystemMode oldMode) {
            if (SystemModeChanged != null) {
                // The parameters come new mode first, then old mode. Both are set by name in the
                // event args, so their order cannot swap them.
                SystemModeChanged(this, new SystemModeChangedEventArgs { CurrentSystemMode = newMode, PreviousSystemMode = oldMode});
            }
        }
        
		public void Cleanup () {
			if (_connectionAdapter != null) {
	            _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
			}
		}
	}
}
