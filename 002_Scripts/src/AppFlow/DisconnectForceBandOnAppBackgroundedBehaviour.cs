/*
 * Stops listening on the force band streaming adapter whenever the application is paused. The
 * adapter singleton is fetched on the first pause and then cached.
 */
using UnityEngine;

namespace AppFlow
{
	internal class DisconnectForceBandOnAppBackgroundedBehaviour : MonoBehaviour
	{
		Connection.IStreamingAdapter _streamingAdapter;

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
			if(pauseStatus)
			{
				StreamingAdapter.StopListening();
			}
		}
	}
}
