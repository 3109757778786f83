/*
 * Follows which play mode the band's menu is on and manages which play modes are unlocked. It
 * takes a band reference when the connection adapter reports Connected and drops it on disconnect.
 * A flag remembers whether listening was requested, so listening is armed again after a reconnect.
 * Menu-item-changed async messages update the current mode and raise PlayModeChanged, and a
 * one-shot response subscription turns the unlock-mask reply into
 * UnlockedPlayModesResponseReceived. UnlockPlayModes writes the configured list to the band and
 * raises PlayModesUnlocked, and Cleanup detaches the handlers this class adds.
 */
using System;
using System.Collections.Generic;
using Scripts.Connection;
using Sytavan;
using UnityEngine;

namespace Connection {
    public class ForceBandPlayModeChangeAdapter : IPlayModeChangeAdapter {
        /// <summary>
        /// Stays NotYetInitialized until the first menu-item message arrives. It is not reset on
        /// disconnect.
        /// </summary>
        private ForceBandToy.PlayMode _currentPlayMode = ForceBandToy.PlayMode.NotYetInitialized;
        private IConnectionAdapter _connectionAdapter;
        private ForceBandToy _forceBandToy;
        /// <summary>
        /// The list that UnlockPlayModes writes to the band. The reference is stored as passed, so
        /// later changes the caller makes to the list are seen.
        /// </summary>
        private List<ForceBandToy.PlayMode> _playModes;
        
        /// <summary>
        /// Set by StartPlayModeChangeListening and cleared by StopPlayModeChangeListening even when
        /// no band is held. A later connection therefore starts listening on its own.
        /// </summary>
        private bool _shouldStartListeningOnConnect;
        
        public event EventHandler<PlayModeChangedEventArgs> PlayModeChanged;		
        public event EventHandler<EventArgs> PlayModesUnlocked;
        public event EventHandler<PlayModeQueryEventArgs> UnlockedPlayModesResponseReceived;
            
        public ForceBandPlayModeChangeAdapter(IConnectionAdapter connectionAdapter, List<ForceBandToy.PlayMode> playModes) {
            _connectionAdapter = connectionAdapter;
            _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
            this._playModes = playModes;
            InitializePlayModeChangeEventHandling();
        }
        
        public ForceBandToy.PlayMode CurrentPlayMode {
            get { return _currentPlayMode; }
        }

        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e) {
            // On disconnect the handler is detached from the old band before the reference is
            // dropped, so the stale band cannot keep raising events here.
            if (e.ConnectionState == ConnectionState.Disconnected && _forceBandToy != null) {
                _forceBandToy.ReceivedAsyncMessage -= ForceBandToy_ReceivedAsyncMessage;
                _forceBandToy = null;
            }
            // Runs for every state change, but only acts when the adapter now reports Connected.
            InitializePlayModeChangeEventHandling();
        }
        
        private void InitializePlayModeChangeEventHandling() {
            if (_connectionAdapter.ConnectionState == ConnectionState.Connected) {
                _forceBandToy = _connectionAdapter.ForceBandToy;
                if (_shouldStartListeningOnConnect) {
                    StartPlayModeChangeListening();
                }
            }
        }
        
        public void UnlockPlayModes () {
            // This checks the connection state rather than the band reference. The unlocked event
            // is raised only after the list has been sent.
            if (_connectionAdapter.ConnectionState == ConnectionState.Connected) {
                _forceBandToy.SetPlayUnlockModes(_playModes);
                SendPlayModesUnlockedEvent();
            }
        }
        
        private void SendPlayModesUnlockedEvent () {
            if (PlayModesUnlocked != null) {
                PlayModesUnlocked(this, EventArgs.Empty);
            }
        }
        
        public void StartPlayModeChangeListening() {
            if (_forceBandToy != null) {
                // Removing before adding keeps exactly one subscription when Start is called more
                // than once.
                _forceBandToy.ReceivedAsyncMessage -= ForceBandToy_ReceivedAsyncMessage;
                _forceBandToy.ReceivedAsyncMessage += ForceBandToy_ReceivedAsyncMessage;
                _forceBandToy.MenuItemChangedEventsEnabled = true;
            }
            _shouldStartListeningOnConnect = true;
        }
        
        public void StopPlayModeChangeListening() {
            if (_forceBandToy != null) {
                _forceBandToy.ReceivedAsyncMessage -= ForceBandToy_ReceivedAsyncMessage;
                _forceBandToy.MenuItemChangedEventsEnabled = false;
            }
            _shouldStartListeningOnConnect = false;
        }

        public void RequestCurrentUnlockedPlayModes() {
            if (_forceBandToy != null) {
                Debug.Log ("ForceBandPlayModeChangeAdapter + Requesting currently unlocked play modes");
                // The response handler removes this subscription once a play-unlock reply arrives;
                // Cleanup also removes it.
                _forceBandToy.ReceivedResponse += ForceBandToy_ReceivedResponse;
				_forceBandToy.MenuItemChangedEventsEnabled = true;
                _forceBandToy.ReadPlayUnlockModeMask();
            }
        }
        
        private void ForceBandToy_ReceivedAsyncMessage(object sender, ToyReceivedAsyncMessageEventArgs e) {
            if (e.AsyncMessage.Type == AsyncMessage.AsyncMessageType.MenuItemChanged) {
                // The old value is kept so the event carries both modes. For example, a move from
                // CombatTraining to Sleep raises previous CombatTraining and current Sleep.
                ForceBandToy.PlayMode previousActivity = _currentPlayMode;
                _currentPlayMode = GetPlayModeFromString(e.AsyncMessage.Data["item"]);
                SendPlayModeChangedEvent(previousActivity); 
            }
        }
        
        /// <summary>
        /// Other names are read as the lower-case mode names the unlock mask is written with;
        /// unknown ones map to NotYetInitialized.
        /// </summary>
        private ForceBandToy.PlayMode GetPlayModeFromString(string playMode) {
            ForceBandToy.PlayMode curModeToReturn;
            
            switch (playMode){
                case "combattraining": 
                        curModeToReturn = ForceBandToy.PlayMode.CombatTraining;
                        break;
                case "droidcontrol":
                        curModeToReturn = ForceBandToy.PlayMode.DroidControl;
                        break;
                case "forceawareness":
                        curModeToReturn = ForceBandToy.PlayMode.ForceAwareness;
                        break;
                case "sleep":
                        curModeToReturn = ForceBandToy.PlayMode.Sleep;
                        break;
                    
                default: 
                        curModeToReturn = playMode.ToEnum(ForceBandToy.PlayMode.NotYetInitialized, true);
                        break;
            }
            
            return curModeToReturn;
        }
        
        private void ForceBandToy_ReceivedResponse(object sender, ToyReceivedResponseEventArgs e) {
            if (e.Response.Type == Response.ResponseType.GetPlayUnlockModes) {
                // Without a "mask" key no event is raised, yet the handler is still detached
                // below. Callers waiting on the event then receive nothing for this request.
                if (e.Response.Data.ContainsKey("mask")) {
                    var data = e.Response.Data;
                    ForceBandToy.PlayMode[] unlockedPlayModes = GetUnlockedPlayModesFromString(data["mask"]);
                    SendUnlockedPlayModesResponseReceivedEvent(unlockedPlayModes);
                }
                // The handler is detached for any play-unlock reply, so each
                // RequestCurrentUnlockedPlayModes call is good for one answer.
                _forceBandToy.ReceivedResponse -= ForceBandToy_ReceivedResponse;
            }
        }
        
        private ForceBandToy.PlayMode[] GetUnlockedPlayModesFromString (string playModes) {
            // The mask is a comma-separated list of names. For example
            // "sleep,combattraining,sleep" gives [Sleep, CombatTraining]: first-seen order is kept
            // and duplicates are dropped.
            string[] playModesString = playModes.Split(',');
            var listPlayMode = new List<ForceBandToy.PlayMode>();
            for (int i = 0; i < playModesString.Length; i++) {
                ForceBandToy.PlayMode curPlayMode = GetPlayModeFromString(playModesString[i]);
                // Duplicates are checked after mapping, so several unknown names collapse into one
                // NotYetInitialized entry.
                if (!listPlayMode.Contains(curPlayMode))
                    listPlayMode.Add(curPlayMode);
            }
            return listPlayMode.ToArray();
        }

        private void SendUnlockedPlayModesResponseReceivedEvent(ForceBandToy.PlayMode[] playModes) {
            if (UnlockedPlayModesResponseReceived != null) {
                UnlockedPlayModesResponseReceived(this, new PlayModeQueryEventArgs(playModes));
            }
        }

        private void SendPlayModeChangedEvent(ForceBandToy.PlayMode previousMode) {
            if (PlayModeChanged != null) {
                PlayModeChanged(this, new PlayModeChangedEventArgs { PreviousPlayMode = previousMode, CurrentPlayMode = _currentPlayMode });
            }
        }
        
		public void Cleanup () {
			if (_connectionAdapter != null) {
	            _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
			}
            if (_forceBandToy != null) {
                _forceBandToy.ReceivedResponse -= ForceBandToy_ReceivedResponse;
	            _forceBandToy.ReceivedAsyncMessage -= ForceBandToy_ReceivedAsyncMessage;
			}
		}
	}
}
