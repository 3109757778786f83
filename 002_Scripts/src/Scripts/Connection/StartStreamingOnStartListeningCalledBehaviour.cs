/*
 * Lets other code start streaming through a public StartListening method, which first raises
 * StreamingStartedListening and then starts the streaming adapter. The adapter comes from the
 * singleton streaming adapter behaviour, fetched on first use and cached.
 */
using System;
using Connection;
using Connection.Behaviours;
using UnityEngine;

namespace Scripts.Connection
{
    /// <summary>
    /// Starts listening for streaming data when StartListening is called, and announces it.
    /// </summary>
    public class StartStreamingOnStartListeningCalledBehaviour : MonoBehaviour
    {
        private IStreamingAdapter _streamingAdapter;

        public event EventHandler<StreamingStartedListeningEventArgs> StreamingStartedListening;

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

        public void StartListening()
        {
            // Handlers run before the adapter is told to start, so streaming has not yet begun
            // while they execute.
            if (StreamingStartedListening != null)
            {
                StreamingStartedListening.Invoke(this, new StreamingStartedListeningEventArgs());
            }

            StreamingAdapter.StartListening();
        }
    }
}
