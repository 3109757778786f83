/*
 * Abstract singleton base that declares the whole connection adapter contract as abstract members.
 * A concrete subclass supplies the events, state, toy access and connect, disconnect and scan
 * control. Because it registers as the singleton of this base type, other scripts reach it through
 * SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance.
 */
using System;
using Connection;
using Scripts.Connection;
using Sytavan;
using UnityEngine;

namespace Scripts.Connection.Behaviours
{
	// Base connection monobehaviour
	public abstract class AbstractConnectionAdapterBehaviour : SingletonBehaviour<AbstractConnectionAdapterBehaviour>, IConnectable, IConnectionAdapter, IConnectionReporter
	{
		public abstract event EventHandler<ConnectionEventArgs> ConnectionStateChanged;

		public abstract event EventHandler<ToyDiscoveredEventArgs> ToyDiscovered;

		public abstract event EventHandler<EventArgs> AccidentalDisconnect;

		public abstract event EventHandler<EventArgs> ToyCorrupted;
		
		public abstract ForceBandToy ForceBandToy { get; }
		
		public abstract ConnectionState ConnectionState { get; }
		
		public abstract sbyte RSSI { get; }
		
		/// <summary>
		/// These settings are write-only, so callers can configure them but cannot read them back
		/// through this type.
		/// </summary>
		public abstract bool ConnectOnDiscovery { set; }
		public abstract bool ProximityOverride { set; }
		public abstract bool AccidentallyDisconnected { get; }

		public abstract void Connect();
		
		public abstract void Disconnect();
		
		public abstract void StopScanning();

		public abstract void Cleanup();

		public abstract void Reconnect();

		/// <summary>
		/// The one non-abstract member. By default it does nothing, so subclasses need to override
		/// it only when they filter scans.
		/// </summary>
		public virtual void UpdateScannerFilter()
		{
			// do nothing
		}
	}
}
