/*
 * Wraps a Force Band play mode change adapter in a scene singleton, limited to the play modes set
 * in the inspector. The inner adapter is built on first use from the shared connection adapter and
 * a list copy of _supportedPlayModes. Start subscribes to its change, unlock and unlocked-query
 * events and, when _startListeningOnStart is set, starts play mode change listening. Each event is
 * re-raised with this behaviour as sender, and the change and query events are also logged.
 */
using Scripts.Connection;
using Connection.Behaviours;
using Scripts.Connection.Behaviours;
using System;
using UnityEngine;
using static Sytavan.ForceBandToy;
using System.Linq;
using Attributes;
using PlayMode = Sytavan.ForceBandToy.PlayMode;

namespace Connection.Behaviours
{
	public class ForceBandPlayModeChangeAdapterBehaviour : SingletonBehaviour<ForceBandPlayModeChangeAdapterBehaviour>,
															IPlayModeChangeAdapter
	{
		/// <summary>
		/// This must be assigned, because ToList on a null array throws when the inner adapter is
		/// first built. The list is copied only at that moment, so later edits to the array are not
		/// seen.
		/// </summary>
		[Require]
		[SerializeField]
		PlayMode[] _supportedPlayModes;

		IPlayModeChangeAdapter _playModeChangeAdapter;

		[SerializeField]
		bool _startListeningOnStart = true;

		public event EventHandler<PlayModeChangedEventArgs> PlayModeChanged;

		public event EventHandler<EventArgs> PlayModesUnlocked;

		public event EventHandler<PlayModeQueryEventArgs> UnlockedPlayModesResponseReceived;

		/// <summary>
		/// Reading this before Start builds the inner adapter early, and Start then subscribes to
		/// that same instance.
		/// </summary>
		public PlayMode CurrentPlayMode
		{
			get { return PlayModeChangeAdapter.CurrentPlayMode; }
		}

		IPlayModeChangeAdapter PlayModeChangeAdapter
		{
			get
			{
				if (_playModeChangeAdapter == null)
				{
					_playModeChangeAdapter = new ForceBandPlayModeChangeAdapter(AbstractConnectionAdapterBehaviour.Instance, _supportedPlayModes.ToList());
				}

				return _playModeChangeAdapter;
			}
		}

		void Start()
		{
			PlayModeChangeAdapter.PlayModeChanged += PlayModeChangeAdapter_PlayModeChanged;
			PlayModeChangeAdapter.PlayModesUnlocked += PlayModeChangeAdapter_PlayModesUnlocked;
			PlayModeChangeAdapter.UnlockedPlayModesResponseReceived += PlayModeChangeAdapter_UnlockedPlayModesResponseReceived;

			if (_startListeningOnStart)
			{
				PlayModeChangeAdapter.StartPlayModeChangeListening();
			}
		}

		void PlayModeChangeAdapter_PlayModeChanged(object sender, PlayModeChangedEventArgs e)
		{
			Debug.Log("ForceBandPlayModeChangeAdapterBehaviour + Play mode changed, previous: " + e.PreviousPlayMode + " current: " + e.CurrentPlayMode);
			if (PlayModeChanged != null)
			{
				PlayModeChanged(this, e);
			}
		}

		void PlayModeChangeAdapter_PlayModesUnlocked(object sender, EventArgs e)
		{
			if (PlayModesUnlocked != null)
			{
				PlayModesUnlocked(this, e);
			}
		}

		void PlayModeChangeAdapter_UnlockedPlayModesResponseReceived(object sender, PlayModeQueryEventArgs e)
		{
			string msg = "Received play modes response, unlocked: ";
			// Each unlocked mode is appended followed by a comma and space, so two modes A and B
			// log as "...unlocked: A, B, ". e.PlayModes must not be null.
			for (int i = 0; i < e.PlayModes.Length; i++)
			{
			  msg += e.PlayModes[ i ] + ", ";
			}
			
			Debug.Log("ForceBandPlayModeChangeAdapterBehaviour + " + msg);
			if (UnlockedPlayModesResponseReceived != null)
			{
				UnlockedPlayModesResponseReceived(this, e);
			}
		}

		public void UnlockPlayModes()
		{
			PlayModeChangeAdapter.UnlockPlayModes();
		}

		public void StartPlayModeChangeListening()
		{
			PlayModeChangeAdapter.StartPlayModeChangeListening();
		}

		public void StopPlayModeChangeListening()
		{
			PlayModeChangeAdapter.StopPlayModeChangeListening();
		}

		public void RequestCurrentUnlockedPlayModes()
		{
			PlayModeChangeAdapter.RequestCurrentUnlockedPlayModes();
		}

		public void Cleanup()
		{
			PlayModeChangeAdapter.Cleanup();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			// Events are detached before Cleanup here, so nothing raised during cleanup is
			// relayed.
			if (_playModeChangeAdapter != null)
			{
				_playModeChangeAdapter.PlayModeChanged -= PlayModeChangeAdapter_PlayModeChanged;
				_playModeChangeAdapter.PlayModesUnlocked -= PlayModeChangeAdapter_PlayModesUnlocked;
				_playModeChangeAdapter.UnlockedPlayModesResponseReceived -= PlayModeChangeAdapter_UnlockedPlayModesResponseReceived;
				Cleanup();
			}
		}
	}
}
