/*
 * Drives the band's force-awareness features: reading and changing holocron counts per rarity,
 * reading the angle to a holocron, and turning force-awareness messages into events. Requests go
 * out through ForceBand methods, and their replies arrive in ForceBand_ReceivedResponse. That
 * handler is attached only between OnStartListening and OnStopListening, and without it no count,
 * decrement, clear or angle event is raised. Entering force-awareness mode saves the current mode
 * so that exiting can restore it. Item events come from async messages, whose handler is attached
 * by EnableForceAwarenessEvents or EnterForceAwarenessMode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Scripts.Connection;
using Sytavan;
using StaticData;

namespace Connection
{
    public class ForceBandForceAwarenessAdapter : AbstractForceBandAdapter, IForceAwarenessAdapter, IForceBandAdapter
    {
        public event EventHandler<EventArgs> Initialized;

        public event EventHandler<HolocronCountReceivedEventArgs> HolocronCountReceived;

        public event EventHandler<EventArgs> HolocronCountDecremented;

        public event EventHandler<EventArgs> HolocronRarityCleared;

        public event EventHandler<EventArgs> FoundLockedItem;

        public event EventHandler<EventArgs> GrabbedItem;

        public event EventHandler<AngleToHolocronEventArgs> AngleToHolocron;

        /// <summary>
        /// Set by OnInitialize and never reset.
        /// </summary>
        public bool IsInitialized
        {
            get { return _isInitialized; }
        }

        private IConnectionAdapter _connectionAdapter;

        private bool _registeredForResponse = false;

        /// <summary>
        /// Mode saved by EnterForceAwarenessMode. Until then it is Unknown, and
        /// ExitForceAwarenessMode applies whatever it holds.
        /// </summary>
        private ForceBandToy.SystemMode _previousSystemMode = Sytavan.ForceBandToy.SystemMode.Unknown;

        private bool _checkHolocronCountOnInitialize;

        private bool _isInitialized = false;



        public ForceBandForceAwarenessAdapter(IConnectionAdapter connectionAdapter, bool checkHolocronCountOnInitialize = true) : base(connectionAdapter)
        {
            _connectionAdapter = connectionAdapter;
            _checkHolocronCountOnInitialize = checkHolocronCountOnInitialize;
            // Initializes at once only if the band is already connected.
            if (_connectionAdapter.ConnectionState == ConnectionState.Connected)
            {
                Initialize();
            }
        }

        protected override void OnInitialize()
        {
            // IsInitialized is set before Initialized is raised, so handlers already see it as
            // true.
            _isInitialized = true;
            if (Initialized != null)
            {
                Initialized(this, EventArgs.Empty);
            }
            if (_checkHolocronCountOnInitialize)
            {
                // The count reply reaches listeners only while ForceBand_ReceivedResponse is
                // attached.
                CheckForHoloCounts();
            }
        }

        public void CheckForHoloCounts()
        {
            if (ForceBand != null)
            {
                ForceBand.ReadHoloCounts();
            }
        }

        public void CheckAngleToHolocron()
        {
            if(ForceBand != null)
            {
                ForceBand.ReadAngleToHolocron();
            }
        }

        public void DecrementHolocronCount(StaticData.Rarity rarity)
        {
            if (ForceBand != null)
            {
                // The cast converts by underlying value, so each Rarity must share its number with
                // the matching HolocronType; the same holds for clear and find.
                ForceBand.DecrementHolocronCount((ForceBandToy.HolocronType)rarity);
            }
        }

        public void ClearHolocronCount(StaticData.Rarity rarity)
        {
            if(ForceBand != null)
            {
                ForceBand.ClearHolocronCount((ForceBandToy.HolocronType)rarity);
            }
        }

        public void FindHolocronImmediately(StaticData.Rarity rarity)
        {
            if(ForceBand != null)
            {
                ForceBand.FindHolocronNow(0, 0, 0, (ForceBandToy.HolocronType)rarity);
            }
        }

        public void EnableForceAwarenessEvents()
        {
			if (ForceBand != null)
			{
				Debug.Log("<color=green>ForceBandForceAwarenessAdapter Events</color>");
				// Each call adds another async-message subscription without a guard, and
				// ExitForceAwarenessMode removes one, so enabling and exiting must stay paired.
				ForceBand.ForceAwarenessEventsEnabled = true;
				ForceBand.ReceivedAsyncMessage += ForceBand_ReceivedAsyncMessage;
			}
        }

        public void EnterForceAwarenessMode()
        {
			if (ForceBand != null)
			{
                // The mode is saved before switching so ExitForceAwarenessMode can restore it.
                _previousSystemMode = ForceBand.Mode;
                ForceBand.Mode = ForceBandToy.SystemMode.ForceAwareness;
                ForceBand.ForceAwarenessEventsEnabled = true;
				ForceBand.ReceivedAsyncMessage += ForceBand_ReceivedAsyncMessage;
			}
        }

        public void ExitForceAwarenessMode()
        {
			if (ForceBand != null)
			{
                ForceBand.Mode = _previousSystemMode;
                ForceBand.ForceAwarenessEventsEnabled = false;
                ForceBand.ReceivedAsyncMessage -= ForceBand_ReceivedAsyncMessage;
			}
        }

        private void ForceBand_ReceivedAsyncMessage(object sender, ToyReceivedAsyncMessageEventArgs e)
        {
            if(e.AsyncMessage.Type == AsyncMessage.AsyncMessageType.ForceAwarenessEvent)
            {
                // Messages without an "event" entry are ignored. The comparisons below are exact
                // and case-sensitive, and unknown event names are only logged.
                if(e.AsyncMessage.Data.ContainsKey("event"))
				{
					foreach(var a in e.AsyncMessage.Data)
					{
						Debug.Log("ForceBandForceAwarenessAdapter + Event, data received with key: " + a.Key + " value: " + a.Value);
					}
					
                    string eventType = e.AsyncMessage.Data["event"];
                    if(eventType.Equals("lockeditem"))
                    {
                        Debug.Log("<color=green>ForceBandForceAwarenessAdapter + Sending found locked item event</color>");
                        SendFoundLockedItemEvent();
                    }
                    else if(eventType.Equals("grabbeditem"))
                    {
                        Debug.Log("<color=green>ForceBandForceAwarenessAdapter + Sending grabbed item event</color>");
                        SendGrabbedItemEvent();
                    }
					else
					{
					    Debug.Log("<color=green>ForceBandForceAwarenessAdapter eventType" + eventType + "</color>");
					}
                }
            }
        }

        private void SendFoundLockedItemEvent()
        {
            if(FoundLockedItem != null)
            {
                FoundLockedItem(this, EventArgs.Empty);
            }
        }

        private void SendGrabbedItemEvent()
        {
            if(GrabbedItem != null)
            {
                GrabbedItem(this, EventArgs.Empty);
            }
        }

        private void RegisterForResponse()
        {
            if (!_registeredForResponse)
            {
                Debug.Log("ForceBandForceAwarenessAdapter + Registering for response");
                ForceBand.ReceivedResponse += ForceBand_ReceivedResponse;
                _registeredForResponse = true;
            }
        }

        private void ForceBand_ReceivedResponse(object sender, ToyReceivedResponseEventArgs e)
        {
            if (e.Response.Type == Response.ResponseType.GetHoloCounts)
            {
                Debug.Log("ForceBandForceAwarenessAdapter + Received response with type: GetHoloCounts");
                Dictionary<StaticData.Rarity, int> rarityCounts = GetRarityCountsFromStringMap(e.Response.Data);
                SendHolocronCountReceivedEvent(rarityCounts);
            }
            else if (e.Response.Type == Response.ResponseType.DecrementHolocronCount)
            {
                // After a decrement or clear, the firmware configuration is saved before listeners
                // are told.
                ForceBand.SaveFirmwareConfiguration();
                if (HolocronCountDecremented != null)
                {
                    HolocronCountDecremented(this, EventArgs.Empty);
                }
            }
            else if (e.Response.Type == Response.ResponseType.ClearHolocronCount)
            {
                ForceBand.SaveFirmwareConfiguration();
                if (HolocronRarityCleared != null)
                {
                    HolocronRarityCleared(this, EventArgs.Empty);
                }
            }
            else if (e.Response.Type == Response.ResponseType.GetAngleToHolocron)
            {
                var angleInDegrees = GetAngleToHolocron(e.Response.Data);
                SendAngleToHolocronReceivedEvent(angleInDegrees);
            }
        }
        
        private Dictionary<StaticData.Rarity, int> GetRarityCountsFromStringMap(IDictionary<string, string> map)
        {
            // Keys map as follows: "epic" folds into Superior, "legendary" into Ultimate, and any
            // unknown key into Common. When two keys give the same rarity, the one enumerated
            // first is kept; with "superior"=3 enumerated before "epic"=5, Superior maps to 3.
            Dictionary<StaticData.Rarity, int> counts = new Dictionary<StaticData.Rarity, int>();
            foreach (var item in map)
            {
                // The "msrp" entry is not a count and is skipped before parsing. Any other
                // non-numeric value throws FormatException.
                if (item.Key.Equals("msrp"))
                {
                    continue;
                }
                var count = int.Parse(item.Value);
                Rarity rarity = StaticData.Rarity.Common;
                switch (item.Key)
                {
                    case "uncommon":
                        rarity = StaticData.Rarity.Uncommon;
                        break;
                    case "rare":
                        rarity = StaticData.Rarity.Rare;
                        break;
                    case "superior":
                        rarity = StaticData.Rarity.Superior;
                        break;
                    case "ultimate":
                        rarity = StaticData.Rarity.Ultimate;
                        break;
                    case "epic":
                        rarity = StaticData.Rarity.Superior;
                        break;
                    case "legendary":
                        rarity = StaticData.Rarity.Ultimate;
                        break;
                }
                
                if(!item.Key.Equals("msrp") && !counts.ContainsKey(rarity))
                {
                    counts.Add(rarity, count);
                }
            }
            return counts;
        }

        private void SendHolocronCountReceivedEvent(Dictionary<StaticData.Rarity, int> rarityCounts)
        {
            Debug.Log("ForceBandForceAwarenessAdapter + Sending holocron count received event ");
            if (HolocronCountReceived != null)
            {
                HolocronCountReceived(this, new HolocronCountReceivedEventArgs(rarityCounts));
            }
        }

        private float GetAngleToHolocron(IDictionary<string, string> data)
        {
            // Returns 0 when there is no "dist" entry. The invariant culture makes "12.5" parse as
            // 12.5 on any device locale, and an unparsable value throws FormatException.
            float angle = 0f;
            foreach(var keyValuePair in data)
            {
                if(keyValuePair.Key.Equals("dist"))
                {
                    angle = float.Parse(keyValuePair.Value, CultureInfo.InvariantCulture);
                }
            }
            return angle;
        }

        private void SendAngleToHolocronReceivedEvent(float distanceInDegrees)
        {
            if(AngleToHolocron != null)
            {
                AngleToHolocron(this, new AngleToHolocronEventArgs() { Angle = distanceInDegrees });
            }
        }

        private void UnregisterForResponse()
        {
            if(_registeredForResponse)
            {
                Debug.Log("ForceBandForceAwarenessAdapter + Unregistering for response ");
                ForceBand.ReceivedResponse -= ForceBand_ReceivedResponse;
                _registeredForResponse = false;
            }
        }

        protected override void OnStartListening()
        {
            // Only the response handler is attached here; the mode and event flags are left to the
            // explicit force-awareness methods.
            RegisterForResponse();
        }

        protected override void OnStopListening()
        {
            UnregisterForResponse();
        }
    }
}
