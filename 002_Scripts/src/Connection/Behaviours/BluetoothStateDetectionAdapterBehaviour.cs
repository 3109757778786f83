/*
 * Singleton MonoBehaviour wrapping a lazily created BluetoothStateDetectionAdapter and re-raising
 * its state-changed and state-received events with itself as sender. Awake creates the inner
 * adapter through the property and subscribes to both events. CurrentState and
 * RequestBluetoothState forward straight to the inner adapter. OnDestroy unsubscribes and cleans
 * up only when the inner adapter was created, then runs the base singleton teardown.
 */
using System;
using UnityEngine;
using Utilities;

namespace Connection.Behaviours
{
	public class BluetoothStateDetectionAdapterBehaviour : SingletonBehaviour<BluetoothStateDetectionAdapterBehaviour>, IBluetoothStateDetectionAdapter, ICleanable
	{
		public event EventHandler<BluetoothStateChangedEventArgs> BluetoothStateChanged;
		
		public event EventHandler<BluetoothStateChangedEventArgs> BluetoothStateReceived;
	    
		private IBluetoothStateDetectionAdapter _bluetoothStateDetectionAdapter;
		
		public BluetoothState CurrentState 
		{
			get
			{
				return BluetoothStateDetectionAdapter.CurrentState;
			}
		}

		/// <summary>
		/// Creates the inner adapter on first use. Every member goes through this property, so they
		/// all share one instance.
		/// </summary>
		private IBluetoothStateDetectionAdapter BluetoothStateDetectionAdapter
		{
			get
			{
				if (_bluetoothStateDetectionAdapter == null) 
				{
					_bluetoothStateDetectionAdapter = new BluetoothStateDetectionAdapter();
				}
				
				return _bluetoothStateDetectionAdapter;
			}
		}

		public override void Awake() 
		{
			base.Awake();
			
			// This first property access creates the inner adapter, so both subscriptions and
			// every later forward target the same object.
			BluetoothStateDetectionAdapter.BluetoothStateChanged += BluetoothStateDetectionAdapter_BluetoothStateChanged;
			BluetoothStateDetectionAdapter.BluetoothStateReceived += BluetoothStateDetectionAdapter_BluetoothStateReceived;
		}

	    public void RequestBluetoothState()
	    {
	        BluetoothStateDetectionAdapter.RequestBluetoothState();
	    }

		private void BluetoothStateDetectionAdapter_BluetoothStateChanged (object sender, BluetoothStateChangedEventArgs e)
		{
			Debug.Log("BluetoothStateDetectionAdapterBehaviour + Sending bluetooth state changed event, new state: " + e.NewState);
			
			if (BluetoothStateChanged != null) 
			{
				// Re-raises with this behaviour as sender, so listeners see the singleton rather
				// than the inner adapter.
				BluetoothStateChanged(this, e);
			}
		}

		private void BluetoothStateDetectionAdapter_BluetoothStateReceived (object sender, BluetoothStateChangedEventArgs e)		
		{
			Debug.Log("BluetoothStateDetectionAdapterBehaviour + Sending bluetooth state received event, state: " + e.NewState);
			
			if (BluetoothStateReceived != null)
			{
				BluetoothStateReceived(this, e);
			}
		}

		public override void OnDestroy ()
		{
			// Uses the field so teardown never builds a new adapter just to clean it up.
			if (_bluetoothStateDetectionAdapter != null) 
			{
				_bluetoothStateDetectionAdapter.BluetoothStateChanged -= BluetoothStateDetectionAdapter_BluetoothStateChanged;
				_bluetoothStateDetectionAdapter.BluetoothStateReceived -= BluetoothStateDetectionAdapter_BluetoothStateReceived;
				Cleanup();
			}
			
			base.OnDestroy();
		}

		/// <summary>
		/// Goes through the property, so an outside call made before Awake creates an inner adapter
		/// with no handlers attached before cleaning it.
		/// </summary>
		public void Cleanup ()
		{
			BluetoothStateDetectionAdapter.Cleanup();
		}
	}
}
