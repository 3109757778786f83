using Connection;
using Connection.Behaviours;
using Sytavan;
using UnityEngine;

namespace Scripts.Connection
{
    /// <summary>
    /// This should only exist one place in a scene heirarchy.
    /// </summary>
    public class StopStreamingOnDestroy : MonoBehaviour
    {
        private IStreamingAdapter _streamingAdapter;
        /// <summary>
        /// Resolved lazily so that the singleton only has to exist on first use.
        /// </summary>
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
        
        private void OnDestroy()
        {
            //Stop listening for streaming data
            StreamingAdapter.StopListening();
        }
    }
}
