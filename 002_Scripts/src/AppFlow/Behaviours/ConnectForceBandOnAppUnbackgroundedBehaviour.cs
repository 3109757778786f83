/*
 * When the application resumes, restarts listening on the force band streaming adapter. This
 * happens only if the tracked expected connection state is Connected and the serialized
 * _isStreaming flag is set. Both collaborators are singleton instances fetched on first use and
 * then cached.
 */
using UnityEngine;

namespace AppFlow.Behaviours
{
	internal class ConnectForceBandOnAppUnbackgroundedBehaviour : MonoBehaviour
	{
		[SerializeField]
		bool _isStreaming;

		IExpectedConnectionStateTracker _expectedConnectionStateTracker;
		Connection.IStreamingAdapter _streamingAdapter;

		IExpectedConnectionStateTracker ExpectedConnectionStateTracker
		{
			get
			{
				if(_expectedConnectionStateTracker == null)
				{
					_expectedConnectionStateTracker = ExpectedConnectionStateTrackerBehaviour.Instance;
				}
				return _expectedConnectionStateTracker;
			}
		}

		Connection.IStreamingAdapter StreamingAdapter
		{
			get
			{
				if(_streamingAdapter == null)
				{
					_streamingAdapter = Connection.Behaviours.ForceBandStreamingAdapterBehaviour.Instance;
				}
				return _streamingAdapter;
			}
		}

		void OnApplicationPause (bool pauseStatus) 
		{
			// The log reads the tracker on both pause and resume, so the tracker singleton must
			// exist even when the app is pausing.
			Debug.Log("ConnectForceBandOnAppUnbackgroundedBehaviour + OnApplicationPause + pause status: " + pauseStatus +
			          " Expected connection status: " + ExpectedConnectionStateTracker.CurrentExpectedConnectionState);
			if(!pauseStatus &&
			   ExpectedConnectionStateTracker.CurrentExpectedConnectionState == ExpectedConnectionState.Connected &&
			   _isStreaming)
			{
				StreamingAdapter.StartListening();
			}
		}
	}
}
