/*
 * Builds a Force Band play mode config saver in Awake from the shared connection adapter and the
 * play mode change singleton. It keeps the saver only as an ICleanable and cleans it up in
 * OnDestroy if Awake created it.
 */
using Scripts.Connection.Behaviours;
using UnityEngine;
using Utilities;
using Scripts.Connection;

namespace Connection.Behaviours
{
	public class ForceBandPlayModeConfigSaverBehaviour : MonoBehaviour
	{
		IConnectionAdapter _connectionAdapter;
		IPlayModeChangeAdapter _playModeChangeAdapter;
		ICleanable _playModeConfigSaver;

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

		IPlayModeChangeAdapter PlayModeChangeAdapter
		{
			get
			{
				if (_playModeChangeAdapter == null)
				{
					// The singleton is looked up once, from Awake, and cached when non-null.
					_playModeChangeAdapter = ForceBandPlayModeChangeAdapterBehaviour.Instance;
				}
				return _playModeChangeAdapter;
			}
		}

		void Awake()
		{
			_playModeConfigSaver = new ForceBandPlayModeConfigSaver(ConnectionAdapter, PlayModeChangeAdapter);
		}

		void OnDestroy()
		{
			if (_playModeConfigSaver != null)
			{
				_playModeConfigSaver.Cleanup();
			}
		}
	}
}
