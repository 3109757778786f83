/*
 * Starts the streaming adapter listening when this behaviour's Start runs. The adapter is looked
 * up from the singleton streaming adapter behaviour on first use and then cached, so that
 * singleton must exist by Start.
 */
using Connection;
using Connection.Behaviours;
using UnityEngine;

namespace Scripts.Connection
{
    /// <summary>
    /// Starts listening for streaming data when the behaviour starts.
    /// </summary>
    public class StartStreamingOnStartBehaviour : MonoBehaviour
    {
        private IStreamingAdapter _streamingAdapter;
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

        private void Start()
        {
            StreamingAdapter.StartListening();
        }
    }
}
