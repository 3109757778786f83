/*
 * An active condition that calls Evaluate each time the system mode adapter reports a change whose
 * new mode equals the expected mode, logging the match first. The previous mode is not checked, so
 * an event that reports the expected mode again also evaluates. The handler is attached in the
 * constructor and removed in CleanupConditions.
 */
using ConditionsV2;
using Sytavan;
using Debug = UnityEngine.Debug;

namespace Connection
{
    public class SystemModeChangedActiveCondition : AbstractActiveCondition
    {
        private ISystemModeChangeAdapter _modeChangeAdapter;
        private ForceBandToy.SystemMode _expectedMode;

        public SystemModeChangedActiveCondition(ISystemModeChangeAdapter modeChangeAdapter, ForceBandToy.SystemMode expectedMode, int resolutionCode = 0) : base(resolutionCode)
        {
            _modeChangeAdapter = modeChangeAdapter;
            _expectedMode = expectedMode;
            _modeChangeAdapter.SystemModeChanged += ModeChangeAdapter_SystemModeChanged;
        }

        private void ModeChangeAdapter_SystemModeChanged(object sender, SystemModeChangedEventArgs e)
        {
            if (e.CurrentSystemMode == _expectedMode)
            {
                Debug.Log("SystemModeChangedActiveCondition + System mode changed, expected: " + _expectedMode + " actual: " + e.CurrentSystemMode);
                Evaluate();    
            }
        }

        protected override void CleanupConditions()
        {
            if (_modeChangeAdapter != null)
            {
                _modeChangeAdapter.SystemModeChanged -= ModeChangeAdapter_SystemModeChanged;
            }
        }
    }
}
