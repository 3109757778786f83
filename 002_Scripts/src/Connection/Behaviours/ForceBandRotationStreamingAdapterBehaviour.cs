/*
 * Builds a Force Band rotation streaming adapter from the shared connection adapter and the shared
 * streaming adapter singleton, then re-raises its RotationDataUpdated events with itself as
 * sender. Starting and stopping drive both adapters together, but only the rotation adapter is
 * cleaned up here.
 */
using Scripts.Connection;
using Connection.Behaviours;
using Scripts.Connection.Behaviours;
using System;
using UnityEngine;

namespace Connection.Behaviours
{
	public class ForceBandRotationStreamingAdapterBehaviour : MonoBehaviour, 
	                                                          IForceBandAdapter,
	                                                          IRotationStreamingAdapter
	{
		IConnectionAdapter _connectionAdapter;
		IStreamingAdapter _streamingAdapter;
		IRotationStreamingAdapter _rotationStreamingAdapter;

		public event EventHandler<RotationDataUpdatedEventArgs> RotationDataUpdated;

		IConnectionAdapter ConnectionAdapter
		{
			get
			{
				if (_connectionAdapter == null)
				{
					_connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
				}
				return _connectionAdapter;
			}
		}

		IStreamingAdapter StreamingAdapter
		{
			get
			{
				if (_streamingAdapter == null)
				{
					// The streaming adapter is not owned here: it is a singleton that the roll
					// command relay also uses, so this class never cleans it up.
					_streamingAdapter = ForceBandStreamingAdapterBehaviour.Instance;
				}
				return _streamingAdapter;
			}
		}

		IRotationStreamingAdapter RotationStreamingAdapter
		{
			get
			{
				if (_rotationStreamingAdapter == null)
				{
					_rotationStreamingAdapter = new ForceBandRotationStreamingAdapter(ConnectionAdapter, StreamingAdapter);
				}

				return _rotationStreamingAdapter;
			}
		}

		void Awake()
		{
			RotationStreamingAdapter.RotationDataUpdated += RotationStreamingAdapter_RotationDataUpdated;
		}

		void RotationStreamingAdapter_RotationDataUpdated(object sender, RotationDataUpdatedEventArgs e)
		{
			if (RotationDataUpdated != null)
			{
				RotationDataUpdated(this, e);
			}
		}

		/// <summary>
		/// The rotation adapter is started before the shared stream and stopped after it.
		/// </summary>
		public void StartListening()
		{
			RotationStreamingAdapter.StartListening();
			StreamingAdapter.StartListening();
		}

		public void StopListening()
		{
			StreamingAdapter.StopListening();
			RotationStreamingAdapter.StopListening();
		}

		void OnDestroy()
		{
			if (_rotationStreamingAdapter != null)
			{
				_rotationStreamingAdapter.RotationDataUpdated -= RotationStreamingAdapter_RotationDataUpdated;
				Cleanup();
			}
		}

		public void Cleanup()
		{
			RotationStreamingAdapter.Cleanup();
		}
	}
}
