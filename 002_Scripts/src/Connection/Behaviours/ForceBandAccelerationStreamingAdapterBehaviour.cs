using UnityEngine;
using Connection;
using System;

namespace Connection.Behaviours
{
    /// <summary>
    /// Concrete behaviour that exposes access for the ForceBandAccelerationStreamingAdapter
    /// </summary>
    public class ForceBandAccelerationStreamingAdapterBehaviour : MonoBehaviour, IAccelerationStreamingAdapter, IForceBandAdapter, Utilities.ICleanable
    {
        /// <summary>
        /// The connection adapter hlder
        /// </summary>
        private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// The streaming adapter holder
        /// </summary>
        private IStreamingAdapter _streamingAdapter;

        /// <summary>
        /// The acceleration streaming adapter holder
        /// </summary>
        private IAccelerationStreamingAdapter _accelerationStreamingAdapter;

        /// <summary>
        /// Event thrown when acceleration data is updated 
        /// </summary>
        public event EventHandler<AccelerationDataUpdatedEventArgs> AccelerationDataUpdated;

        /// <summary>
        /// Gets the connection adapter. If it does not have one, it will get an instance of the current behaviour
        /// </summary>
        /// <value>The connection adapter.</value>
        private Scripts.Connection.IConnectionAdapter ConnectionAdapter
        {
            get
            {
                // The adapter is cached once a non-null singleton is found. While the singleton is
                // null, each access repeats the lookup.
                if (_connectionAdapter == null)
                {
                    _connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        /// <summary>
        /// Gets the streaming adapter. If it does not have one, it will get an instance of the ForceBandStreamingAdapterBehaviour
        /// </summary>
        /// <value>The streaming adapter.</value>
        private IStreamingAdapter StreamingAdapter
        {
            get
            {
                // This is cached the same way as the connection adapter and looked up again while
                // it is still null.
                if (_streamingAdapter == null)
                {
                    _streamingAdapter = ForceBandStreamingAdapterBehaviour.Instance;
                }
                return _streamingAdapter;
            }
        }

        /// <summary>
        /// Gets the acceleration streaming adapter or constructs a new one
        /// </summary>
        /// <value>The acceleration streaming adapter.</value>
        private IAccelerationStreamingAdapter AccelerationStreamingAdapter
        {
            get
            {
                if (_accelerationStreamingAdapter == null)
                {
                    // The adapter is built once from both adapters, and the values they hold at
                    // first access are kept for the life of this object.
                    _accelerationStreamingAdapter = new ForceBandAccelerationStreamingAdapter(ConnectionAdapter, StreamingAdapter);
                }
                return _accelerationStreamingAdapter;
            }
        }

        /// <summary>
        /// Raises the awake event and subscribes to AccelerationDataUpdated events
        /// </summary>
        private void Awake()
        {
            // Subscribing in Awake builds the inner adapter, so both singletons are resolved at
            // this point.
            AccelerationStreamingAdapter.AccelerationDataUpdated += AccelerationStreamingAdapter_AccelerationDataUpdated;
        }

        /// <summary>
        /// Forces the accelerometer streaming adapter accelerometer data updated.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void AccelerationStreamingAdapter_AccelerationDataUpdated(object sender, AccelerationDataUpdatedEventArgs e)
        {
            // The event is re-raised with this behaviour as sender rather than the inner adapter.
            if (AccelerationDataUpdated != null)
                AccelerationDataUpdated(this, e);
        }

        /// <summary>
        /// Start listening for AccelerationDataUpdated events
        /// </summary>
        public void StartListening()
        {
            AccelerationStreamingAdapter.StartListening();
        }

        /// <summary>
        /// Stop listening for acceleration data
        /// </summary>
        public void StopListening()
        {
            AccelerationStreamingAdapter.StopListening();
        }

        /// <summary>
        /// Raises the destroy event , calls Cleanup and unsubscribes
        /// </summary>
        private void OnDestroy()
        {
            // Checking the field keeps a behaviour that was never used from building an adapter
            // during teardown. It unsubscribes before Cleanup, so events raised during cleanup are
            // not relayed.
            if (_accelerationStreamingAdapter != null)
            {
                _accelerationStreamingAdapter.AccelerationDataUpdated -= AccelerationStreamingAdapter_AccelerationDataUpdated;
                Cleanup();
            }
        }

        /// <summary>
        /// Cleanup this instance and clean up the AccelerationStreamingAdapter
        /// </summary>
        public void Cleanup()
        {
            // This goes through the property, so if nothing was built yet it builds an adapter
            // just to clean it.
            AccelerationStreamingAdapter.Cleanup();
        }
    }
}
