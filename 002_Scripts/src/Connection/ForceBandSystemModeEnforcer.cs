/*
 * Watches system mode changes and, while enforcement is on, sets the band back to a reset mode
 * whenever the new mode is outside an expected list. The constructor subscribes and starts mode
 * listening at once, but changes are only acted on between StartEnforcing and StopEnforcing. The
 * band comes from the connection adapter: it is taken at construction if already connected, and
 * refreshed on each later Connected event. Cleanup detaches both handlers.
 */
using Scripts.Connection;
using Sytavan;

namespace Connection
{
	public class ForceBandSystemModeEnforcer : ISystemModeEnforcer
	{
		private readonly ISystemModeChangeAdapter _modeChangeAdapter;
		private readonly IConnectionAdapter _connectionAdapter;
		private ForceBandToy _forceBand;
		private ForceBandToy.SystemMode[] _expectedModes;
		private ForceBandToy.SystemMode _resetMode;
		private bool _isEnforcing;

		public ForceBandSystemModeEnforcer(ISystemModeChangeAdapter modeChangeAdapter, IConnectionAdapter connectionAdapter, ForceBandToy.SystemMode[] expectedModes, ForceBandToy.SystemMode resetMode)
		{
			_modeChangeAdapter = modeChangeAdapter;
			_modeChangeAdapter.SystemModeChanged += ModeChangeAdapter_SystemModeChanged;
			_modeChangeAdapter.StartSystemModeChangeListening();
			_connectionAdapter = connectionAdapter;
			_connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
			if (_connectionAdapter.ConnectionState == ConnectionState.Connected)
			{
				_forceBand = _connectionAdapter.ForceBandToy;
			}
			
			_expectedModes = expectedModes;
			_resetMode = resetMode;
		}

		public void StartEnforcing()
		{
			_isEnforcing = true;
		}

		public void StopEnforcing()
		{
			_isEnforcing = false;
		}
		
		private void ModeChangeAdapter_SystemModeChanged(object sender, SystemModeChangedEventArgs e)
		{
			//when the mode changes, make sure its the mode we expect it to be.  If not, set it back to expected
			if (!IsExpectedMode(e.CurrentSystemMode) && _isEnforcing)
			{
				_forceBand.Mode = _resetMode;
			}
		}

		private bool IsExpectedMode(ForceBandToy.SystemMode systemMode)
		{
			// An empty expected array makes every mode unexpected, so each change while enforcing
			// triggers a reset.
			for (int i = 0; i < _expectedModes.Length; ++i)
			{
				if (systemMode == (ForceBandToy.SystemMode) _expectedModes[i])
				{
					return true;
				}
			}
			
			return false;
		}
		
		private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
		{
			if (e.ConnectionState == ConnectionState.Connected)
			{
				_forceBand = _connectionAdapter.ForceBandToy;
			}
		}

		public void Cleanup()
		{
			if (_modeChangeAdapter != null)
			{
				_modeChangeAdapter.SystemModeChanged -= ModeChangeAdapter_SystemModeChanged;
			}

			if (_connectionAdapter != null)
			{
				_connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
			}
		}
	}
}
