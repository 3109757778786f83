/*
 * Lets other code stop streaming through a public StopListening method, which first raises
 * StreamingStoppedListening and then stops the streaming adapter. The adapter comes from the
 * singleton streaming adapter behaviour, fetched on first use and cached.
 */
using System;
using Connection;
using Connection.Behaviours;
using UnityEngine;

namespace Scripts.Connection
{
    /// <summary>
    /// Stops listening for streaming data when StopListening is called, and announces it.
    /// </summary>
    public class StopStreamingOnStopListeningCalledBehaviour : MonoBehaviour
    {
        private IStreamingAdapter _streamingAdapter;

        public event EventHandler<StreamingStoppedListeningEventArgs> StreamingStoppedListening;

        private IStreamingAdapter StreamingAdapter
        {
            get
            {
                if (_streamingAdapter == null)
                {
                    _streamingAdapter =
                        SingletonBehaviour<ForceBandStreamingAdapterBehaviour>.Instance;
                }

                return _streamingAdapter;
            }
        }

        public void StopListening()
        {
            // Handlers run before the adapter is told to stop, so they execute while streaming is
            // still in its prior state.
            if (StreamingStoppedListening != null)
            {
                StreamingStoppedListening.Invoke(this, new StreamingStoppedListeningEventArgs());
            }

            StreamingAdapter.StopListening();
        }
    }
}
